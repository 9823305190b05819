// Stand-in for Unity's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour). Unity can't be had here; Engine (below) plays the player loop that Unity runs,
// finding each message by name as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// A destroyed object compares equal to null and converts to false, yet its members can
        /// still be read and written in this stub, unlike Unity, which throws
        /// MissingReferenceException when a destroyed object is used.
        /// </summary>
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the short type name, as "Door (GameObject)", where Unity's Object.ToString gives
        /// the namespace-qualified name, as "Door (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            // Asked for Object, or any other type that GameObject derives from, this returns only
            // the active GameObjects and none of their components, unlike Unity, which also
            // returns the active components of that type.
            IEnumerable<Object> found = type.IsAssignableFrom(typeof(GameObject))
                ? Engine.Scene.Where(g => g.activeInHierarchy).Cast<Object>()
                : Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType);
            var list = found.ToList();
            var result = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) result.SetValue(list[i], i);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        Transform t;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            t = (Transform)Attach(typeof(Transform));
            Engine.Scene.Add(this);
            foreach (var type in types) AddComponent(type);
        }

        /// <summary>
        /// A plain field here, so any string can be set and compared, unlike Unity, which throws
        /// when the tag is set to a name that is not defined in the tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get { return t; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public GameObject gameObject { get { return this; } }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Engine.InitSerializedFields(c);
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = Attach(type);
            if (c is MonoBehaviour && activeInHierarchy) Engine.Wake((MonoBehaviour)c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Engine.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return activeSelfFlag && !destroyed && !isAsset && (t.parent == null || t.parent.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value) { Engine.SetActive(this, value); }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Engine.Send(this, methodName, value, options);
        }

        public static GameObject Find(string name)
        {
            // Only an exact name match is found here, unlike Unity, where a name containing '/' is
            // followed as a path down the hierarchy.
            return Engine.Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag just gives an empty array in this stub, unlike Unity, which throws
            // UnityException for a tag that is not defined.
            return Engine.Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }
        public bool active { get { return go.active; } set { go.active = value; } }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                var mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && go.activeInHierarchy && !destroyed)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitingOn;
        internal int frame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Action> windows = new List<Action>(); // the windows its last OnGUI drew

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { Engine.Invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Time.time + time }); }
        public void CancelInvoke(string methodName) { Engine.Invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                // Only world position and rotation are kept across the reparent, and localScale is
                // left as it was, unlike Unity, which also adjusts localScale so that the world
                // scale stays the same.
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentT != null) parentT.children.Remove(this);
                parentT = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (var part in name.Split('/'))
            {
                cur = cur.children.FirstOrDefault(c => c.name == part);
                if (cur == null) return null;
            }
            return cur;
        }
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentT) if (t == parent) return true;
            return false;
        }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPos + localRot * Vector3.Scale(scale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentT == null ? p : parentT.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (local - localPos);
            return new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
    }

    // The player loop Unity runs, and what it does to objects: waking, activation, messages,
    // coroutines, Invoke, Instantiate, Destroy and level loading.
    internal static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float at; }

        internal static List<GameObject> Scene = new List<GameObject>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        internal static List<Pending> Invokes = new List<Pending>();
        internal static List<MonoBehaviour> ToWake = new List<MonoBehaviour>();
        internal static List<Object> ToDestroy = new List<Object>();
        internal static bool InFrame;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            Scene = new List<GameObject>();
            Coroutines = new List<Coroutine>();
            Invokes = new List<Pending>();
            ToWake = new List<MonoBehaviour>();
            ToDestroy = new List<Object>();
            InFrame = false;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(m => m.enabled && m.awoken && !m.destroyed).ToList();
        }

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (messages.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return messages[(type, name)] = m;
        }

        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Find(b.GetType(), name);
            if (m == null) return false;
            object result;
            try
            {
                result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
            return true;
        }

        internal static void Send(GameObject g, string name, object arg, SendMessageOptions options)
        {
            bool received = false;
            if (g.activeInHierarchy)
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                    if (!b.destroyed) received |= Call(b, name, arg);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Awake and OnEnable: at once inside a frame, as Unity does for objects made at run time;
        // objects the host builds between frames wake together when the scene starts, as a loaded scene's do.
        internal static void Wake(MonoBehaviour b)
        {
            if (!InFrame) { ToWake.Add(b); return; }
            if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void WakePending()
        {
            bool was = InFrame;
            InFrame = true;
            foreach (HingeJoint h in Object.FindObjectsOfType(typeof(HingeJoint))) h.Anchor();
            while (ToWake.Count > 0)
            {
                var b = ToWake[0];
                ToWake.RemoveAt(0);
                Wake(b);
            }
            InFrame = was;
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.activeSelfFlag == value) return;
            var before = Tree(g).SelectMany(x => x.components.OfType<MonoBehaviour>()).Where(b => b.gameObject.activeInHierarchy).ToList();
            g.activeSelfFlag = value;
            if (g.isAsset) return;
            foreach (var x in Tree(g))
                foreach (var b in x.components.OfType<MonoBehaviour>().ToList())
                {
                    if (value && x.activeInHierarchy && !before.Contains(b))
                    {
                        if (!b.awoken) Wake(b);
                        else if (b.enabled) Call(b, "OnEnable");
                    }
                    else if (!value && before.Contains(b))
                    {
                        if (b.awoken && b.enabled) Call(b, "OnDisable");
                        Coroutines.RemoveAll(c => c.owner == b);
                    }
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            Step(c);
            if (!c.done) Coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) { c.done = true; return; }
            c.frame = Time.frameCount;
            var w = c.routine.Current as WaitForSeconds;
            c.waitingOn = w != null ? (object)(Time.time + w.seconds) : c.routine.Current;
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitingOn is float) return Time.time >= (float)c.waitingOn - 1e-4f;
            var inner = c.waitingOn as Coroutine;
            return inner == null ? Time.frameCount > c.frame : inner.done;
        }

        // One frame of Unity's player loop.
        internal static void Frame()
        {
            if (Application.levelToLoad != null) LoadLevel();
            WakePending();
            InFrame = true;
            Time.Advance();
            foreach (var b in Live().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in Live()) Call(b, "FixedUpdate");
            foreach (var b in Live()) Call(b, "Update");
            foreach (var c in Coroutines.ToList())
                if (!c.done && !c.owner.destroyed && Ready(c)) Step(c);
            Coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (var i in Invokes.Where(i => Time.time >= i.at - 1e-4f).ToList())
            {
                Invokes.Remove(i);
                if (!i.owner.destroyed) Call(i.owner, i.method);
            }
            foreach (var b in Live()) Call(b, "LateUpdate");
            GUI.BeginPass();
            foreach (var b in Live()) GUI.Draw(b);
            GUI.EndPass();
            Input.EndFrame();
            foreach (var o in ToDestroy.ToList()) DestroyNow(o);
            ToDestroy.Clear();
            InFrame = false;
            if (Application.levelToLoad != null) LoadLevel();
        }

        internal static void LoadLevel()
        {
            object level = Application.levelToLoad;
            Application.levelToLoad = null;
            var entry = level is int ? Host.Levels[(int)level] : Host.Levels.First(l => l.Key == (string)level);
            foreach (var g in Scene.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            Coroutines.Clear();
            Invokes.Clear();
            Application.loadedLevel = Host.Levels.IndexOf(entry);
            Application.loadedLevelName = entry.Key;
            InFrame = false;
            entry.Value();
            WakePending();
        }

        internal static void Destroy(Object o)
        {
            if (ReferenceEquals(o, null)) return;
            if (InFrame) ToDestroy.Add(o);
            else DestroyNow(o);
        }

        // A destroyed object's scripts all get OnDisable, then OnDestroy, before any of its parts go.
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var g = o as GameObject;
            var objects = g != null ? Tree(g).ToList() : new List<GameObject>();
            var parts = g != null ? objects.SelectMany(x => x.components).ToList() : new List<Component> { (Component)o };
            var scripts = parts.OfType<MonoBehaviour>().Where(b => b.awoken).ToList();
            foreach (var b in scripts.Where(b => b.enabled && b.gameObject.activeInHierarchy)) Call(b, "OnDisable");
            foreach (var b in scripts) Call(b, "OnDestroy");
            foreach (var c in parts)
            {
                c.destroyed = true;
                // A Transform destroyed on its own stays in the component list but is still marked
                // destroyed, so it then compares equal to null; Unity refuses to destroy a
                // Transform, logs an error and leaves it untouched.
                if (g == null && !(c is Transform)) c.go.components.Remove(c);
                Coroutines.RemoveAll(x => x.owner == c);
                Invokes.RemoveAll(i => i.owner == c);
            }
            foreach (var x in objects)
            {
                x.destroyed = true;
                Scene.Remove(x);
            }
            if (g != null && g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }

        // Unity's serializer gives each serialized string, array, list and style field of a script a value.
        internal static void InitSerializedFields(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            foreach (var f in Serialized(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, string.Empty);
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { name = f.Name });
            }
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && Copied(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Engine).Assembly))
                        yield return f;
        }

        static bool Copied(Type t)
        {
            return !typeof(Delegate).IsAssignableFrom(t) && (!t.IsGenericType || t.GetGenericTypeDefinition() == typeof(List<>) || t.IsValueType);
        }

        // Instantiate: copies the tree, each component's serialized fields, and points references
        // inside the tree at the copy.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var comp = original as Component;
            var source = comp != null ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                var from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                foreach (var f in Serialized(from.GetType()))
                    f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var h in copy.GetComponentsInChildren<HingeJoint>(true)) h.Anchor(true);
            foreach (var b in Tree(copy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (b.gameObject.activeInHierarchy) Wake(b);
            return comp != null ? map[comp] : copy;
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name) { tag = g.tag };
            c.activeSelfFlag = g.activeSelfFlag;
            map[g] = c;
            map[g.transform] = c.transform;
            if (parent != null) { c.transform.parent = parent; }
            c.transform.localPosition = g.transform.localPosition;
            c.transform.localRotation = g.transform.localRotation;
            c.transform.localScale = g.transform.localScale;
            foreach (var comp in g.components.Where(x => !(x is Transform)))
            {
                var n = c.Attach(comp.GetType());
                var b = comp as Behaviour;
                if (b != null) ((Behaviour)n).enabledFlag = b.enabledFlag;
                map[comp] = n;
            }
            foreach (var child in g.transform.children) CopyTree(child.gameObject, c.transform, map);
            return c;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            var o = value as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            var a = value as Array;
            if (a != null)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
                return n;
            }
            var l = value as IList;
            if (l != null && value.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(value.GetType());
                foreach (var x in l) n.Add(Remap(x, map));
                return n;
            }
            return value;
        }
    }
}
