// Stand-in for UnityEngine.GameObject.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool dontDestroyOnLoad;
        internal bool asset;        // a root that is an asset (placeholder prefab), not in the scene
        internal bool placeholder;  // answers GetComponent<T>() by adding a T, as the real prefab would hold it
        internal string prefabPath; // a placeholder's Resources path (kept by its copies), for what the host says it holds

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            AttachTransform(new Transform());
            if (!asset) Loop.AddRoot(this);
        }

        void AttachTransform(Transform t)
        {
            t.owner = this;
            components.Insert(0, t);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        /// <summary>
        /// Any int is kept here, whereas Unity refuses a layer outside 0 to 31 and logs an error.
        /// </summary>
        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public SceneManagement.Scene scene
        {
            get
            {
                GameObject root = transform.root.gameObject;
                if (root.asset) return default(SceneManagement.Scene);
                return root.dontDestroyOnLoad ? new SceneManagement.Scene("DontDestroyOnLoad") : SceneManagement.SceneManager.GetActiveScene();
            }
        }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                    if (!t.gameObject.activeFlag) return false;
                return !transform.root.gameObject.asset && !destroyed;
            }
        }

        internal bool activeInTree
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                    if (!t.gameObject.activeFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Loop.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type");
            // Only the first type a RequireComponent names is added here, whereas Unity also adds
            // its second and third.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && FindComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(req.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform)
            {
                Transform old = transform;
                ((Transform)c).TakeOver(old);
                components.RemoveAt(0);
                AttachTransform((Transform)c);
                old.owner = null;
                old.destroyed = true;
            }
            else
            {
                c.owner = this;
                components.Add(c);
            }
            Loop.Sync(c);
            return c;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        // A placeholder prefab holds whatever concrete component is asked of it.
        internal Component FindOrHold(Type type)
        {
            Component c = FindComponent(type);
            if (c != null || !placeholder || !typeof(Component).IsAssignableFrom(type)) return c;
            Type holdType = Resources.HeldType(prefabPath, type);
            if (holdType.IsAbstract || holdType.ContainsGenericParameters) return c;
            var made = new List<Object>();
            Loop.Suspended++;
            try
            {
                c = AddComponent(holdType);
                Resources.SetHeldValues(prefabPath, c);
                var cache = new Dictionary<Type, Object>();
                foreach (Component held in GetComponentsInChildren<Component>(true))
                    if (!(held is Transform) && !cache.ContainsKey(held.GetType())) cache[held.GetType()] = held;
                SceneLoader.FillGraph(c, cache, transform, made, false);
            }
            finally
            {
                Loop.Suspended--;
            }
            foreach (Object o in made)
                if (o is ScriptableObject) ScriptableObject.Awaken((ScriptableObject)o);
            Loop.SyncTree(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)FindOrHold(typeof(T)); }
        public Component GetComponent(Type type) { return FindOrHold(type); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        internal T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = (T)(object)SearchDown(typeof(T), includeInactive);
            if (found == null && placeholder) found = (T)(object)FindOrHold(typeof(T));
            return found;
        }

        Component SearchDown(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInTree) return null;
            Component c = FindComponent(type);
            if (c != null) return c;
            foreach (Transform child in transform.children)
            {
                c = child.gameObject.SearchDown(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectDown(list, includeInactive);
            return list.ToArray();
        }

        void CollectDown<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInTree) return;
            foreach (Component c in components)
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.CollectDown(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (!t.gameObject.activeInTree) continue;
                Component c = t.gameObject.FindComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Loop.Roots)
            {
                if (!root.activeFlag || root.destroyed) continue;
                if (name.StartsWith("/"))
                {
                    string[] parts = name.Substring(1).Split(new[] { '/' }, 2);
                    if (root.name != parts[0]) continue;
                    if (parts.Length == 1) return root;
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                GameObject hit = root.FindActive(name);
                if (hit != null) return hit;
            }
            return null;
        }

        GameObject FindActive(string path)
        {
            if (!activeFlag || destroyed) return null;
            if (path.IndexOf('/') < 0 ? name == path : PathEndsHere(path)) return this;
            foreach (Transform child in transform.children)
            {
                GameObject hit = child.gameObject.FindActive(path);
                if (hit != null) return hit;
            }
            return null;
        }

        bool PathEndsHere(string path)
        {
            string[] parts = path.Split('/');
            Transform t = transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentTransform)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }
    }
}
