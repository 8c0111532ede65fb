/*
 * Bridges a Unity game to an Android activity through JNI: one persistent SDKManager object,
 * configured by the channel string in symbol, sets up ads on the current activity, shows ads by
 * numeric type, handles the back key and receives ad callbacks. Start stores the activity in ao
 * and calls channel-specific init methods before scheduling banner display. Login, InitializeAds,
 * onAdComplete and the back-key toast reuse that ao, while AdShowRequest_Unity and Quit_Unity look
 * the activity up again on each call. Most JNI work sits behind an Android platform check.
 */
using UnityEngine;

public class SDKManager : MonoBehaviour
{



    /// <summary>
    /// Compared against fixed strings in Start, Update and Quit_Unity. With the default value Start
    /// matches no branch, so no ads are initialized, and Escape goes straight to Quit_Unity.
    /// </summary>
    public string symbol = "OPPO";//修改此标记对应不同渠道

    private static SDKManager instance;
    private SDKManager()
    {

    }

    /// <summary>
    /// Lazily creates a GameObject carrying this component. AddComponent runs Awake at once, and
    /// Awake sets instance to the new component before this assignment repeats it.
    /// </summary>
    public static SDKManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("SDKManager").AddComponent<SDKManager>();
        }
        return instance;
    }

    public string videoState = "0";
    void Awake()
    {
        // The fixed name lets messages addressed by GameObject name reach this object, including
        // copies placed in a scene.
        gameObject.name = "SDKManager";

        // A second copy destroys itself at once, so only the first SDKManager survives scene
        // loads.
        if (instance)
            DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }

    }

    AndroidJavaObject ao;
    AndroidJavaClass ac;

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The using block disposes only the class handle. ao keeps the activity reference for
            // later calls.
            using (ac = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                ao = ac.GetStatic<AndroidJavaObject>("currentActivity");
                if (symbol == "咪咕")
                {

                    // Each channel passes three init calls the same ID twice, plus per-call
                    // numbers that are forwarded unchanged. The banner is then shown 1.5 seconds
                    // later.
                    InitializeAds("initBanner", "11083", "11083", 222, -1);

                    InitializeAds("initInterstitialAd", "11084", "11084", 10000, -1);

                    InitializeAds("initFullVideo", "11085", "11085", 11111, -1);
                    Invoke("ShowB", 1.5f);
                  
                }
                else if (symbol == "233")
                {
                

                    InitializeAds("initBanner", "11827", "11827", 222, -1);
 

                    InitializeAds("initInterstitialAd", "11828", "11828", 10000, -1);

                  
                    InitializeAds("initFullVideo", "11829", "11829", 11111, -1);
                    Invoke("ShowB", 1.5f);

                }
                else if (symbol == "阿狸互娱")
                {
                  

                    InitializeAds("initBanner", "12152", "12152", 222, -1);

                    InitializeAds("initInterstitialAd", "12153", "12153", 10000, -1);

                    InitializeAds("initFullVideo", "12154", "12154", 11111, -1);
                    // In this branch the banner is shown again every 30 seconds instead of only
                    // once.
                    InvokeRepeating("ShowB", 1.5f, 30f);//每30秒重复调用


                }
            }
        }

    }
    /// <summary>
    /// ao is set only on Android, in Start or ShowToast, so this must run after one of them there.
    /// </summary>
    public void Login()
    {
        ao.Call("ULogin");
    }
    public void ShowB()
    {
        AdShowRequest_Unity(1, 222);
    }

    public float backButtonCooldown; // 设置冷却时间
    private float backButtonTimer;   // 计时器
    private bool backButtonPressed;  // 监视用户是否再次按返回键
    void Update()
    {
        // Symbols in the list below hand Escape to the Java side. Any other symbol uses a local
        // double-press check.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (symbol == "OPPO" || symbol == "VIVO" || symbol == "AQIYI" || symbol == "LENOVO" || symbol == "MEITU")
            {
                Quit_Unity();
            }
            else
            {
                if (backButtonPressed)
                { // 若连续按下了两次退出键
                    Debug.Log("OTHER第二次点击退出");
                    Application.Quit();
                }
                else
                { //第一次点击退出
                    Debug.Log("OTHER第一次点击退出");
                    backButtonPressed = true;   // 记录已点击退出键
                    backButtonTimer = 0f;       // 记录时间置零
                    // Toast.makeText must run on the Android UI thread, hence runOnUiThread
                    // instead of calling it from Unity's thread.
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass makeToast = new AndroidJavaClass("android.widget.Toast");
                        ao.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                        {
                            makeToast.CallStatic<AndroidJavaObject>("makeText", ao, "再按一次退出", makeToast.GetStatic<int>("LENGTH_SHORT")).Call("show");
                        }));
                    }
                }
            }

        }
        // Example with a cooldown of 2: the first press sets the timer to 0, frames add deltaTime
        // until it reaches 2, then it is clamped and the flag cleared, so a press after that
        // counts as a first press again. With a cooldown of 0 this block never runs, and any later
        // press quits.
        if (backButtonTimer < backButtonCooldown)
        {
            backButtonTimer += Time.deltaTime;
            if (backButtonTimer >= backButtonCooldown)
            {
                backButtonTimer = backButtonCooldown;
                backButtonPressed = false;

            }
        }

    }

    /// <summary>
    /// Calls the Java method named by Method with all four arguments in order, using ao from Start.
    /// </summary>
    private void InitializeAds(string Method, string adId, string openId, int gravity, int limit)
    {
        ao.Call(Method, adId, openId, gravity, limit);
    }

    /***
        Type 对应关系
       banner----1
       关闭Banner ---2
       插屏-----3
       全屏插屏-----4
       激励视频----5
       全屏视频---7
       排行榜--- 10
       */
    public void AdShowRequest_Unity(ushort Type, int ID)
    {
        // The log runs on every platform. Types missing from the chain below, such as 6, do
        // nothing, and type 10 ignores ID.
        Debug.Log("ShowType======>>>>>>" + Type + "   " + ID);
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (jo != null)
                {
                    if (Type == 1)
                    {
                        jo.Call("showBanner", ID); //banner
                    }
                    else if (Type == 2)
                    {
                        jo.Call("closeBanner", ID);    //取消banner
                    }
                    else if (Type == 3)
                    {
                        jo.Call("showInterstitialAd", ID); //插屏
                    }
                    else if (Type == 4)
                    {
                        jo.Call("UShowInterstitialAd2", ID); //全屏插屏广告
                    }
                    else if (Type == 5)
                    {
                        Debug.Log("执行激励视频：" + ID);
                        jo.Call("showRewardVideo", ID); //激励视频
                    }
                    else if (Type == 7)
                    {
                        Debug.Log("执行全屏视频 id::" + ID);
                        jo.Call("showFullVideo", ID); //全屏视频
                    }
                    else if (Type == 10)
                    {
                        jo.Call("ULeisure");//排行榜功能
                    }
                }
            }
        }
    }
    public void Quit_Unity()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (jo != null)
                {
                    // For this symbol, a true result from UBackPressed means the Java side handled
                    // the back press itself, so UQuitGame is skipped.
                    if (symbol == "VIVO")
                    {
                        bool isExit = jo.Call<bool>("UBackPressed", jo);//VIVO提供的相关方法
                        Debug.Log("这里是测试代码Quit_Unity中isExit的值为："+ isExit);
                        if (isExit == true)
                        {
                            return;
                        }
                    }
                    jo.Call("UQuitGame", jo);//退出游戏
                }
            }
        }
    }

    /// <summary>
    /// These handlers only log. The (string) cast requires a string or null argument.
    /// </summary>
    public void onAdReady(System.Object obj)
    {
        Debug.Log("WD这里是测试代码onAdReady" + (string)obj);
    }
    public void onAdClose(System.Object obj)
    {
        Debug.Log("WD这里是测试代码onAdClose");
    }
    public void onAdShow(System.Object obj)
    {
        Debug.Log("WD这里是测试代码onAdShow" + (string)obj);
    }
    public void onAdFailed(System.Object obj)
    {
        Debug.Log("WD这里是测试代码onAdFailed" + (string)obj);
    }
    public void onAdClick(System.Object obj)
    {
        Debug.Log("WD这里是测试代码onAdClick" + (string)obj);
    }
    public void onAdComplete(System.Object obj)
    {
        Debug.Log("WD这里是测试代码onAdComplete" + (string)obj);
        // Only this exact ID string triggers the toast, which uses ao and therefore needs Start or
        // ShowToast to have run on Android.
        if ((string)obj == "22222")
        {

            Debug.Log("这里是测试代码onAdClick显示吐司前：：：" + (string)obj + ":::展示了吐司" + "videoState" + "为1");
            AndroidJavaClass makeToast = new AndroidJavaClass("android.widget.Toast");
            ao.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                makeToast.CallStatic<AndroidJavaObject>("makeText", ao, "获得奖励", makeToast.GetStatic<int>("LENGTH_SHORT")).Call("show");
            }));
        }

    }
    public void ShowToast(string msg)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // This also reassigns ao, which the other methods use afterwards; ac is disposed as in Start.
            using (ac = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                ao = ac.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass makeToast = new AndroidJavaClass("android.widget.Toast");
            // msg is captured by the lambda and read later on the UI thread.
            ao.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                makeToast.CallStatic<AndroidJavaObject>("makeText", ao, msg, makeToast.GetStatic<int>("LENGTH_SHORT")).Call("show");
            }));
        }
    }
}
