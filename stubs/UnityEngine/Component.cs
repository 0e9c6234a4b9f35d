// Stand-in for UnityEngine.Component: a part attached to a GameObject, with the GetComponent family.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;       // Awake has run
        internal bool onEnabled;    // OnEnable has run and OnDisable not since
        internal bool started;      // Start has run (or is running)

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner != null ? owner.transform : null; } }

        internal override string GetObjectName() { return owner != null ? owner.name : base.GetObjectName(); }
        internal override void SetObjectName(string value) { if (owner != null) owner.name = value; else base.SetObjectName(value); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }
}
