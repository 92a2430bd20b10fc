// Stand-in for the Unity engine (UnityEngine), which can't be had here. It is not the engine: a
// plain frame loop of simulated time, scene objects, coroutines, PlayerPrefs, Resources, the back
// key and a text screen, so that the game's scripts run as a console program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game's scripts as a console program. Each GameObject adds itself to Engine.objects.
    /// Engine.Run then steps through simulated frames of FrameTime seconds, calling Start and
    /// Update by reflection on the MonoBehaviours of active objects, and resumes each coroutine
    /// when its yield is due. Engine.Render prints the active hierarchy as indented text.
    /// PlayerPrefs, Resources and the Android classes fall back on files and console output.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        // Only a Texture2D is ever destroyed, and the stand-in's holds no memory to free.
        public static void Destroy(Object obj)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        // The active object of that name, or null.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Unlike Unity, the coroutine goes on running when this object is deactivated, and no
        /// Coroutine is returned to stop it with.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Begin(routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// The frame loop, the back key and the screen as text. Each frame calls Start once and then
    /// Update on each MonoBehaviour of an active object, then runs the coroutines that are due.
    /// </summary>
    public static class Engine
    {
        public const double FrameTime = 0.05;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static int frame;
        internal static bool back;

        public static bool HasQuit { get; internal set; }
        private static double time => frame * FrameTime;

        private class Routine
        {
            public IEnumerator steps;
            public int frame;
            public double time;
            public bool atEndOfFrame;
        }

        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            frame = 0;
            back = HasQuit = false;
        }

        public static void Run(double seconds)
        {
            for (int n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); n > 0 && !HasQuit; n--)
            {
                frame++;
                foreach (var behaviour in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        // Only Start and Update are ever called here: Awake, OnEnable and the
                        // other messages Unity sends never run.
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, "Update");
                }
                // The back key is cleared before coroutines step, so a coroutine polling Input
                // never sees it, unlike Unity, where a key press holds for the whole frame.
                back = false;
                foreach (var routine in routines.Where(r => !r.atEndOfFrame && frame >= r.frame && time >= r.time - 1e-6).ToList())
                {
                    Step(routine);
                }
                foreach (var routine in routines.Where(r => r.atEndOfFrame).ToList())
                {
                    Step(routine);
                }
            }
        }

        // The phone's back key: down and up in the next frame.
        public static void Back() => back = true;

        // Taps the active, interactable Button of that name; any other name changes nothing.
        public static void Click(string name)
        {
            objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<UI.Button>())
                .FirstOrDefault(b => b != null && b.interactable)?.onClick.Invoke();
        }

        public static string Render()
        {
            var screen = new StringBuilder();
            foreach (var root in objects.Where(o => o.transform.parent == null))
            {
                Render(root.transform, 0, screen);
            }
            return screen.ToString();
        }

        private static void Render(Transform transform, int depth, StringBuilder screen)
        {
            var o = transform.gameObject;
            if (!o.activeSelf)
            {
                return;
            }
            screen.Append(' ', depth * 2).Append(o.name);
            var text = o.GetComponent<UI.Text>();
            if (text != null)
            {
                screen.Append(": ").Append(text.text);
            }
            var image = o.GetComponent<UI.Image>();
            var sprite = image?.overrideSprite ?? image?.sprite;
            if (sprite != null && image.color.a > 0)
            {
                screen.Append('[').Append(sprite.name).Append(']');
            }
            if (o.GetComponent<UI.Button>() is { interactable: false })
            {
                screen.Append(" (off)");
            }
            foreach (var flag in o.GetComponent<Animator>()?.bools.Where(b => b.Value) ?? Enumerable.Empty<KeyValuePair<string, bool>>())
            {
                screen.Append(" <").Append(flag.Key).Append('>');
            }
            screen.AppendLine();
            foreach (var child in transform.children)
            {
                Render(child, depth + 1, screen);
            }
        }

        internal static void Begin(IEnumerator steps)
        {
            var routine = new Routine { steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        // Runs a coroutine up to its next yield and notes when it goes on.
        private static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame + 1;
            routine.atEndOfFrame = routine.steps.Current is WaitForEndOfFrame;
            routine.time = routine.steps.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && Engine.back;
        public static bool GetKeyUp(KeyCode key) => GetKeyDown(key);
    }

    public static class Application
    {
        private static string dataFolder;

        // A folder under the user's local application data, unless set; made when first asked for.
        public static string persistentDataPath
        {
            get
            {
                var folder = dataFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), bundleIdentifier);
                Directory.CreateDirectory(folder);
                return folder;
            }
            set => dataFolder = value;
        }

        public static string dataPath => AppContext.BaseDirectory;
        public static string bundleIdentifier { get; set; }
        public static bool isEditor => false;

        /// <summary>
        /// Prints the address instead of opening a browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);

        // The program ends after this frame.
        public static void Quit() => Engine.HasQuit = true;
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in persistentDataPath, so that progress survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string path => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, string> Load() =>
            File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

        public static string GetString(string key) => Load().TryGetValue(key, out var value) ? value : "";
        /// <summary>
        /// Parses whatever string is stored, so a value saved with SetString can read as a number
        /// here, while Unity keeps the types apart and gives the default.
        /// </summary>
        public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        /// <summary>
        /// Each write goes straight to the file, while Unity writes PlayerPrefs to disk on Save or
        /// on quitting.
        /// </summary>
        public static void SetString(string key, string value)
        {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: Resources/path.json as a TextAsset,
    /// Resources/path.png as a Sprite named after the file; null when the file is missing.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".json"))
            {
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".json") } as T;
            }
            if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
            {
                return new Sprite { name = Path.GetFileName(path) } as T;
            }
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, whatever the console, where Unity reports the real screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public enum TextureFormat
    {
        RGB24
    }

    // A text screen has no pixels: only there so that the scripts compile.
    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) => throw new NotSupportedException("a text screen has no pixels");
        public byte[] EncodeToPNG() => throw new NotSupportedException("a text screen has no pixels");
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() => Console.WriteLine("Sound: " + clip.name);
    }

    public class Animator : Component
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>
    /// The phone's Java side: an object keeps as text what it was made from and what was called on it.
    /// </summary>
    public class AndroidJavaObject
    {
        protected string text;

        public AndroidJavaObject(string className) => text = className;

        /// <summary>
        /// Returns this object cast to T, so any T other than AndroidJavaObject throws
        /// InvalidCastException, where Unity returns the Java method's result.
        /// </summary>
        public T Call<T>(string method, params object[] args)
        {
            text += Describe(method, args);
            return (T)(object)this;
        }

        public void Call(string method, params object[] args) => Console.WriteLine("Android: " + method + " " + string.Join(", ", args));

        protected static string Describe(string method, object[] args) => "." + method + "(" + string.Join(", ", args) + ")";

        public override string ToString() => text;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        // A string result is the call's text, as an object's would be.
        public T CallStatic<T>(string method, params object[] args) => (T)(typeof(T) == typeof(string) ? text + Describe(method, args) : (object)new AndroidJavaObject(text + Describe(method, args)));

        /// <summary>
        /// A string field gives back its own name, not the field's value as the Java side would.
        /// </summary>
        public T GetStatic<T>(string field) => typeof(T) == typeof(string) ? (T)(object)field : (T)(object)new AndroidJavaObject(text + "." + field);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Component
    {
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private Action listeners;

            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}
