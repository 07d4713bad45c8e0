// Stand-in for the Unity engine (UnityEngine): a plain object hierarchy with Unity's message order,
// coroutines on a simulated clock, deferred Destroy, Instantiate and scene loading. No rendering,
// physics or rotation and scale maths. The host drives it through Host (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored in this stub, while Unity gives the clone that
            // rotation.
            return (T)Engine.Clone(original, position, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, null, parent);
        }

        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.LiveComponents().FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        internal bool asset;
        [SerializeField] bool active = true;
        /// <summary>
        /// A plain field, so any string is accepted here, while Unity throws when a tag that is not
        /// defined in the project is set.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name = "New Game Object") : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (!asset) Engine.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active) return false;
                Transform parent = transform.parent;
                return parent == null ? !asset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                if (Engine.loading == 0 && activeInHierarchy) Engine.Wake(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in Engine.roots)
            {
                if (root.name != parts[0] || !root.activeInHierarchy) continue;
                if (parts.Length == 1) return root;
                Transform found = root.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// A plain field with a fixed default that no rotation changes, and setting it rotates
        /// nothing; Unity derives up from the rotation and rotates the object when it is set.
        /// </summary>
        public Vector3 up = new Vector3(0, 1, 0);

        public Vector3 position
        {
            // World position is the sum of the ancestors' local positions, ignoring their rotation
            // and scale, which Unity applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object is left where it is here, while Unity also reorders root objects
            // within the scene.
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Min(index, list.Count), this);
        }

        public Transform GetChild(int index)
        {
            // Unity throws a UnityException with this message, while this stub throws
            // ArgumentOutOfRangeException, so a catch written for one misses the other.
            if (index < 0 || index >= children.Count) throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            return children[index];
        }

        /// <summary>A child by name, or a path of names split by "/", inactive children included.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour b && b.awake && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Wake(b); else Engine.Sleep(b, false);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, live, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
                if (co.owner == this) co.done = true;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done, atEndOfFrame;
        internal int frame;
        internal float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (done) return;
            if (!routine.MoveNext()) { done = true; return; }
            object current = routine.Current;
            atEndOfFrame = current is WaitForEndOfFrame;
            frame = Engine.frameCount;
            // Only WaitForSeconds and WaitForEndOfFrame are told apart: any other yielded value, a
            // Coroutine included, resumes on the next frame, while Unity waits for a yielded
            // Coroutine to finish.
            until = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal bool Due(bool endOfFrame)
        {
            if (done || atEndOfFrame != endOfFrame) return false;
            return endOfFrame ? frame <= Engine.frameCount : frame < Engine.frameCount && Time.time >= until;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>The engine's state: live objects, the message order, the frame loop and scene loads.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static int loading, frameCount;
        internal static float time;
        internal static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return null;
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            return roots.ToList().SelectMany(r => Tree(r.transform)).SelectMany(t => t.gameObject.components);
        }

        internal static IEnumerable<Transform> Tree(Transform t)
        {
            yield return t;
            foreach (Transform child in t.children.ToList())
                foreach (Transform d in Tree(child)) yield return d;
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.destroyed) return;
            if (!b.awake)
            {
                b.awake = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour b, bool stopCoroutines)
        {
            if (stopCoroutines) b.StopAllCoroutines();
            if (!b.live) return;
            b.live = false;
            Send(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (loading > 0) return;
            foreach (Transform t in Tree(go.transform))
            {
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (t.gameObject.activeInHierarchy) Wake(b); else Sleep(b, true);
                }
            }
        }

        internal static void Frame(float deltaTime)
        {
            frameCount++;
            time += deltaTime;
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.live && !b.started && !b.destroyed)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
            // FixedUpdate runs exactly once per frame, before Update, and LateUpdate is never
            // sent; Unity runs FixedUpdate zero or more times a frame by its fixed time step and
            // calls LateUpdate after Update.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (b.live && b.started && !b.destroyed) Send(b, message);
            foreach (Coroutine co in coroutines.ToList()) if (co.Due(false)) co.Step();
            foreach (Coroutine co in coroutines.ToList()) if (co.Due(true)) co.Step();
            coroutines.RemoveAll(co => co.done);
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<Transform> tree = Tree(go.transform).ToList();
                foreach (Transform t in tree)
                    foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>()) Sleep(b, true);
                foreach (Transform t in tree)
                    foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>())
                        if (b.awake) Send(b, "OnDestroy");
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                foreach (Transform t in tree)
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) Forget(c);
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Sleep(b, true);
                    if (b.awake) Send(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                behaviours.Remove(b);
                b.StopAllCoroutines();
            }
        }

        internal static void LoadNow(string scene)
        {
            if (!scenes.TryGetValue(scene, out Action build)) throw new ArgumentException("Scene '" + scene + "' is not registered");
            foreach (GameObject root in roots.Where(r => !r.persistent).ToList()) DestroyNow(root);
            List<GameObject> before = roots.ToList();
            loading++;
            try
            {
                build();
            }
            finally
            {
                loading--;
            }
            foreach (GameObject root in roots.Except(before).ToList()) ActivationChanged(root);
        }

        internal static Object Clone(Object original, Vector3? position, Transform parent)
        {
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, so.GetType(), typeof(ScriptableObject), o => o);
                copy.name = so.name + "(Clone)";
                Send(copy, "OnEnable");
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            loading++;
            GameObject clone;
            try
            {
                clone = CloneTree(source.transform, null, map).gameObject;
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, pair.Value, c.GetType(), typeof(Component), o => o != null && map.TryGetValue(o, out Object m) ? m : o);
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                if (position.HasValue) clone.transform.position = position.Value;
            }
            finally
            {
                loading--;
            }
            ActivationChanged(clone);
            return map[original];
        }

        static Transform CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.gameObject.tag };
            if (!source.gameObject.activeSelf) go.SetActive(false);
            go.transform.localPosition = source.localPosition;
            go.transform.localScale = source.localScale;
            if (parent != null) go.transform.SetParent(parent, false);
            map[source.gameObject] = go;
            map[source] = go.transform;
            foreach (Component c in source.gameObject.components)
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in source.children) CloneTree(child, go.transform, map);
            return go.transform;
        }

        /// <summary>Copies serialized fields (public or [SerializeField]) as Unity's Instantiate does; events stay fresh.</summary>
        static void CopyFields(object from, object to, Type type, Type stop, Func<Object, Object> remap)
        {
            for (Type t = type; t != null && t != stop; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    // UnityEvent fields stay as the new component built them, so persistent
                    // listeners are not copied, while Unity's Instantiate copies them with the
                    // other serialized fields.
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), remap));
                }
            }
        }

        static object CopyValue(object value, Func<Object, Object> remap)
        {
            if (value is Object o) return remap(o);
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), remap), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, remap));
                return copy;
            }
            // Everything else, plain serializable class instances included, is assigned by
            // reference, so original and clone share it, while Unity gives the clone its own copy.
            return value;
        }

        internal static void Send(ScriptableObject so, string message)
        {
            MethodInfo m = so.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(so, null);
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.live && !b.destroyed) Send(b, message, args);
        }
    }
}
