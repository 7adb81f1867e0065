// Stand-in for the Unity engine, which these machines lack: only the members that the scripts in
// src/ and the start call, doing the work the scripts rely on. It is the speaker too: each sound
// played is written out as a line that names its clip, and so is one cut off before its end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// A live copy of the object with its children and their components; field values are copied,
        /// references into the original's hierarchy pointing at the copy's own parts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            copy.transform.position = position;
            foreach (var pair in copies.Where(pair => pair.Key is Component && !(pair.Key is Transform)))
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object part && copies.TryGetValue(part, out Object own) ? own : value);
                    }
            PlayerLoop.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
                copies[component] = copy.AddComponent(component.GetType());
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copies).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>Removes the object and its children at the end of the frame t seconds on; null is ignored.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj is GameObject gameObject) PlayerLoop.doomed[gameObject] = PlayerLoop.time + t;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            PlayerLoop.kept.Add((GameObject)target);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return PlayerLoop.live.SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public T GetComponentInParent<T>() where T : Component =>
            GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.live.FirstOrDefault(g => g.tag == tag);

        /// <summary>Calls the method, public or not, on the object's MonoBehaviours.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= PlayerLoop.Call(behaviour, methodName);
            if (!received) Console.WriteLine($"SendMessage {methodName} has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform = value; value.children.Add(this); }
        }
    }

    public class MonoBehaviour : Component { }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length; //In seconds
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        internal AudioClip sounding; //The clip last played, heard until the time `until`
        internal float until;
        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            Console.WriteLine("sound: " + clip.name);
            sounding = clip;
            until = PlayerLoop.time + clip.length;
        }
    }

    public struct Color
    {
        readonly string name;
        Color(string name) { this.name = name; }
        public static Color white => new Color("white");
        public static Color yellow => new Color("yellow");
        public static Color gray => new Color("gray");
        public static Color red => new Color("red");
        public static Color blue => new Color("blue");
        public override string ToString() => name;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Input
    {
        internal static readonly HashSet<string> down = new HashSet<string>();
        public static bool GetKeyDown(string name) => down.Contains(name);
        /// <summary>Stand-in only: the host presses a key, down until the end of the next frame.</summary>
        public static void Press(string name) => down.Add(name);
    }

    /// <summary>Stand-in only: the frames that the host steps, and the live objects they run.</summary>
    public static class PlayerLoop
    {
        internal static float time; //In seconds; each frame takes a sixtieth
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>(); //With the time each goes
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));

        /// <summary>Makes the objects and their children live, then wakes their MonoBehaviours.</summary>
        internal static void Wake(params GameObject[] roots)
        {
            List<GameObject> objects = roots.SelectMany(Tree).ToList();
            live.AddRange(objects);
            foreach (MonoBehaviour behaviour in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                Call(behaviour, "Awake");
        }

        /// <summary>One frame: Start where not yet run, Update, then the destroys due and a scene load.</summary>
        public static void Step()
        {
            time += 1f / 60;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
                if (started.Add(behaviour)) Call(behaviour, "Start");
            foreach (MonoBehaviour behaviour in behaviours)
                Call(behaviour, "Update");
            Input.down.Clear();
            List<GameObject> due = doomed.Keys.Where(g => doomed[g] <= time).ToList();
            Remove(due.SelectMany(Tree));
            due.ForEach(g => doomed.Remove(g));
            SceneManager.EndOfFrame();
        }

        /// <summary>Takes the objects out of the live and the kept ones; a sound still playing on them is cut off.</summary>
        internal static void Remove(IEnumerable<GameObject> objects)
        {
            foreach (GameObject gone in objects.Where(live.Remove).ToList())
            {
                kept.Remove(gone);
                foreach (AudioSource source in gone.components.OfType<AudioSource>().Where(s => s.until > time))
                    Console.WriteLine("sound cut: " + source.sounding.name);
            }
        }

        internal static bool Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, null);
            return method != null;
        }
    }
}
