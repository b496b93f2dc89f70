// A plain stand-in for the Unity engine, which is not on this machine: only the members that src/,
// the start and the tests call. It draws, plays and simulates nothing; Engine.Step runs one frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity accepts any Object and names the clone with a "(Clone)" suffix, but this stub
            // copies only GameObjects and keeps the original name.
            return (original as GameObject).Copy() as T;
        }

        /// <summary>
        /// Removes the object at once, whereas Unity destroys it only after the current frame's
        /// updates.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Remove();
        }

        /// <summary>
        /// Marks any object here, whereas Unity keeps only root objects and their children.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new();
        internal List<Component> components = new();
        internal bool kept;
        public string tag;
        public bool activeSelf = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        internal bool Live => activeSelf && all.Contains(this) && (transform.parent == null || transform.parent.gameObject.Live);

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// A tag that is not defined gives null in this stub, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return all.FirstOrDefault(g => g.tag == tag && g.Live);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToList())
                Engine.Call(c, methodName, value);
        }

        internal GameObject Copy()
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            foreach (var c in components.Where(c => !(c is Transform)))
                copy.components.Add(c.CopyTo(copy));
            // SetParent keeps the world position, so each child keeps its local position.
            foreach (Transform child in transform)
                child.gameObject.Copy().transform.SetParent(copy.transform);
            return copy;
        }

        internal void Remove()
        {
            all.Remove(this);
            transform.SetParent(null);
            foreach (Transform child in transform)
                child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal Component CopyTo(GameObject target)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = target;
            return c;
        }
    }

    public class Collider : Component { }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent;
        List<Transform> children = new();
        public Vector3 localPosition;

        /// <summary>
        /// Only offsets are summed; the parents' rotation and scale, which Unity applies, are
        /// ignored.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform p)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return $"({x}, {y}, {z})"; }
    }

    public static class Random
    {
        static System.Random random = new();
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public List<AudioClip> playing = new();
        public void PlayOneShot(AudioClip clip) { playing.Add(clip); }
        public void Stop() { playing.Clear(); }
    }

    /// <summary>The frame loop that the engine would run.</summary>
    public static class Engine
    {
        internal static float time;
        internal static List<(MonoBehaviour target, string method, float due)> invokes = new();
        static HashSet<MonoBehaviour> started = new();

        // By name, private ones too, as the engine calls Start, Update and messages.
        internal static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }

        public static void Step(float seconds)
        {
            var behaviours = GameObject.all.Where(g => g.Live).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
                if (b.gameObject.Live && started.Add(b))
                    Call(b, "Start");
            foreach (var b in behaviours)
                if (b.gameObject.Live)
                    Call(b, "Update");
            time += seconds;
            foreach (var i in invokes.Where(i => i.due <= time).ToList())
            {
                invokes.Remove(i);
                if (GameObject.all.Contains(i.target.gameObject))
                    Call(i.target, i.method);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() { return active; }

        /// <summary>
        /// Loads at once here, whereas Unity loads the scene in the next frame.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (var g in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList())
                Object.Destroy(g);
            active.buildIndex = buildIndex;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
