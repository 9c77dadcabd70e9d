// Stand-in for the Unity engine: objects, components, tags and the frame loop, done plainly.
using System;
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
            GameObject source = original as GameObject, clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            clone.SetActive(source.activeSelf);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.rotation = source.transform.rotation;
            // Only the root's components are copied, each memberwise. Unlike Unity, children are
            // not cloned and Awake is not called.
            foreach (Component component in source.components.Skip(1))
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (AudioSource sound in clone.components.OfType<AudioSource>())
            {
                // Every AudioSource of the clone plays, with none of the clip or playOnAwake
                // checks Unity makes.
                sound.Play(); // play on awake
            }
            return clone as T;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only GameObjects can be destroyed here, whereas Unity also takes components. The
            // object is only dropped from the list, and its children stay listed.
            GameObject target = (GameObject)obj;
            float at = Time.time + t;
            if (!Engine.destroys.TryGetValue(target, out float earlier) || at < earlier)
            {
                Engine.destroys[target] = at;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        // A prefab (inScene false) is not a live object of the scene: only its clones run.
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                // Keeps localPosition, so the world position changes, whereas Unity's parent
                // setter keeps the world position.
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Ignores the parent's rotation and scale, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => localPosition += translation;
    }

    // The host's side of the engine: the loaded scene's objects and the frame loop.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static Action<int> buildScene;
        public static int sceneIndex;
        internal static int sceneToLoad = -1;
        internal static readonly Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();

        public static void LoadScene(int index)
        {
            objects.Clear();
            destroys.Clear();
            Physics2D.contacts.Clear();
            sceneIndex = index;
            buildScene(index);
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                // Only Start and Update are called; Awake, OnEnable and FixedUpdate never are.
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy))
            {
                Call(behaviour, "Update");
            }
            Physics2D.Step();
            Time.time += Time.deltaTime;
            Input.EndFrame();
            foreach (GameObject gone in destroys.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
            {
                objects.Remove(gone);
                destroys.Remove(gone);
            }
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                LoadScene(index);
            }
        }

        // Calls a script's message method by name, private or public, as Unity does.
        internal static void Send(GameObject target, string method, object argument)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, method, argument);
            }
        }

        private static void Call(MonoBehaviour behaviour, string method, params object[] arguments)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null && info.GetParameters().Length == arguments.Length)
            {
                info.Invoke(behaviour, arguments);
            }
        }
    }
}
