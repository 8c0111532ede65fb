// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI) and for the Java side that the scripts reach
// through AndroidJavaClass (the channel SDK's activity and android.widget.Toast). It is not Unity and not
// an SDK: only the members that the game's scripts call, plus the host's few (Engine.Run,
// Engine.Reset, Input.Press, GameObject.Find and SendMessage, the settable Application fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool alive;
        public string name;
        // False for null, destroyed, and a component made with new instead of AddComponent.
        public static implicit operator bool(Object obj) => obj != null && obj.alive;
        public static void DestroyImmediate(GameObject obj) => Engine.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"{x:0.##},{y:0.##},{z:0.##}";
    }

    public class Transform : Component
    {
        public Vector3 position, forward = new Vector3(0, 0, 1);
        public void LookAt(Transform target)
        {
            float x = target.position.x - position.x, y = target.position.y - position.y, z = target.position.z - position.z;
            float length = MathF.Sqrt(x * x + y * y + z * z);
            if (length > 0) forward = new Vector3(x / length, y / length, z / length);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            alive = true;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            component.alive = true;
            components.Add(component);
            if (activeSelf && component is MonoBehaviour behaviour) behaviour.Enable();
            return component;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            if (!value) Engine.routines.RemoveAll(r => r.owner.gameObject == this);
            else foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Enable();
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Send(methodName, value);
        }
    }

    public class MonoBehaviour : Component
    {
        bool awoken;
        internal bool started;

        internal void Enable()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (this) Send("OnEnable");
        }

        internal void Send(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

        // Runs to the first yield at once; the rest runs in later frames.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.routines.Add((this, routine, Engine.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        public void Invoke(string methodName, float time) => StartCoroutine(Call(methodName, time, 0));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Call(methodName, time, repeatRate));

        IEnumerator Call(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
            while (repeatRate > 0)
            {
                yield return new WaitForSeconds(repeatRate);
                Send(methodName);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The host's side: runs the frames of the one scene.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        internal static double now;

        internal static void Destroy(GameObject obj)
        {
            obj.alive = false;
            obj.components.ForEach(c => c.alive = false);
            objects.Remove(obj);
        }

        // One frame of the given real seconds: Start where due, Update, then the coroutines whose time has come.
        static void Frame(float seconds)
        {
            Time.realtimeSinceStartup += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            var behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
                if (!b.started && b && b.gameObject.activeSelf) { b.started = true; b.Send("Start"); }
            foreach (var b in behaviours)
                if (b && b.gameObject.activeSelf) b.Send("Update");
            foreach (var r in routines.Where(r => r.wake <= now).ToList())
                if (routines.Remove(r) && r.owner) r.owner.StartCoroutine(r.routine);
            Input.pressed = KeyCode.None;
        }

        // Runs the given real seconds at 60 frames a second, at least one frame.
        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds * 60)); i > 0; i--) Frame(1f / 60);
        }

        // Destroys the scene and sets the engine back as at its start, but for persistentDataPath.
        public static void Reset()
        {
            objects.ToList().ForEach(Destroy);
            routines.Clear();
            Debug.lines.Clear();
            now = Time.realtimeSinceStartup = Time.deltaTime = 0;
            Time.timeScale = 1;
            QualitySettings.SetQualityLevel(0);
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.isQuitting = false;
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, realtimeSinceStartup;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static KeyCode pressed;
        // The key counts as pressed in the next frame only.
        public static void Press(KeyCode key) => pressed = key;
        public static bool GetKeyDown(KeyCode key) => key == pressed;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static string persistentDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");
        public static bool isQuitting;
        public static void Quit() => isQuitting = true;
    }

    // Prints each line and keeps it, with the Java side's lines, for tests to read.
    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();
        public static void Log(object message)
        {
            lines.Add("" + message);
            Console.WriteLine(message);
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public delegate void AndroidJavaRunnable();

    // The Java side: every object is the activity, or a toast made by makeText. A call on the activity
    // prints and keeps "java: METHOD(ARGS)" and answers the plain default; runOnUiThread runs its runnable.
    public class AndroidJavaObject : IDisposable
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject("activity");
        readonly string text;
        public AndroidJavaObject(string text) { this.text = text; }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
            else if (methodName == "show") Debug.Log("toast: " + text);
            else Debug.Log("java: " + methodName + "(" + string.Join(", ", args) + ")");
            return default;
        }

        public T GetStatic<T>(string fieldName) => fieldName == "currentActivity" ? (T)(object)activity : default;
        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject((string)args[1]);
        public void Dispose() { }
        public override string ToString() => text;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component { public float value; }
    public class Toggle : Component { public bool isOn; }
}
