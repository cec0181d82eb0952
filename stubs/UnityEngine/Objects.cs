// Stands in for the Unity engine: objects, components, behaviours, and the frame that the host runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Calls the named method, private or not, if this behaviour has it.
        internal void Call(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public static void Destroy(GameObject obj)
        {
            if (obj != null) Engine.destroyed.Add(obj);
        }

        public static GameObject Instantiate(GameObject original) => Engine.Copy(original, original.name + "(Clone)");

        /// <summary>
        /// The rotation is ignored in this stub, unlike Unity, which applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            return copy;
        }

        public static void DontDestroyOnLoad(GameObject obj)
        {
            obj.kept = true;
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SendMessage(string method) => Send(method);

        internal void Send(string method, params object[] args)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(method, args);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>
        /// worldPositionStays is ignored, and a child's position does not follow its parent here.
        /// In Unity, a child moves with its parent.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    /// <summary>
    /// The host's side: the loaded scene's objects in the order they were made, the scenes' contents by
    /// name, prefabs, and one frame at a time.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static string sceneToLoad;

        // A fresh state: no objects or scenes, nothing pressed, and the PlayerPrefs kept in prefsFile.
        public static void Reset(string prefsFile, int seed)
        {
            objects.Clear();
            scenes.Clear();
            destroyed.Clear();
            sceneName = sceneToLoad = null;
            Screen.height = 1920;
            Time.deltaTime = 0.02f;
            Input.touches = new Touch[0];
            Input.horizontal = Input.vertical = 0;
            Input.keyDown = KeyCode.None;
            Application.quitAsked = false;
            Random.random = new System.Random(seed);
            PlayerPrefs.Load(prefsFile);
        }

        // Takes an object and its children out of the scene, to be copied by Instantiate.
        public static void MakePrefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) MakePrefab(child.gameObject);
        }

        internal static GameObject Copy(GameObject original, string name)
        {
            GameObject copy = new GameObject(name) { tag = original.tag };
            copy.transform.position = original.transform.position;
            foreach (Component component in original.components) copy.components.Add(component.Clone(copy));
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, child.gameObject.name).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>
        /// Runs one frame; true when it ended by loading a scene, whose objects start in the next one.
        /// </summary>
        public static bool Step()
        {
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                // This stub never calls Awake or OnEnable, unlike Unity, which calls them before
                // Start.
                behaviour.Call("Start");
            }
            // Exactly one FixedUpdate and one physics step run per frame, whatever Time.deltaTime
            // is. Unity runs as many fixed steps as fit in the frame.
            foreach (MonoBehaviour behaviour in behaviours) behaviour.Call("FixedUpdate");
            Physics2D.Step();
            foreach (MonoBehaviour behaviour in behaviours) behaviour.Call("Update");

            foreach (GameObject obj in destroyed) Remove(obj);
            destroyed.Clear();
            if (sceneToLoad == null) return false;
            // Only objects marked kept survive, not their children. Unity's DontDestroyOnLoad
            // keeps the whole hierarchy.
            objects.RemoveAll(o => !o.kept);
            sceneName = sceneToLoad;
            sceneToLoad = null;
            scenes[sceneName]();
            return true;
        }

        static void Remove(GameObject obj)
        {
            objects.Remove(obj);
            obj.transform.SetParent(null);
            foreach (Transform child in obj.transform.children.ToList()) Remove(child.gameObject);
        }
    }
}
