// Stands in for the Unity engine: objects, components, the scene, the frame loop, input and levels,
// in the engine's Unity 4 shape, plainly. Engine is the host's side: the start registers its scenes
// there and runs the frames.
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

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject go = original as GameObject ?? ((Component)original).gameObject;
            GameObject clone = go.Clone();
            clone.name = go.name + "(Clone)";
            clone.transform.position = position;
            // The rotation argument is ignored, whereas Unity applies it to the clone.
            return original is GameObject ? clone : clone.components[go.components.IndexOf((Component)original)];
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is accepted here: a component passed in fails the cast, whereas
            // Unity's Destroy removes just that component.
            Engine.destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name);
        }

        public Component AddComponent(Type type) { return Attach((Component)Activator.CreateInstance(type)); }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        internal GameObject Clone()
        {
            var clone = new GameObject(name) { tag = tag };
            clone.transform.position = transform.position;
            foreach (Component c in components.Where(c => !(c is Transform))) clone.Attach(c.Copy());
            foreach (Transform child in transform.children)
                child.gameObject.Clone().transform.parent = clone.transform;
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(c => c.target == this && c.method == methodName); }

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }

        // Finds the most derived parameterless method of that name, whatever its access.
        internal void Call(string methodName)
        {
            MethodInfo m;
            if (!methods.TryGetValue((GetType(), methodName), out m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(GetType(), methodName)] = m;
            }
            try { m?.Invoke(this, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }
    }

    public class Transform : Component
    {
        Vector3 _position;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Plain fields that stay zero unless assigned, whereas in Unity forward and eulerAngles
        /// follow the rotation.
        /// </summary>
        public Vector3 forward, eulerAngles;

        // Children keep their place relative to the parent: moving it moves them.
        public Vector3 position
        {
            get { return _position; }
            set
            {
                Vector3 delta = value - _position;
                _position = value;
                foreach (Transform child in children) child.position += delta;
            }
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public Transform GetChild(int index) { return children[index]; }
    }

    public static class Engine
    {
        internal class Call { public MonoBehaviour target; public string method; public float due, rate; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<string> levelNames = new List<string>();
        public static readonly List<Action> levels = new List<Action>();
        public static bool quit;
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static int nextLevel = -1;

        public static void AddLevel(string name, Action build)
        {
            levelNames.Add(name);
            levels.Add(build);
        }

        // Makes a prefab of a built object: it leaves the scene, so it never starts or updates.
        public static T Prefab<T>(T component) where T : Component
        {
            Remove(component.gameObject);
            return component;
        }

        public static void Load(int level)
        {
            objects.Clear();
            invokes.Clear();
            Application.loadedLevel = level;
            levels[level]();
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours.Where(b => b.enabled)) b.Call("Update");

            foreach (var call in invokes.Where(c => c.due <= Time.time).OrderBy(c => c.due).ToList())
            {
                if (call.rate > 0) call.due += call.rate;
                else invokes.Remove(call);
                call.target.Call(call.method);
            }

            Physics.Step();
            RaycastHit hit;
            if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                foreach (var b in hit.transform.gameObject.components.OfType<MonoBehaviour>().ToList()) b.Call("OnMouseDown");

            if (destroyed.Count > 0)
            {
                destroyed.ForEach(Remove);
                destroyed.Clear();
                invokes.RemoveAll(c => !objects.Contains(c.target.gameObject));
            }
            Input.mouseDown = false;
            Input.scroll = 0;
            Input.keys.Clear();
            if (nextLevel >= 0) Load(nextLevel);
            nextLevel = -1;
        }

        static void Remove(GameObject go)
        {
            go.transform.parent = null;
            foreach (var o in go.GetComponentsInChildren<Transform>()) objects.Remove(o.gameObject);
        }
    }

    public static class Application
    {
        public static int loadedLevel;
        public static void LoadLevel(int index) { Engine.nextLevel = index; }
        /// <summary>
        /// An unknown name gives -1, so no level loads and nothing is reported, whereas Unity logs
        /// an error.
        /// </summary>
        public static void LoadLevel(string name) { Engine.nextLevel = Engine.levelNames.IndexOf(name); }
        public static void Quit() { Engine.quit = true; }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step of 0.02 s every frame, whereas Unity's deltaTime varies with the frame
        /// rate.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown;
        public static float scroll;
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool anyKeyDown { get { return keys.Count > 0 || mouseDown; } }
        /// <summary>
        /// Only the left button can be down; other buttons always give false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        /// <summary>
        /// Only the scroll wheel axis is known here; every other axis reads 0, unlike Unity's
        /// configured axes.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Same as GetKeyDown: true only in the frame the key was given, whereas Unity's GetKey
        /// stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class HideInInspector : Attribute { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The argument is ignored and no component is added, whereas Unity adds the required
        /// component when the script is attached.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            return target.GetType().GetMethod(name).Invoke(target, args);
        }
    }
}
