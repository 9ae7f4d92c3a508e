// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: the object tree and its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool isDestroyed;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) { objectName = value; }

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override string ToString() => (isDestroyed ? "null" : name) + " (" + GetType().FullName + ")";

        internal Object ShallowCopy() => (Object)MemberwiseClone();
        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Host.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go)) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Host.FindObjects(typeof(T), false).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Host.FindObjects(type, false).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool active = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        private string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { Host.Register(this); }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
        }

        public Transform transform => tr;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !isAsset && !isDestroyed && (tr.par == null || tr.par.go.activeInHierarchy);
        /// <summary>
        /// Any string is taken as a tag and null becomes Untagged, whereas Unity throws a
        /// UnityException for a tag not defined in its tag manager.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
        /// <summary>
        /// Any int is kept as the layer; Unity refuses a value outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string t) => tagName == t;

        public void SetActive(bool value)
        {
            // A destroyed object silently ignores the call here, while Unity throws a
            // MissingReferenceException for it.
            if (active == value || isDestroyed) return;
            Host.ChangeActivation(this, () => active = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == typeof(RectTransform)) return tr as RectTransform ?? MakeRect();
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            // DisallowMultipleComponent is not checked, so a second instance of such a type is
            // added where Unity refuses it.
            Component c = AddRaw(type);
            if (c is MonoBehaviour mb && !isAsset) Host.AddBehaviour(mb);
            return c;
        }
        /// <summary>As in Unity, a UI object's transform is replaced by a RectTransform, keeping its place in the tree.</summary>
        internal RectTransform MakeRect()
        {
            var rt = new RectTransform { go = this, lp = tr.lp, lr = tr.lr, ls = tr.ls, par = tr.par };
            rt.children.AddRange(tr.children);
            foreach (Transform c in rt.children) c.par = rt;
            if (tr.par != null) tr.par.children[tr.par.children.IndexOf(tr)] = rt;
            components[components.IndexOf(tr)] = rt;
            tr.isDestroyed = true;
            tr = rt;
            return rt;
        }

        internal Component AddRaw(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a concrete Component");
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.isDestroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Walk(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.par)
                if (t.go.activeInHierarchy || t.go == this) { T c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in tr.children.ToArray())
                foreach (GameObject g in child.go.Walk(includeInactive)) yield return g;
        }

        public static GameObject Find(string name) => Host.FindByName(name);
        /// <summary>
        /// A tag that no active object has gives null, and so does an undefined tag, for which
        /// Unity throws a UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.tagName == tag);
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        internal override string GetName() => go?.name;
        internal override void SetName(string value) { if (go != null) go.name = value; }
        public bool CompareTag(string t) => go.CompareTag(t);

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool enabledState = true;

        public bool enabled
        {
            get { return enabledState; }
            set
            {
                if (enabledState == value) return;
                enabledState = value;
                if (this is MonoBehaviour mb && !isDestroyed && go != null && go.activeInHierarchy)
                {
                    if (value) Host.Enable(mb); else Host.Disable(mb);
                }
            }
        }
        public bool isActiveAndEnabled => enabledState && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Host.StopCoroutine(routine);
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutine(this, routine);
        public void StopAllCoroutines() => Host.StopAllCoroutines(this);

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time);
    }
}
