// The start: does the Unity host's part on the engine stand-in of stubs/. It builds the game's scene with
// the fields that the Inspector holds, runs its first frame, then takes the user's actions, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// Printed instead of running a frame when the first word names no action, an empty line
    /// included.
    /// </summary>
    const string Actions = "actions: wait S, escape, action, move X Y Z, controls on|off, open, close, restore, slider N, "
        + "quality N, post on|off, loading on|off, ad TYPE ID, login, toast TEXT, message METHOD ARG, duplicate";
    /// <summary>
    /// The object starts active, so AddComponent runs the manager's Awake and OnEnable here, before
    /// the constructor sets symbol and backButtonCooldown; Start waits for the first frame.
    /// </summary>
    public readonly SDKManager sdk = new GameObject("SDK").AddComponent<SDKManager>();
    public readonly ActionCamera actionCamera = new GameObject("Action Camera").AddComponent<ActionCamera>();
    public readonly Transform target = new GameObject("Target").transform;
    public readonly ActiveDeactiveObjects menu = new GameObject("Menu").AddComponent<ActiveDeactiveObjects>();
    public readonly GraphicsSettings settings = new GameObject("Settings").AddComponent<GraphicsSettings>();
    public readonly Slider slider;
    public readonly Toggle toggle;
    public readonly ActiveObjs loading;

    public Scene(string symbol)
    {
        sdk.symbol = symbol ?? sdk.symbol;
        // The back key's cooldown; the tests' waits of 2.1 and 1.8 seconds fall on either side of
        // it.
        sdk.backButtonCooldown = 2;
        target.position = new Vector3(0, 0, 10);
        actionCamera.Target = target;
        actionCamera.MainCameraObj = new GameObject("Main Camera");
        actionCamera.PlayerControls = new GameObject("Controls").AddComponent<CanvasGroup>();
        actionCamera.ActionObj = new GameObject("Action");
        slider = settings.gameObject.AddComponent<Slider>();
        toggle = settings.gameObject.AddComponent<Toggle>();
        // Slider and Toggle were added while the object was active; hiding it now starts the scene
        // with settings=off.
        settings.gameObject.SetActive(false);
        // The panel is inactive when ActiveObjs is added, and AddComponent enables only on an
        // active object, so its Awake and OnEnable first run at SetActive(true) below, once the
        // four images exist and the last two are hidden.
        var panel = new GameObject("Loading");
        panel.SetActive(false);
        loading = panel.AddComponent<ActiveObjs>();
        loading.Image1 = new GameObject("Image1");
        loading.Image2 = new GameObject("Image2");
        loading.Image3 = new GameObject("Image3");
        loading.Image4 = new GameObject("Image4");
        loading.Image3.SetActive(false);
        loading.Image4.SetActive(false);
        panel.SetActive(true);
        // Run never makes fewer than one frame, so this 1/60 s frame runs every Start before the
        // first action.
        Engine.Run(0);
    }

    static string OnOff(bool value) => value ? "on" : "off";

    /// <summary>
    /// The tests match substrings of this line, so changing a key's name, order or format breaks
    /// them.
    /// </summary>
    public string State()
    {
        var controls = actionCamera.PlayerControls;
        var images = new[] { loading.Image1, loading.Image2, loading.Image3, loading.Image4 }.Select(i => OnOff(i.activeSelf));
        return $"t={Time.realtimeSinceStartup:0.##} timeScale={Time.timeScale} "
            + $"camera={OnOff(actionCamera.MainCameraObj.activeSelf)} controls={controls.alpha}/{controls.interactable}/{controls.blocksRaycasts} "
            + $"action={OnOff(actionCamera.ActionObj.activeSelf)} look={actionCamera.transform.forward} quality={QualitySettings.GetQualityLevel()} "
            + $"slider={slider.value} toggle={OnOff(toggle.isOn)} menu={OnOff(menu.gameObject.activeSelf)} "
            + $"settings={OnOff(settings.gameObject.activeSelf)} images={string.Join(",", images)}";
    }

    // Does what the game's UI or the Java side would do for one action, runs the scene and prints its state.
    public void Do(string line)
    {
        // The appended empty word gives one-word actions a words[1], so on is simply false; an
        // empty line becomes just "" and reaches the default case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        float Number(int i) => float.Parse(words[i]);
        bool on = words[1] == "on";
        // Stays 0 except for wait; Run(0) still makes one frame, so every action shows in the
        // printed state.
        float seconds = 0;
        try
        {
            switch (words[0])
            {
                case "wait": seconds = Number(1); break;
                case "escape": Input.Press(KeyCode.Escape); break;
                case "action": actionCamera.SetTarget(target); break;
                case "move": target.position = new Vector3(Number(1), Number(2), Number(3)); break;
                case "controls": actionCamera.ToggleControls(on); break;
                case "open": menu.ShowPanel(settings.gameObject); break;
                case "close": menu.HidePanel(settings.gameObject); break;
                case "restore": settings.SetSliderValueToLastTime(slider); settings.Toggle(toggle); break;
                case "slider": slider.value = Number(1); settings.value(slider); settings.SaveQuality(slider); break;
                case "quality": settings.value((int)Number(1)); break;
                case "post": toggle.isOn = on; settings.ToggleChange(toggle); break;
                case "loading": loading.gameObject.SetActive(on); break;
                case "ad": SDKManager.GetInstance().AdShowRequest_Unity((ushort)Number(1), (int)Number(2)); break;
                case "login": SDKManager.GetInstance().Login(); break;
                // Cut from the raw line, so spaces inside the text are kept: "toast see you" shows
                // "see you".
                case "toast": SDKManager.GetInstance().ShowToast(line.Trim().Substring(5).Trim()); break;
                // Find returns null unless an active object has this exact name; the exception
                // that follows is reported below.
                case "message": GameObject.Find("SDKManager").SendMessage(words[1], words[2]); break;
                case "duplicate": new GameObject("SDK").AddComponent<SDKManager>(); break;
                default: Console.WriteLine(Actions); return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message);
        }
        // For wait 3.9 this is round(3.9 × 60) = 234 frames.
        Engine.Run(seconds);
        Console.WriteLine(State());
    }

    public static void Main(string[] args)
    {
        // float.Parse and the numbers in State use this culture, so decimals read and print with a
        // dot.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.platform = RuntimePlatform.Android;
        var scene = new Scene(args.FirstOrDefault());
        Console.WriteLine(scene.State());
        // Ends at end of input or once a script calls Application.Quit.
        for (string line; !Application.isQuitting && (line = Console.ReadLine()) != null;) scene.Do(line);
    }
}
