// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour).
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
        static int nextId;
        readonly int instanceId = ++nextId;

        public Object()
        {
            if (!(this is GameObject) && !(this is Component)) EngineHost.assets.Add(this);
        }

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => instanceId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static Object Instantiate(Object original) => Instantiate(original, null);
        public static Object Instantiate(Object original, Transform parent)
        {
            if (original is GameObject go) return Cloner.Clone(go, parent, out _);
            // Anything that is neither a GameObject nor a Component, such as a ScriptableObject,
            // fails this cast with InvalidCastException in this stub. Unity's Instantiate copies
            // such objects.
            Component c = (Component)original;
            Cloner.Clone(c.gameObject, parent, out Dictionary<Object, Object> map);
            return map[c];
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        /// <summary>Destroys at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            EngineHost.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.DestroyComponent();
            else { obj.destroyed = true; EngineHost.assets.Remove(obj); }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>
        /// Only components are searched, so FindObjectsOfType&lt;GameObject&gt;() gives an empty
        /// array in this stub. Unity returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineHost.gameObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool active = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            transform = t;
            EngineHost.gameObjects.Add(this);
            foreach (Type c in components) if (c != typeof(RectTransform)) AddComponent(c);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            Lifecycle.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                transform = transform.ReplaceWithRect();
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Lifecycle.Wake(c);
            return c;
        }

        internal void SetActiveQuiet(bool value) { active = value; }
        internal void ReplaceComponent(Component old, Component now) => components[components.IndexOf(old)] = now;

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components).OfType<T>().ToArray();

        /// <summary>Calls the named method on every MonoBehaviour of this object, as the native side's callbacks do.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = Lifecycle.FindMethod(c.GetType(), methodName, value == null ? 0 : 1);
                if (m == null) continue;
                found = true;
                Lifecycle.Invoke(c, m, value == null ? null : new[] { value });
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            if (activeInHierarchy)
            {
                active = false;
                Lifecycle.ActivationChanged(this, true);
            }
            foreach (Transform t in transform.SelfAndDescendants().Reverse().ToList())
            {
                foreach (Component c in t.gameObject.components.ToList())
                {
                    if (c is Behaviour b && b.awoken) Lifecycle.Send(c, "OnDestroy");
                    c.destroyed = true;
                }
                t.gameObject.destroyed = true;
                EngineHost.gameObjects.Remove(t.gameObject);
            }
            transform.DetachFromParent();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>
        /// Nothing here stops a Transform from being removed from its GameObject's component list.
        /// Unity refuses to destroy a Transform and logs an error instead.
        /// </summary>
        internal virtual void DestroyComponent()
        {
            if (this is Behaviour b && b.enabled && gameObject.activeInHierarchy) Lifecycle.Disable(b);
            if (this is Behaviour b2 && b2.awoken) Lifecycle.Send(this, "OnDestroy");
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!gameObject.activeInHierarchy) return;
                if (value) Lifecycle.Enable(this); else Lifecycle.Disable(this);
            }
        }
        internal void SetEnabledQuiet(bool value) { isEnabled = value; }
        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, null, routine);
            EngineHost.coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Lifecycle.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            Coroutine co = StartCoroutine((IEnumerator)m.Invoke(this, null));
            if (co != null) co.methodName = methodName;
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in EngineHost.coroutines) if (co.owner == this && co.methodName == methodName) co.done = true;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in EngineHost.coroutines) if (co.owner == this) co.done = true;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    /// <summary>Unity's messages (Awake, OnEnable, Start, ...) sent by reflection on the real type.</summary>
    internal static class Lifecycle
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            if (m != null) Invoke(c, m, null);
        }

        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                // In this stub, any message whose method returns IEnumerator becomes a coroutine,
                // Awake included. Unity reports an error for an Awake written as a coroutine.
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Enable(Behaviour b)
        {
            if (!b.awoken) { Wake(b); return; }
            Send(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            Send(b, "OnDisable");
            foreach (Coroutine co in EngineHost.coroutines) if (co.owner == b) co.done = true;
        }

        /// <summary>Sends OnEnable/Awake or OnDisable to the part of the tree whose activeInHierarchy changed.</summary>
        internal static void ActivationChanged(GameObject root, bool wasActive)
        {
            bool now = root.activeInHierarchy;
            if (now == wasActive) return;
            foreach (Transform t in root.transform.SelfAndDescendants().ToList())
            {
                GameObject go = t.gameObject;
                if (go != root && !go.activeSelf) continue;
                if (now && !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                {
                    if (!(c is Behaviour b) || c.destroyed) continue;
                    if (now) { if (!b.awoken || b.enabled) Wake(b); }
                    else if (b.enabled) Disable(b);
                }
            }
        }
    }

    /// <summary>Instantiate: copies a hierarchy with its components' serialized fields, remapping references inside it.</summary>
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject original, Transform parent, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            root.name = original.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (root.activeInHierarchy)
                foreach (Transform t in root.transform.SelfAndDescendants().ToList())
                    if (t.gameObject.activeInHierarchy)
                        foreach (Component c in t.gameObject.components.ToList()) Lifecycle.Wake(c);
            return root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.SetActiveQuiet(src.activeSelf);
            go.layer = src.layer;
            go.tag = src.tag;
            src.transform.CopyTo(go.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuiet(b.enabled);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.Children())
                CopyTree(child.gameObject, map).transform.SetParentQuiet(go.transform);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Readonly fields pass this test and get copied into the clone. Unity's
                    // serializer skips readonly fields, so there a clone keeps the value its own
                    // initializer or constructor sets.
                    bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);
                    if (serialized && Serializable(f.FieldType)) f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        /// <summary>
        /// Every struct passes this test. Unity serializes only its built-in structs and structs
        /// marked [Serializable], so in a Unity clone other struct fields are not copied from the
        /// original.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            || (t.IsValueType && !typeof(Delegate).IsAssignableFrom(t)) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // An instance of a [Serializable] class is returned as is, so the clone and the
            // original share it, and so do such items inside a remapped list. Unity's Instantiate
            // gives the clone its own copy.
            return value;
        }
    }
}
