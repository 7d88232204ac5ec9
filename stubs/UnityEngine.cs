// Stand-in for the Unity engine (namespace UnityEngine): not the engine, only the members that the
// game's scripts call, written from those calls, plus the frame loop (Engine) that Unity runs itself
// and that the example host and the tests drive. Nothing is drawn and nothing is heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }
        internal virtual bool alive { get { return true; } }

        /// <summary>False when null or destroyed.</summary>
        public static implicit operator bool(Object obj) { return obj != null && obj.alive; }

        /// <summary>A GameObject leaves the scene, now or after delay game seconds.</summary>
        public static void Destroy(Object obj, float delay = 0)
        {
            // Destroying a component does nothing in this stub, whereas Unity removes the
            // component from its object.
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
                return;
            if (delay > 0)
                Engine.delayed.Add(new KeyValuePair<GameObject, float>(gameObject, Time.time + delay));
            else
                gameObject.Remove();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The clone gets only a name, position and rotation here, while Unity copies the
            // original's components and children.
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool destroyed;

        /// <summary>Unity 3's own flag of the object; its children keep their own.</summary>
        public bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal override bool alive { get { return !destroyed; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        IEnumerable<GameObject> children { get { return Engine.objects.Where(o => o.transform.parent == transform).ToList(); } }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public Component GetComponent(string typeName) { return components.FirstOrDefault(c => c.GetType().Name == typeName); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (GameObject child in children)
                child.SetActiveRecursively(state);
        }

        /// <summary>Calls the method, public or not, on each component that has it.</summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (Component component in components.ToList())
            {
                MethodInfo m = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null)
                    m.Invoke(component, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
        }

        /// <summary>An active object by name; "A/B/C" names its parents down to it.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            return Engine.objects.FirstOrDefault(o => o.active && Matches(o.transform, path, path.Length - 1));
        }

        static bool Matches(Transform transform, string[] path, int index)
        {
            if (transform == null || transform.name != path[index])
                return false;
            return index == 0 || Matches(transform.parent, path, index - 1);
        }

        internal void Remove()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (GameObject child in children)
                child.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        internal override bool alive { get { return gameObject == null || gameObject.alive; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string typeName) { return gameObject.GetComponent(typeName); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        /// <summary>World position; children do not follow their parent.</summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        public Transform parent;

        public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }
    }

    /// <summary>
    /// The engine's own loop, which has no Unity API: one Frame call runs one frame, and Reset empties
    /// the scene for the next test or scene.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<GameObject, float>> delayed = new List<KeyValuePair<GameObject, float>>();
        internal static AsyncOperation load;
        internal static string loadName;

        /// <summary>The level that a load under way will bring, or null.</summary>
        public static string loading { get { return load == null ? null : loadName; } }

        /// <summary>Runs one frame of the given unscaled seconds; gives the level loaded in it, or null.</summary>
        public static string Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> scripts = objects.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                if (script && script.gameObject.active)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script && script.started && script.gameObject.active)
                    Call(script, "Update");
            }
            string loaded = null;
            if (load != null && load.progress >= 1)
            {
                foreach (GameObject o in objects.ToList())
                    o.Remove();
                Application.loadedLevelName = loaded = loadName;
                load.isDone = true;
                load = null;
            }
            else if (load != null)
                load.progress = Math.Min(1f, load.progress + seconds);
            foreach (KeyValuePair<GameObject, float> due in delayed.Where(d => d.Value <= Time.time).ToList())
            {
                delayed.Remove(due);
                due.Key.Remove();
            }
            Input.keysUp.Clear();
            return loaded;
        }

        static void Call(MonoBehaviour script, string method)
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
                m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
                o.Remove();
            delayed.Clear();
            load = null;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.touches = new Touch[0];
            Input.keysUp.Clear();
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// The stub fixes this to the working directory, whereas Unity gives a folder of its own
        /// for each application.
        /// </summary>
        public static string persistentDataPath = ".";
        public static string loadedLevelName;

        /// <summary>The load takes one unscaled second of frames; the old scene goes when it ends.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.loadName = name;
            return Engine.load = new AsyncOperation();
        }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode { Escape }

    /// <summary>Set by the host: touches until it changes them, key releases for one frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly List<KeyCode> keysUp = new List<KeyCode>();
        public static int touchCount { get { return touches.Length; } }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    /// <summary>An orthographic camera looking along +z; 2 x orthographicSize covers Screen.height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            // The stub takes the first active object with any Camera, ignoring tags, whereas
            // Unity's Camera.main looks for the camera tagged MainCamera.
            get { return Engine.objects.Where(o => o.active).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 c = transform.position;
            Vector3 origin = new Vector3(c.x + (point.x - Screen.width / 2f) * unitsPerPixel, c.y + (point.y - Screen.height / 2f) * unitsPerPixel, c.z);
            return new Ray(origin, new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 c = transform.position;
            return new Vector3((point.x - c.x) / unitsPerPixel + Screen.width / 2f, (point.y - c.y) / unitsPerPixel + Screen.height / 2f, point.z - c.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    /// <summary>A box collider of the given size around its object's position.</summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>The nearest (lowest z) active collider whose scaled box holds the ray's x and y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            Collider nearest = null;
            foreach (Collider c in Colliders())
            {
                Vector3 p = c.transform.position, size = c.size;
                for (Transform t = c.transform; t != null; t = t.parent)
                {
                    size.x *= t.localScale.x;
                    size.y *= t.localScale.y;
                }
                if (Math.Abs(ray.origin.x - p.x) < size.x / 2 && Math.Abs(ray.origin.y - p.y) < size.y / 2
                    && (nearest == null || p.z < nearest.transform.position.z))
                    nearest = c;
            }
            hit = new RaycastHit { transform = nearest == null ? null : nearest.transform };
            return nearest != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => (c.transform.position - position).magnitude <= radius).ToArray();
        }

        static List<Collider> Colliders()
        {
            return Engine.objects.Where(o => o.active).SelectMany(o => o.components.OfType<Collider>()).ToList();
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>Pushes away from position, falling to nothing at radius; the upward lift is not modelled.</summary>
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
        {
            Vector3 away = transform.position - position;
            float distance = away.magnitude;
            if (distance > 0 && distance < radius)
                velocity = velocity + away * (force * (1 - distance / radius) / distance);
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The size arguments are dropped here, whereas a Unity texture keeps its width and height.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Material
    {
        public Texture mainTexture;
        public Color color;

        public void SetColor(string name, Color value)
        {
            // Other property names are ignored here, whereas Unity stores a colour under any name
            // the shader has.
            if (name == "_Color")
                color = value;
        }
    }

    public class Renderer : Component
    {
        Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying stays true until Stop, whereas in Unity it turns false once a non-looping
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleEmitter : Component
    {
        public int particleCount;
        public void Emit() { particleCount++; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane }

    public static class Mathf
    {
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so max is never returned here, whereas Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
