// Stand-in for the Unity engine (namespaces UnityEngine, UnityEngine.Audio and UnityEngine.SocialPlatforms), which
// no registry serves: only the members that the game's scripts, the example and the tests call. Host is the player
// loop that Unity runs for a game; nothing is drawn or played on a device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public class Object {
        private string objectName;
        internal bool destroyed;
        private static readonly List<Object> toDestroy = new List<Object>();

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object equals null and is false.
        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        // Destroy waits for the end of the frame, as Unity's does.
        public static void Destroy(Object o) { if (o != null) toDestroy.Add(o); }
        /// <summary>
        /// An Object that is neither a GameObject nor a Component is left as it is here and stays
        /// non-null; Unity destroys such runtime objects too.
        /// </summary>
        public static void DestroyImmediate(Object o) {
            if (o is GameObject) ((GameObject)o).Destroy();
            else if (o is Component && o) ((Component)o).gameObject.Remove((Component)o);
        }
        internal static void DestroyPending() {
            Object[] pending = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object o in pending) DestroyImmediate(o);
        }
        // One scene is loaded here, so nothing is ever unloaded.
        public static void DontDestroyOnLoad(Object o) { }

        // Copies the object with its children and components; references to objects inside the copy point at their
        // copies, and only serialized fields (public or [SerializeField]) are copied, as in Unity.
        public static T Instantiate<T>(T original) where T : Object {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.Clone(map);
            foreach (KeyValuePair<object, object> p in map) if (p.Key is Component) CopyFields(p.Key, p.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            if (copy.activeInHierarchy) copy.Activated(true);
            return (T)map[original];
        }
        static void CopyFields(object from, object to, Dictionary<object, object> map) {
            for (Type t = from.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized) f.SetValue(to, Copy(f.GetValue(from), map));
                }
            }
        }
        static object Copy(object v, Dictionary<object, object> map) {
            object c;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out c)) return c;
            Array a = v as Array;
            if (a != null) {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            Type t = v.GetType();
            // A List<T> or other System-namespace object is shared with the original here, while
            // Unity copies a serialized List<T> into the clone.
            if (v is Object || !t.IsSerializable || (t.Namespace ?? "").StartsWith("System")) return v;
            c = Activator.CreateInstance(t);
            CopyFields(v, c, map);
            return c;
        }
    }

    public class Component : Object {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        // Calls the parameterless (or matching) method of that name, private ones and those of base classes included.
        internal void Send(string method, params object[] args) {
            Type[] types = Array.ConvertAll(args, a => a.GetType());
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType) {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                if (m != null) {
                    // An exception from the called method leaves Send and stops the rest of
                    // Host.Frame here; Unity logs it and goes on with the next script.
                    m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            }
        }
    }

    public class Behaviour : Component {
        [SerializeField] private bool isEnabled = true;
        internal bool awoken, started;
        public bool enabled {
            get { return isEnabled; }
            set {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && go.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }
        internal bool Runs { get { return isEnabled && awoken && !destroyed && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour {
        public static void print(object message) { Debug.Log(message); }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        // Every object gets a RectTransform here, so UI and world objects are alike.
        public GameObject(string name) {
            this.name = name;
            all.Add(this);
            components.Add(new RectTransform { go = this });
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { go = this };
            components.Add(c);
            if (activeInHierarchy) Wake(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }
        void Collect<T>(List<T> found, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform t in transform.children) t.gameObject.Collect(found, includeInactive);
        }

        /// <summary>
        /// With no component having the method, nothing happens here; Unity's SendMessage without
        /// options logs an error then.
        /// </summary>
        public void SendMessage(string method) {
            foreach (Component c in components.ToArray()) c.Send(method);
        }
        public void BroadcastMessage(string method) {
            SendMessage(method);
            foreach (Transform t in transform.children.ToArray()) t.gameObject.BroadcastMessage(method);
        }

        public void SetActive(bool value) {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Activated(!was);
        }

        // Awake comes once, when the object is first active; OnEnable and OnDisable follow activeInHierarchy.
        static void Wake(Component c) {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            if (!b.awoken) {
                b.awoken = true;
                b.Send("Awake");
            }
            if (b.enabled) b.Send("OnEnable");
        }
        internal void Activated(bool now) {
            foreach (Component c in components.ToArray()) {
                if (activeInHierarchy != now) return;
                Behaviour b = c as Behaviour;
                if (now) Wake(c);
                else if (b != null && b.awoken && b.enabled) b.Send("OnDisable");
            }
            foreach (Transform t in transform.children.ToArray()) if (t.gameObject.active) t.gameObject.Activated(now);
        }

        internal GameObject Clone(Dictionary<object, object> map) {
            GameObject g = new GameObject(name) { active = active };
            map[this] = g;
            foreach (Component c in components) {
                Component n = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType());
                if (n != g.transform) {
                    n.go = g;
                    g.components.Add(n);
                }
                map[c] = n;
            }
            foreach (Transform t in transform.children) t.gameObject.Clone(map).transform.Link(g.transform);
            return g;
        }

        internal void Destroy() {
            if (destroyed) return;
            if (activeInHierarchy) Activated(false);
            transform.Link(null);
            Mark();
        }
        internal void Mark() {
            destroyed = true;
            all.Remove(this);
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform t in transform.children) t.gameObject.Mark();
        }
        /// <summary>
        /// Unity refuses to destroy a Transform; this stub removes any component it is given, a
        /// Transform included.
        /// </summary>
        internal void Remove(Component c) {
            Behaviour b = c as Behaviour;
            if (b != null && b.awoken && b.enabled && activeInHierarchy) b.Send("OnDisable");
            components.Remove(c);
            c.destroyed = true;
        }
    }

    /// <summary>
    /// This Transform has no rotation, so position, TransformPoint and SetParent only offset and
    /// scale, where Unity's also rotate.
    /// </summary>
    public class Transform : Component {
        private Transform p;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return p; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// A root object keeps its place here, while Unity's SetSiblingIndex also reorders the
        /// scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int index) {
            if (p == null) return;
            p.children.Remove(this);
            p.children.Insert(index, this);
        }
        public Vector3 lossyScale { get { return p == null ? localScale : Vector3.Scale(p.lossyScale, localScale); } }
        public Vector3 position {
            get { return p == null ? localPosition : p.TransformPoint(localPosition); }
            set { localPosition = p == null ? value : Div(value - p.position, p.lossyScale); }
        }
        public Vector3 TransformPoint(Vector3 v) { return position + Vector3.Scale(lossyScale, v); }

        public void SetParent(Transform parent, bool worldPositionStays) {
            Vector3 pos = position, scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            Link(parent);
            if (worldPositionStays) {
                position = pos;
                localScale = p == null ? scale : Div(scale, p.lossyScale);
            }
            if (was != gameObject.activeInHierarchy) gameObject.Activated(!was);
        }
        internal void Link(Transform parent) {
            if (p != null) p.children.Remove(this);
            p = parent;
            if (p != null) p.children.Add(this);
        }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        // The anchors meet and the pivot is the centre, so the rect is sizeDelta around the position.
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
        public void GetWorldCorners(Vector3[] corners) {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.x, r.y));
            corners[1] = TransformPoint(new Vector3(r.x, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.y));
        }
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator *(float d, Vector2 a) { return a * d; }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
        public static float Distance(Vector3 a, Vector3 b) {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 size { get { return new Vector2(width, height); } }
        public float xMax { get { return x + width; } }
        public float yMax { get { return y + height; } }
    }

    public struct Bounds {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get { return extents * 2; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public void Encapsulate(Vector3 point) {
            Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
            extents = (hi - lo) * 0.5f;
            center = lo + extents;
        }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
    }

    public static class Mathf {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
    }

    public static class Random {
        private static System.Random random = new System.Random();
        /// <summary>
        /// The same seed gives another sequence here than Unity's generator does.
        /// </summary>
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time {
        // Set by the host's frames.
        public static float unscaledDeltaTime;
        public static int frameCount;
    }

    public static class Debug {
        /// <summary>
        /// Debug.Log(null) writes an empty line here, where Unity logs "Null".
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        // Nothing is drawn here.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application {
        /// <summary>
        /// Always LinuxPlayer here; Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        // The player's data folder: the PERSISTENT_DATA_PATH setting, else one in the temporary folder.
        public static string persistentDataPath {
            get { return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "unity-player"); }
        }
        public static event Action quitting;
        /// <summary>
        /// Quit returns and the host goes on here: objects are not destroyed, so no OnDisable or
        /// OnDestroy follows, unlike in a quitting Unity player.
        /// </summary>
        public static void Quit() {
            foreach (GameObject g in GameObject.all.ToArray()) if (g.transform.parent == null) g.BroadcastMessage("OnApplicationQuit");
            PlayerPrefs.Save();
            if (quitting != null) quitting();
        }
    }

    // Kept in memory and written to a file in Application.persistentDataPath on Save and on quit.
    public static class PlayerPrefs {
        private static Dictionary<string, string> values;
        static string file { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }
        static Dictionary<string, string> all {
            get {
                if (values == null) {
                    values = new Dictionary<string, string>();
                    if (File.Exists(file)) foreach (string[] kv in File.ReadAllLines(file).Select(line => line.Split('\t'))) values[kv[0]] = kv[1];
                }
                return values;
            }
        }
        public static int GetInt(string key, int defaultValue) { string v; return all.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { string v; return all.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static void SetInt(string key, int value) { all[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { all[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void Save() {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, all.Select(p => p.Key + "\t" + p.Value));
        }
        internal static void Forget() { values = null; }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5;
        /// <summary>
        /// Any running Camera counts here, the first in creation order; Unity's main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return GameObject.all.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.Runs); } }
        // Orthographic: the screen's height spans twice orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 1280 by 720 and settable here; Unity's Screen.width and height are read-only
        /// and give the real display size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public class Canvas : Behaviour { }

    public class Texture2D : Object {
        private readonly Color[] pixels;
        private bool readable = true;
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        public Color GetPixel(int x, int y) {
            if (!readable) throw new UnityException("Texture '" + name + "' is not readable.");
            // Out-of-range coordinates are always clamped here; Unity clamps or repeats them by
            // the texture's wrap mode.
            return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }
        /// <summary>
        /// Writes even to an unreadable texture here; Unity's SetPixel throws when the texture is
        /// not readable.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { readable &= !makeNoLongerReadable; }
    }

    public class Sprite : Object {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        // In pixels from the rect's lower left corner.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Shader : Object {
        /// <summary>
        /// Any name gives a new shader here; Unity's Shader.Find returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        /// <summary>
        /// The shader is not kept here; a Unity material holds it in its shader property.
        /// </summary>
        public Material(Shader shader) { }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { float v; floats.TryGetValue(property, out v); return v; }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) { Color c; colors.TryGetValue(property, out c); return c; }
    }

    public class Renderer : Component {
        public int sortingLayerID, sortingOrder;
        private Material own;
        // The renderer's own material, made on first use.
        public Material material { get { return own ?? (own = new Material(Shader.Find("Sprites/Default"))); } set { own = value; } }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
        // The sprite's rect in world units, placed by its pivot and the transform's position and scale.
        public Bounds bounds {
            get {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 min = -(Vector3)(sprite.pivot / sprite.pixelsPerUnit);
                Bounds b = new Bounds(transform.TransformPoint(min), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(min + (Vector3)(sprite.rect.size / sprite.pixelsPerUnit)));
                return b;
            }
        }
    }

    public class TextAsset : Object {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    // Reads the game's resources folder, copied beside the build: a text table from a .txt file, and a sprite from
    // a .png file as a blank, unreadable texture of the image's size.
    public static class Resources {
        /// <summary>
        /// Only .txt files become TextAssets and only .png files sprites here; any other type, such
        /// as a prefab, gives null, where Unity loads it.
        /// </summary>
        public static T Load<T>(string path) where T : Object {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".txt")) return new TextAsset(File.ReadAllText(file + ".txt")) { name = path } as T;
            if (typeof(T) != typeof(Sprite) || !File.Exists(file + ".png")) return null;
            byte[] png = File.ReadAllBytes(file + ".png");
            Texture2D texture = new Texture2D(System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
            texture.Apply(false, true);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
            sprite.name = Path.GetFileName(path);
            return sprite as T;
        }
        // Done from the next frame on.
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(() => Load<T>(path)); }
    }

    public class ResourceRequest {
        private readonly int frame = Time.frameCount;
        private readonly Func<Object> load;
        private Object loaded;
        internal ResourceRequest(Func<Object> load) { this.load = load; }
        public bool isDone { get { return Time.frameCount > frame; } }
        /// <summary>
        /// Before isDone this gives null here; Unity's asset instead stalls until the load
        /// completes and returns it.
        /// </summary>
        public Object asset { get { return isDone ? loaded ?? (loaded = load()) : null; } }
    }

    public class AudioSource : Behaviour {
        /// <summary>
        /// isPlaying is a public field here and stays true once set; Unity's is read-only and turns
        /// false when playback ends.
        /// </summary>
        public bool isPlaying;
        // No device here: the source is marked as playing.
        public void Play() { isPlaying = true; }
    }

    public static class Social {
        public static ISocialPlatform Active = new Local();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }

    // The player loop: the host program that runs the game calls Frame once a frame.
    public static class Host {
        public static void Frame(float deltaTime) {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Object.DestroyPending();
            Behaviour[] live = GameObject.all.SelectMany(g => g.components).OfType<Behaviour>().ToArray();
            foreach (Behaviour b in live) {
                if (b.Runs && !b.started) {
                    b.started = true;
                    b.Send("Start");
                }
            }
            // FixedUpdate runs exactly once per Frame here, whatever deltaTime, and no LateUpdate
            // follows Update; Unity runs FixedUpdate zero or more times a frame by its fixed time
            // step and sends LateUpdate.
            foreach (Behaviour b in live) if (b.Runs) b.Send("FixedUpdate");
            foreach (Behaviour b in live) if (b.Runs) b.Send("Update");
            Object.DestroyPending();
        }

        // A restart: every object is gone, and the player prefs are read again from their file.
        public static void Reset() {
            foreach (GameObject g in GameObject.all.ToArray()) g.Mark();
            Object.DestroyPending();
            PlayerPrefs.Forget();
            Social.Active = new Local();
        }
    }
}

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is stored and true returned here; Unity's SetFloat returns false for a name
        /// that is not an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        /// <summary>
        /// A name never set gives false here; Unity's GetFloat reads an exposed parameter's current
        /// value.
        /// </summary>
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.SocialPlatforms {
    public interface IAchievement { string id { get; } bool completed { get; } }
    public interface ILocalUser { bool authenticated { get; } void Authenticate(Action<bool> callback); }
    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void LoadAchievements(Action<IAchievement[]> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string id, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    // Unity's platform before another is activated: no service is behind it, so nobody signs in.
    class Local : ISocialPlatform, ILocalUser {
        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { callback(false); }
        public void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }
        public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public void ReportProgress(string id, double progress, Action<bool> callback) { callback(false); }
        public void ShowLeaderboardUI() { }
        public void ShowAchievementsUI() { }
    }
}
