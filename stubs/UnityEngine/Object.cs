// Stand-in for Unity's UnityEngine (not the engine): Object, GameObject, Component, Behaviour, MonoBehaviour.
// Only what src calls: it keeps the hierarchy and the component lifecycle working without a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName = string.Empty;
        [NonSerialized] internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !Alive(this)); }
        public override int GetHashCode() { return id; }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return !la && !lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        /// <summary>Copy of an asset that is not a GameObject or Component (materials, textures, meshes).</summary>
        internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        /// <summary>Destroyed at the end of the frame (or after t seconds), as in Unity.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, Time.time + t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go == null) return;
            go = go.transform.root.gameObject;
            SceneManager.MoveToScene(go, SceneManager.DontDestroyScene);
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeFlag = true;
        /// <summary>The loaded scene holding this object; null while it is an asset (a prefab, a bundle's content).</summary>
        [NonSerialized] internal SceneData sceneData;
        public int layer;
        string tagName = "Untagged";

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type tt = components.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? typeof(RectTransform) : typeof(Transform);
            var tr = (Transform)Activator.CreateInstance(tt);
            tr.go = this;
            this.components.Add(tr);
            SceneData target = PlayerLoop.BuildingAssets ? null : SceneManager.TargetSceneForNewObjects();
            if (target != null) target.AddRoot(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag only compares the strings. Unity
        /// instead throws when the tag is not defined in the tag manager, and its CompareTag logs
        /// an error for an undefined tag.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }
        public bool CompareTag(string t) { return tagName == t; }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                Transform t = transform;
                for (; t.parentTr != null; t = t.parentTr)
                    if (!t.go.activeFlag) return false;
                return t.go.activeFlag && t.go.sceneData != null;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            transform.ChangeActivity(() => activeFlag = value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWithRect();
                return transform;
            }
            if (typeof(Canvas).IsAssignableFrom(type) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(type))
                if (!(transform is RectTransform)) transform.ReplaceWithRect();
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy) PlayerLoop.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            Collect(this, type, includeInactive, result);
            return result.ToArray();
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !go.activeFlag) return;
            result.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
            foreach (Transform child in go.transform.children.ToList()) Collect(child.go, type, includeInactive, result);
        }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var result = new List<T>();
            for (Transform t = transform; t != null; t = t.parentTr)
                if (includeInactive || t.go.activeInHierarchy || t.go.sceneData == null)
                    result.AddRange(t.go.components.Where(c => c is T && !c.destroyed).Cast<T>());
            return result.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        /// <summary>
        /// This stub has only a getter. In Unity, Component.tag can also be set, and setting it
        /// changes the GameObject's tag.
        /// </summary>
        public string tag { get { return go.tag; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        // Lifecycle hooks of the engine's own components.
        internal virtual void OnAwakeInternal() { }
        internal virtual void OnEnableInternal() { }
        internal virtual void OnDisableInternal() { }
        internal virtual void OnDestroyInternal() { }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (awoken && go.activeInHierarchy) PlayerLoop.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Run();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        /// <summary>
        /// A method name that is not found returns null silently here, while Unity logs that the
        /// coroutine couldn't be started.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName);
            return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }
        /// <summary>
        /// Only coroutines whose MethodName was set are matched, which here means those begun by
        /// CallMessage from a message method returning IEnumerator. StartCoroutine(string) leaves
        /// MethodName null, whereas Unity's StopCoroutine(string) stops the coroutines started
        /// under that name.
        /// </summary>
        public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToList()) if (c.MethodName == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToList()) c.Stop(); }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time); }

        internal void CallMessage(string methodName)
        {
            var m = Messages.Find(GetType(), methodName);
            if (m == null) return;
            object result;
            try { result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[1]); }
            catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (result is IEnumerator routine && go.activeInHierarchy) StartCoroutine(routine).MethodName = methodName;
        }
    }

    /// <summary>Finds Unity's message methods (Awake, Start, Update...) by name, as the engine does.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), System.Reflection.MethodInfo> cache = new Dictionary<(Type, string), System.Reflection.MethodInfo>();
        public static System.Reflection.MethodInfo Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out var found)) return found;
                System.Reflection.MethodInfo m = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    m = t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                cache[(type, name)] = m;
                return m;
            }
        }
    }
}
