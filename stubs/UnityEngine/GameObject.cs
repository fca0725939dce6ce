// Stand-in for Unity's GameObject (UnityEngine), for running the game without the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal List<string> wiredFields;
        internal List<KeyValuePair<string, string>> setValues;
        internal bool autoFilled;
        internal readonly bool isAsset;
        readonly RectTransform rectTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, true) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        // An asset object (a prefab template) is not in the scene and runs no lifecycle.
        internal GameObject(string name, bool asset, bool active)
        {
            this.name = name;
            isAsset = asset;
            activeSelfField = active;
            // Every object gets a RectTransform here, so transform is always a RectTransform; in
            // Unity a plain GameObject gets a Transform, and only UI objects get a RectTransform.
            rectTransform = new RectTransform { go = this };
            this.components.Add(rectTransform);
            if (!asset) Engine.roots.Add(this);
        }

        public Transform transform => rectTransform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy
            => activeSelfField && (rectTransform.parentT == null || rectTransform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (isAsset || destroyed || dying) return;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return rectTransform;
            // Only the first type of each RequireComponent is honoured here; Unity's attribute can
            // name up to three types and adds each missing one.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && !r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            return AddRaw(type);
        }

        internal Component AddRaw(Type type)
        {
            if (type.IsAbstract) { Debug.LogError("Can't add abstract component " + type.Name + " to '" + name + "'."); return null; }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() => Collect<T>(false, true, false);

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = Collect<T>(true, includeInactive, true);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(true, includeInactive, false);

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = rectTransform; t != null; t = (RectTransform)t.parentT)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    if (t.gameObject.GetComponent(typeof(T)) is T found) return found;
            return default(T);
        }

        T[] Collect<T>(bool deep, bool includeInactive, bool firstOnly)
        {
            var list = new List<T>();
            Collect(this, deep, includeInactive, firstOnly, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool deep, bool includeInactive, bool firstOnly, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components)
            {
                if (c is T t && !c.destroyed) list.Add(t);
                if (firstOnly && list.Count > 0) return;
            }
            if (!deep) return;
            foreach (var child in go.rectTransform.children)
            {
                Collect(child.gameObject, true, includeInactive, firstOnly, list);
                if (firstOnly && list.Count > 0) return;
            }
        }

        // Every scene object, roots first, depth first.
        internal static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (var root in Engine.roots.ToArray()) Walk(root, list);
            return list;
        }

        static void Walk(GameObject go, List<GameObject> list)
        {
            if (go.destroyed) return;
            list.Add(go);
            foreach (var t in go.rectTransform.children) Walk(t.gameObject, list);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in Engine.roots.ToArray())
                {
                    if (root.name != parts[0] || root.destroyed) continue;
                    var t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var go in SceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            var all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Any tag string is accepted here, and a tag that is not defined just gives an empty
        /// array, unlike Unity, which throws for a tag missing from the tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
            => SceneObjects().FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
    }
}
