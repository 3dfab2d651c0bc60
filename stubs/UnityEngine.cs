// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members that the game's
// scripts, the start (example/) and the tests call, doing the engine's part in plain C#. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, an object of an unloaded scene compares equal to null.
        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Unlike Unity, which copies a whole object with its children and components, this
            // overload makes a shallow member copy. A GameObject copied this way shares its
            // component list and Transform with the original and is not added to the scene.
            return (T)original.Clone();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject copy = (original as GameObject).Copy(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        public static Object FindObjectOfType(Type type)
        {
            return SceneManager.roots.SelectMany(r => r.Tree()).Where(g => g.activeInHierarchy)
                .Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Unity adds every listed component type. Here the types only choose between a
            // Transform and a RectTransform, and no other listed component is added.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            SceneManager.roots.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Unlike Unity, no OnEnable or OnDisable is called here. Deactivating only clears the
            // flag, and activating only runs Awake on behaviours that have not woken yet.
            active = value;
            Wake();
        }

        // Awake runs once, when a behaviour's object is active in the hierarchy.
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Wake();
            foreach (Transform child in transform) child.gameObject.Wake();
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Wake();
            return c;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                T found = child.gameObject.activeInHierarchy ? child.gameObject.GetComponentInChildren<T>() : default(T);
                if (found != null) return found;
            }
            return default(T);
        }

        // Finds an active object: by path from a root object, or by name anywhere in the scene.
        public static GameObject Find(string path)
        {
            IEnumerable<GameObject> found = path.Contains("/")
                ? SceneManager.roots.Select(r => r.name == path.Split('/')[0] ? r.transform.Find(path.Substring(path.IndexOf('/') + 1)) : null)
                    .Where(t => t != null).Select(t => t.gameObject)
                : SceneManager.roots.SelectMany(r => r.Tree()).Where(g => g.name == path);
            return found.FirstOrDefault(g => g.activeInHierarchy);
        }

        // Calls the method on this object's behaviours, as button and animation events do; an object argument
        // is handed on as the component that the method takes, a number as text where it takes text.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = b.GetType().GetMethods(Host.flags | BindingFlags.Static)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == (value == null ? 0 : 1));
                if (m == null || b.destroyed) continue;
                received = true;
                object[] args = new object[0];
                if (value != null)
                {
                    Type want = m.GetParameters()[0].ParameterType;
                    object arg = value is GameObject && typeof(Component).IsAssignableFrom(want)
                        ? ((GameObject)value).GetComponent(want)
                        : want == typeof(string) ? value.ToString() : value;
                    args = new object[] { arg };
                }
                Host.Guard(() => m.Invoke(m.IsStatic ? null : b, args));
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name, transform is RectTransform ? typeof(RectTransform) : null);
            copy.active = active;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                // Each component is a member copy, so fields that point at objects inside the
                // original hierarchy still point at the originals. Unity instead redirects such
                // references to the matching objects in the copy.
                Component clone = (Component)c.Clone();
                if (clone is MonoBehaviour) ((MonoBehaviour)clone).Reset();
                copy.Attach(clone);
            }
            foreach (Transform child in transform) child.gameObject.Copy(copy.transform);
            copy.Wake();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public void SetParent(Transform p)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else SceneManager.roots.Remove(gameObject);
            // localPosition is kept as it is, so the world position moves with the new parent.
            // Unity's SetParent(p) keeps the world position by default.
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else SceneManager.roots.Add(gameObject);
        }

        public Vector3 position
        {
            // The world position is the parent's position plus the local offset, with no rotation
            // or scale. Unity applies the parent's rotation and scale as well.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        // Finds a child by name, or a path of names, whether active or not.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        internal void Reset() { awake = started = false; }

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            Call("Awake");
        }

        internal void Call(string methodName, params object[] args)
        {
            MethodInfo m = GetType().GetMethods(Host.flags)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m != null) Host.Guard(() => m.Invoke(this, args));
        }

        // Runs the coroutine up to its first yield now, then a step each frame.
        public void StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, Host.flags);
            if (m == null || m.ReturnType != typeof(IEnumerator))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return;
            }
            Host.Routine r = new Host.Routine { owner = this, name = methodName, body = (IEnumerator)m.Invoke(this, null) };
            // Each later step runs one frame after the last, whatever the coroutine yields. Unity
            // waits for a yielded WaitForSeconds or a nested coroutine before the next step.
            if (r.Step()) Host.routines.Add(r);
        }

        public void StopCoroutine(string methodName)
        {
            Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Routine { owner = this, name = methodName, due = Host.now + time });
        }
    }

    // The host's part of the engine, for the start and the tests: frames and application events.
    public static class Host
    {
        internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Routine> invokes = new List<Routine>();
        internal static float now;

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public float due;

            public bool Step()
            {
                bool more = false;
                Guard(() => more = body.MoveNext());
                return more;
            }
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogError((e is TargetInvocationException ? e.InnerException : e).ToString()); }
        }

        // Start for behaviours that have not started, then coroutines, due Invokes and LateUpdate.
        public static void RunFrame(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            now += deltaTime;
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && b.awake && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && !r.Step()) routines.Remove(r);
            }
            foreach (Routine r in invokes.Where(r => r.due <= now).ToList())
            {
                if (invokes.Remove(r)) r.owner.Call(r.name);
            }
            // Unity calls Update on every active behaviour before LateUpdate. This loop has no
            // Update, so only LateUpdate runs each frame.
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) b.Call("LateUpdate");
            }
        }

        public static void ApplicationPause(bool pause)
        {
            foreach (MonoBehaviour b in behaviours.ToList()) b.Call("OnApplicationPause", pause);
        }

        internal static void Unload()
        {
            foreach (GameObject go in SceneManager.roots.SelectMany(r => r.Tree()).ToList())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            SceneManager.roots.Clear();
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
        }
    }

    public class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float timeScale = 1f;
    }

    public class Screen
    {
        public static float dpi;
    }

    public class Application
    {
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

        // No browser here: the URL is printed.
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    // Saved values; Save writes them to a file that the next run of the program reads.
    public class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, object> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[1], p => p[0] == "i" ? (object)int.Parse(p[2]) : p[2])
            : new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.ContainsKey(key) ? (int)values[key] : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.ContainsKey(key) ? (string)values[key] : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(file, values.Select(v => (v.Value is int ? "i" : "s") + "\t" + v.Key + "\t" + v.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Resources
    {
        // The file with that path, whatever its extension, under the program's Resources folder.
        public static T Load<T>(string path) where T : Object, new()
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) : null;
            if (file == null) return null;
            T asset = new T();
            asset.name = Path.GetFileName(full);
            if (asset is TextAsset) (asset as TextAsset).text = File.ReadAllText(file);
            return asset;
        }
    }

    // Renderer stand-in: a blank 1x1 PNG.
    public class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
        }
    }

    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; }
    }

    public class AudioClip : Object { }

    // Sound device stand-in: the clip's name is printed.
    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("Play sound: " + clip.name); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f); } }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1f }; } }
    }

    public struct Bounds
    {
        public Vector3 center;
    }

    public class SerializeField : Attribute { }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Material sharedMaterial = new Material();
        Material own;

        // The renderer's own copy of its material, made on first use.
        public Material material
        {
            get { if (own == null) own = Instantiate(sharedMaterial); return own; }
        }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Bounds bounds;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    // Layers are named by whoever builds the object; triggers that were set are kept in order.
    public class Animator : Behaviour
    {
        public List<string> layers = new List<string>();
        public List<float> weights = new List<float>();
        public List<string> triggers = new List<string>();

        public int GetLayerIndex(string layerName) { return layers.IndexOf(layerName); }
        public float GetLayerWeight(int layerIndex) { return weights[layerIndex]; }
        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
        /// <summary>
        /// The trigger is only recorded. Unlike Unity, there is no state machine, so no state
        /// changes and no layer weight moves.
        /// </summary>
        public void SetTrigger(string trigger) { triggers.Add(trigger); }
    }

    // Android bridge (device stand-in): the host may set a plain object as the current activity.
    public class AndroidJavaObject : IDisposable
    {
        internal object target;

        public void Call(string methodName, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(methodName, args.Select(a => a.GetType()).ToArray());
            if (m == null) throw new MissingMethodException(target.GetType().Name, methodName);
            m.Invoke(target, args);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public static object currentActivity;

        // Off Android there is no UnityPlayer class, so this fails until the host sets an activity.
        public AndroidJavaClass(string className)
        {
            if (currentActivity == null) throw new InvalidOperationException("No Java class " + className);
            target = currentActivity;
        }

        public FieldType GetStatic<FieldType>(string fieldName) where FieldType : AndroidJavaObject, new()
        {
            // The field name is ignored, and the returned object wraps the same activity object.
            // Unity reads the named static Java field.
            FieldType field = new FieldType();
            field.target = target;
            return field;
        }
    }
}
