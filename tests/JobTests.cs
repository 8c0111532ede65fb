/*
 * Drives the Scene of example/Program.cs through Do and checks its State line and the Debug log.
 * Each test gets a fresh save folder and an empty SaveData.Instance. Load resets the engine's
 * static state and builds a new scene, so a second Load in one test acts as a restart that keeps
 * the saved file. Java keeps only the lines the Java side logs and drops the scripts' own
 * Debug.Log lines.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time, each from a clean scene and its own save folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// xUnit builds one instance per test, so this runs before each; clearing Instance stops a
    /// SaveData read by an earlier test from leaking in.
    /// </summary>
    public JobTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        SaveData.Instance = null;
    }

    static Scene Load(string symbol = null, RuntimePlatform platform = RuntimePlatform.Android)
    {
        // Reset must come first: it sets the platform back to LinuxPlayer and clears Debug.lines,
        // so the platform is set after it.
        Engine.Reset();
        Application.platform = platform;
        return new Scene(symbol);
    }

    static string[] Java => Debug.lines.Where(l => l.StartsWith("java: ") || l.StartsWith("toast: ")).ToArray();

    [Fact]
    public void J1_CloseUpLocksControlsInSlowMotionFor4RealSecondsAndKeepsLooking()
    {
        var scene = Load();
        scene.actionCamera.PlayerControls.alpha = 0.5f;
        // wait counts real seconds. At the move about 3.93 have passed, still under 4, so slow
        // motion holds and the camera already looks at the moved target. The extra 0.2 passes 4
        // and everything is restored.
        scene.Do("action");
        scene.Do("wait 3.9");
        scene.Do("move 10 0 0");
        Assert.Contains("timeScale=0.2 camera=off controls=0.5/False/False action=on look=1,0,0", scene.State());
        scene.Do("wait 0.2");
        scene.Do("move 0 10 0");
        Assert.Contains("timeScale=1 camera=on controls=1/True/True action=off look=0,1,0", scene.State());
    }

    [Fact]
    public void J2_ShowPanelRequestsTheInterstitialAndHidePanelSwitchesBack()
    {
        var scene = Load();
        scene.Do("open");
        Assert.Contains("ShowType======>>>>>>3   10000", Debug.lines);
        Assert.Equal(new[] { "java: showInterstitialAd(10000)" }, Java);
        Assert.Contains("menu=off settings=on", scene.State());
        Debug.lines.Clear();
        scene.Do("close");
        Assert.Empty(Debug.lines);
        Assert.Contains("menu=on settings=off", scene.State());
    }

    [Fact]
    public void J3_ImagesSwapTwoSecondsAfterEachEnableUnlessDeactivatedFirst()
    {
        var scene = Load();
        // Deactivating drops the panel's pending coroutines, and reactivating starts a new
        // two-second wait: 1/60 + 1.9 s is still short of it, and 0.2 more passes it.
        scene.Do("wait 1");
        scene.Do("loading off");
        scene.Do("loading on");
        scene.Do("wait 1.9");
        Assert.Contains("images=on,on,off,off", scene.State());
        scene.Do("wait 0.2");
        Assert.Contains("images=off,off,on,on", scene.State());
    }

    [Fact]
    public void J4_SliderStepsSetQualityLevelsAndTheSavedStepComesBackAfterARestart()
    {
        var scene = Load();
        // Steps map to levels 0→0, 1→2 and 2→4, and step 7 also gives 4.
        foreach (var (step, level) in new[] { ("0", "0"), ("1", "2"), ("2", "4"), ("7", "4") })
        {
            scene.Do("quality " + step);
            Assert.Contains("quality=" + level, scene.State());
        }
        scene.Do("slider 1");
        scene.Do("slider 5");
        Assert.Contains("quality=2 slider=5", scene.State());
        // Clearing Instance makes the next scene read the file the slider steps saved, as a new
        // start would.
        SaveData.Instance = null;
        scene = Load();
        scene.Do("restore");
        Assert.Contains("slider=5", scene.State());
        // From the reload on, the only Java call is one interstitial request.
        Assert.Equal(new[] { "java: showInterstitialAd(10000)" }, Java);
    }

    [Fact]
    public void J5_PostProcessingIsSavedAndComesBackAfterARestart()
    {
        Load().Do("post on");
        SaveData.Instance = null;
        var scene = Load();
        scene.Do("restore");
        Assert.Contains("toggle=on", scene.State());
    }

    [Fact]
    public void J6_ASecondManagerDestroysItselfAtOnceAndNeverStarts()
    {
        var scene = Load();
        // The copy sits on an active object, so its Awake has run before symbol is set; the
        // implicit bool check then shows it destroyed.
        var copy = new GameObject("Copy").AddComponent<SDKManager>();
        copy.symbol = "咪咕";
        scene.Do("wait 2");
        Assert.False(copy);
        Assert.Equal("SDKManager", copy.gameObject.name);
        Assert.True(scene.sdk);
        Assert.Same(scene.sdk, SDKManager.GetInstance());
        Assert.Empty(Java);
    }

    [Fact]
    public void J7_ChannelInitialisesItsAdsAndShowsTheBannerOnce()
    {
        Load("咪咕").Do("wait 40");
        Assert.Equal(new[] { "java: initBanner(11083, 11083, 222, -1)", "java: initInterstitialAd(11084, 11084, 10000, -1)",
            "java: initFullVideo(11085, 11085, 11111, -1)", "java: showBanner(222)" }, Java);
    }

    [Fact]
    public void J7_OneChannelRepeatsTheBannerEvery30Seconds()
    {
        var scene = Load("阿狸互娱");
        // After 1.45 s there are only three calls, the first an initBanner; by about 61.6 s there
        // are three showBanner calls.
        scene.Do("wait 1.45");
        Assert.Equal(3, Java.Length);
        scene.Do("wait 60.1");
        Assert.Equal(3, Java.Count(l => l == "java: showBanner(222)"));
        Assert.Equal("java: initBanner(12152, 12152, 222, -1)", Java[0]);
    }

    [Fact]
    public void OtherSymbolsInitNoAdsAndOffAndroidNothingReachesJava()
    {
        // This symbol makes no Java call. A listed symbol off Android reaches no Java either, yet
        // the ad request is still logged.
        Load("XIAOMI").Do("wait 2");
        Assert.Empty(Java);
        var scene = Load("咪咕", RuntimePlatform.LinuxPlayer);
        scene.Do("wait 2");
        scene.Do("ad 3 1");
        scene.Do("toast hi");
        Assert.Empty(Java);
        Assert.Contains("ShowType======>>>>>>3   1", Debug.lines);
    }

    [Fact]
    public void J8_EachAdTypeCallsItsJavaMethodAndOtherTypesNone()
    {
        var scene = Load();
        // Eight requests each log a ShowType line, but only seven reach Java, because type 10
        // calls nothing.
        foreach (var type in new[] { 1, 2, 3, 4, 5, 6, 7, 10 }) scene.Do($"ad {type} 9");
        Assert.Equal(8, Debug.lines.Count(l => l.StartsWith("ShowType======>>>>>>")));
        Assert.Equal(new[] { "java: showBanner(9)", "java: closeBanner(9)", "java: showInterstitialAd(9)", "java: UShowInterstitialAd2(9)",
            "java: showRewardVideo(9)", "java: showFullVideo(9)", "java: ULeisure()" }, Java);
    }

    [Fact]
    public void J9_ChannelsWithTheirOwnExitHandTheBackKeyToJava()
    {
        // Neither channel's back key quits the app; the second also sends UBackPressed first.
        Load("OPPO").Do("escape");
        Assert.Equal(new[] { "java: UQuitGame(activity)" }, Java);
        Load("VIVO").Do("escape");
        Assert.Equal(new[] { "java: UBackPressed(activity)", "java: UQuitGame(activity)" }, Java);
        Assert.False(Application.isQuitting);
    }

    [Fact]
    public void J9_SecondBackKeyWithinTheCooldownQuitsAndAfterItCountsAsFirst()
    {
        var scene = Load("XIAOMI");
        // With the cooldown of 2 set by Scene, the press after 2.1 s counts as a first again and
        // shows the toast; 1.8 s later, inside the cooldown, the third press quits.
        scene.Do("escape");
        scene.Do("wait 2.1");
        scene.Do("escape");
        Assert.False(Application.isQuitting);
        Assert.Equal(new[] { "toast: 再按一次退出", "toast: 再按一次退出" }, Java);
        scene.Do("wait 1.8");
        scene.Do("escape");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void J10_LoginCallsTheActivity()
    {
        Load().Do("login");
        Assert.Equal(new[] { "java: ULogin()" }, Java);
    }

    [Fact]
    public void J11_AdCallbacksLogAndOnlyTheRewardIdShowsTheToast()
    {
        var scene = Load();
        // Each callback with id 5 logs a line but shows no toast; only id 22222 does.
        foreach (var method in new[] { "onAdReady", "onAdClose", "onAdShow", "onAdFailed", "onAdClick", "onAdComplete" })
            scene.Do($"message {method} 5");
        Assert.Equal(6, Debug.lines.Count(l => l.StartsWith("WD这里是测试代码onAd")));
        Assert.Empty(Java);
        scene.Do("message onAdComplete 22222");
        Assert.Equal(new[] { "toast: 获得奖励" }, Java);
    }

    [Fact]
    public void J12_ShowToastShowsTheMessage()
    {
        Load().Do("toast see you");
        Assert.Equal(new[] { "toast: see you" }, Java);
    }
}
