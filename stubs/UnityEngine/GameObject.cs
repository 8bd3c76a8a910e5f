// Stand-in for the Unity engine: game objects and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Animation animation => GetComponent<Animation>();

        public GameObject(string _name)
        {
            name = _name;
            transform = (Transform)Attach(typeof(Transform));
            Engine.objects.Add(this);
        }

        internal Component Attach(Type _type)
        {
            var c = (Component)Activator.CreateInstance(_type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        // Awake runs at once on an object active in the hierarchy, else when it becomes active.
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type _type)
        {
            var c = Attach(_type);
            if (activeInHierarchy) Awake(c);
            return c;
        }

        public Component GetComponent(Type _type) => components.Find(_type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            var c = GetComponent<T>();
            foreach (Transform ch in transform) if (c == null) c = ch.gameObject.GetComponentInChildren<T>();
            return c;
        }

        public void SetActive(bool _value)
        {
            if (activeSelf == _value) return;
            activeSelf = _value;
            // This stub sends Awake here but no OnEnable or OnDisable, which Unity sends on
            // activation changes.
            if (activeInHierarchy) AwakeTree();
        }

        // Awake for each component not yet awake in this now active hierarchy, parents first.
        internal void AwakeTree()
        {
            foreach (var c in components.ToArray()) if (!c.awoken && !c.destroyed && activeInHierarchy) Awake(c);
            foreach (Transform ch in transform) if (ch.gameObject.activeInHierarchy) ch.gameObject.AwakeTree();
        }
        static void Awake(Component _c)
        {
            _c.awoken = true;
            if (_c is Behaviour) Engine.Call(_c, "Awake");
        }

        // The stand-in animates nothing.
        public void SampleAnimation(AnimationClip _clip, float _time) { }
    }

    // Positions add up the parents' positions (no parent rotation or scale).
    public partial class Transform : Component, IEnumerable
    {
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Like Unity's, setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Detach();
                _parent = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
                if (gameObject.activeInHierarchy) gameObject.AwakeTree();
            }
        }
        internal void Detach()
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = null;
        }
    }
}
