// Stand-in for the Unity engine (a host that is not here): only the types and members that the
// plug-in and the other stand-ins call, working as the engine does where a job depends on it.
// Engine.Frame is the one frame step that the host calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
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

    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the prefab with its children and components into the active scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Copy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// Takes the object and its children out of the scene; their components stop running.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent = null;
            obj.Unload();
        }

        public static T[] FindObjectsOfType<T>() where T : Component => Component.live.OfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            if (inScene) scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// As in the engine, the new component's Awake runs at once when its object is in the scene.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (!scene.Contains(this)) return;
            Component.live.Add(component);
            component.Send("Awake");
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name);
            copy.activeSelf = activeSelf;
            copy.transform.localPosition = transform.localPosition;
            foreach (Component component in components.Where(c => !(c is Transform)))
                copy.Attach(component.Clone());
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.Copy();
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        internal void Unload()
        {
            scene.Remove(this);
            Component.live.RemoveAll(c => c.gameObject == this);
            foreach (Transform child in transform.children) child.gameObject.Unload();
        }

        /// <summary>
        /// Finds an active object of the scene by its name.
        /// </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
    }

    public class Component : Object
    {
        /// <summary>
        /// The components of the scene's objects, in the order they were made.
        /// </summary>
        internal static List<Component> live = new List<Component>();
        internal bool started;
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();

        /// <summary>
        /// Calls the engine message of this name that the component's class, or the nearest base
        /// class, declares, whatever its access.
        /// </summary>
        internal void Send(string message)
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                method.Invoke(this, null);
                return;
            }
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// Setting the parent keeps the world position, as the engine does.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public int sortingOrder;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>
    /// Plays one clip, whose time advances by one step each frame while its object is active.
    /// </summary>
    public class Animator : Behaviour
    {
        const float FramesPerLoop = 20f;
        AnimatorStateInfo state;

        void Update() => state.normalizedTime += 1f / FramesPerLoop;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => state;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Reads a bundle in plain text, one asset a line: "sprite: NAME", "audio: NAME",
    /// "prefab: NAME: COMPONENTS", and "child: NAME: COMPONENTS" for a child of the prefab above it.
    /// COMPONENTS names component classes, and "inactive" makes the object start inactive.
    /// </summary>
    public class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path) };
            GameObject prefab = null;
            foreach (string line in File.ReadAllLines(path).Where(l => l.Contains(":") && !l.StartsWith("#")))
            {
                string[] parts = line.Split(':').Select(p => p.Trim()).ToArray();
                switch (parts[0])
                {
                    case "sprite":
                        bundle.assets.Add(new Sprite { name = parts[1] });
                        break;
                    case "audio":
                        bundle.assets.Add(new AudioClip { name = parts[1] });
                        break;
                    case "prefab":
                        prefab = Build(parts);
                        bundle.assets.Add(prefab);
                        break;
                    case "child":
                        Build(parts).transform.parent = prefab.transform;
                        break;
                }
            }
            return bundle;
        }

        static GameObject Build(string[] parts)
        {
            GameObject obj = new GameObject(parts[1], false);
            foreach (string word in parts.Skip(2).SelectMany(p => p.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
            {
                if (word == "inactive")
                    obj.SetActive(false);
                else
                    obj.AddComponent(typeof(AssetBundle).Assembly.GetType(word) ?? typeof(AssetBundle).Assembly.GetType("UnityEngine." + word, true));
            }
            return obj;
        }

        public string[] GetAllAssetNames() => assets.Select(a => a.name).ToArray();

        public T LoadAsset<T>(string name) where T : Object => assets.OfType<T>().FirstOrDefault(a => a.name == name);
    }

    /// <summary>
    /// The host's frame step: Start once, then Update, then LateUpdate, on each live component of
    /// the active objects, in the order they were made.
    /// </summary>
    public static class Engine
    {
        public static void Frame()
        {
            Send("Start");
            Send("Update");
            Send("LateUpdate");
        }

        static void Send(string message)
        {
            foreach (Component component in Component.live.ToList())
            {
                if (!Component.live.Contains(component) || !component.gameObject.activeInHierarchy || component is Behaviour behaviour && !behaviour.enabled) continue;
                if (message == "Start" ? component.started : !component.started) continue;
                component.started = true;
                component.Send(message);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        public GameObject[] GetRootGameObjects() => GameObject.scene.Where(o => o.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        static Scene activeScene;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>
        /// The objects of the scene before are gone, and the new scene starts empty for the host
        /// to fill.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject obj in activeScene.GetRootGameObjects()) Object.Destroy(obj);
            activeScene = new Scene { name = sceneName };
        }
    }
}
