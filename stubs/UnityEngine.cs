// Stand-in for the Unity engine (UnityEngine), written for the scripts in src/ and the host in example/:
// only the members they call. Nothing is rendered: GUI calls print a line each, and the physics raycast
// only tests the screen rectangles that the host gives to colliders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();

        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public static GameObject Find(string name) => all.FirstOrDefault(o => o.activeSelf && o.name == name);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string typeName) => components.FirstOrDefault(c => c.GetType().Name == typeName);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public AudioSource audio => gameObject.GetComponent<AudioSource>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class Texture
    {
        public string name;
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material { public Texture mainTexture; }

    public class MeshRenderer : Component { public Material material = new Material(); }

    public class AudioClip { }

    public class AudioSource : Component
    {
        /// <summary>
        /// Plays nothing here; in Unity PlayOneShot plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>Stand-in: the area, in GUI points, that the object covers on the screen.</summary>
    public class Collider : Component { public Rect rect; }

    public struct RaycastHit { public Collider collider; }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Ray { public Vector3 origin; }

    public class Camera : Component
    {
        /// <summary>
        /// Returns a ray whose origin is the screen point itself; Unity's ray starts at the camera
        /// and passes through that point into the world.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = position };
    }

    public static class Physics
    {
        /// <summary>
        /// Takes the first active object, in creation order, whose collider rect holds the point,
        /// with y flipped from the bottom-left screen origin to the top-left GUI one; Unity reports
        /// the nearest hit along the ray.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            float x = ray.origin.x, y = Screen.height - ray.origin.y;
            hit = new RaycastHit
            {
                collider = GameObject.all.Where(o => o.activeSelf).Select(o => o.GetComponent<Collider>())
                    .FirstOrDefault(c => c != null && c.rect.Contains(x, y))
            };
            return hit.collider != null;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public bool Contains(float px, float py) => px >= x && px < x + width && py >= y && py < y + height;

        public override string ToString() => $"({x:0.##}, {y:0.##}, {width:0.##}, {height:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color black => new Color { a = 1 };
    }

    public enum FontStyle { Normal, Bold }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static bool enabled = true;
        public static int depth;

        static void print(string what, string text, Rect position) =>
            Console.WriteLine($"{what} {text} {position}" + (enabled ? "" : " disabled"));

        public static void DrawTexture(Rect position, Texture image) => print("DrawTexture", image.name, position);

        public static void Label(Rect position, string text) => print("Label", "\"" + text + "\"", position);

        /// <summary>True when enabled and this frame's click falls inside; the click is then used up.</summary>
        public static bool Button(Rect position, string text)
        {
            print("Button", text + skin?.button.normal.background?.name, position);
            // Reports a click on the frame of the press; Unity's GUI.Button returns true when the
            // mouse is released over the button.
            bool clicked = enabled && Input.mouseDown && position.Contains(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (clicked)
                Input.mouseDown = false;
            return clicked;
        }
    }

    public enum KeyCode { None, Escape }

    /// <summary>The host sets this frame's key and click.</summary>
    public static class Input
    {
        public static KeyCode keyDown;
        public static bool mouseDown;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => key == keyDown;

        /// <summary>
        /// Only button 0 is ever down here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> values => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
            : new Dictionary<string, string>();

        public static int GetInt(string key) => GetInt(key, 0);

        /// <summary>
        /// A value stored with SetString that parses as a number is read back here; Unity keeps
        /// ints and strings apart and would give the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue) =>
            values.TryGetValue(key, out var value) && int.TryParse(value, out int number) ? number : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value.ToString();

        public static string GetString(string key) => values.TryGetValue(key, out var value) ? value : string.Empty;

        public static void SetString(string key, string value) => values[key] = value;

        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));

        public static void DeleteAll() => values.Clear();
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.png beside the built assemblies; a GUISkin gets it as its button's background.</summary>
        public static object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file))
                return null;
            byte[] header = new byte[24];
            using (var stream = File.OpenRead(file))
                stream.ReadExactly(header);
            var texture = new Texture2D(bigEndian(header, 16), bigEndian(header, 20)) { name = Path.GetFileName(path) };
            if (type != typeof(GUISkin))
                return texture;
            var skin = new GUISkin();
            skin.button.normal.background = skin.button.active.background = texture;
            return skin;
        }

        static int bigEndian(byte[] bytes, int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
    }

    public static class Application
    {
        /// <summary>Stand-in: the level last loaded, -1 while this scene runs.</summary>
        public static int loadedLevel = -1;

        public static void LoadLevel(int index)
        {
            Console.WriteLine("LoadLevel " + index);
            NewScene();
            loadedLevel = index;
        }

        /// <summary>Stand-in, for the host: unloads the scene's objects and starts an empty scene.</summary>
        public static void NewScene()
        {
            GameObject.all.Clear();
            loadedLevel = -1;
            GUI.enabled = true;
        }
    }

    public static class Time
    {
        /// <summary>Seconds; the host moves it on.</summary>
        public static float time;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public enum ScreenOrientation { Landscape }

    public static class Screen
    {
        /// <summary>
        /// Fixed at the 800x480 design size, so Utils.getX and getY return their input unchanged;
        /// Unity reports the real display.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
        public static ScreenOrientation orientation;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
