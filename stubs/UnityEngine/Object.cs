// Stand-in for the Unity engine: the base object, components, behaviours and scriptable objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string _name = "";
        internal bool destroyed, destroying;

        public virtual string name { get { return _name; } set { _name = value; } }
        public override bool Equals(object _o) => this == _o as Object;
        public override int GetHashCode() => id;
        // A destroyed object equals null.
        public static bool operator ==(Object _a, Object _b)
        {
            bool an = (object)_a == null || _a.destroyed, bn = (object)_b == null || _b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(_a, _b);
        }
        public static bool operator !=(Object _a, Object _b) => !(_a == _b);

        // Copies a GameObject's hierarchy (for a component: its object's, returning the copied
        // component): serialized fields copied, references inside the copy remapped.
        public static T Instantiate<T>(T _original) where T : Object => (T)Instantiate((Object)_original);
        public static Object Instantiate(Object _original)
        {
            var map = new Dictionary<Object, Object>();
            var src = _original as GameObject ?? ((Component)_original).gameObject;
            var pairs = new List<Object>();
            var root = Clone(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            for (var i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
            root.activeSelf = src.activeSelf;
            if (root.activeInHierarchy) root.AwakeTree();
            return map[_original];
        }

        static GameObject Clone(GameObject _src, Transform _parent, Dictionary<Object, Object> _map, List<Object> _pairs)
        {
            var go = new GameObject(_src.name);
            Transform s = _src.transform, t = go.transform;
            go.activeSelf = _parent != null && _src.activeSelf;
            go.tag = _src.tag;
            t.parent = _parent;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            _map[_src] = go; _map[s] = t;
            foreach (var c in _src.components)
                if (!(c is Transform)) { var n = go.Attach(c.GetType()); _map[c] = n; _pairs.Add(c); _pairs.Add(n); }
            foreach (Transform ch in s) Clone(ch.gameObject, t, _map, _pairs);
            return go;
        }

        static void CopyFields(object _src, object _dst, Dictionary<Object, Object> _map)
        {
            for (var t = _src.GetType(); t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serialized(f.FieldType))
                        f.SetValue(_dst, CopyValue(f.GetValue(_src), _map));
        }

        // What Unity serializes: primitives, enums, strings, engine objects, the game's structs and
        // [Serializable] classes, and arrays and Lists of those.
        static bool Serialized(Type _t)
        {
            if (_t.IsArray) return _t.GetArrayRank() == 1 && Serialized(_t.GetElementType());
            if (_t.IsGenericType && _t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(_t.GetGenericArguments()[0]);
            return _t.IsPrimitive || _t.IsEnum || _t == typeof(string) || typeof(Object).IsAssignableFrom(_t)
                || _t.Assembly == typeof(Object).Assembly && (_t.IsValueType || _t.IsSerializable) && !typeof(Delegate).IsAssignableFrom(_t);
        }

        static object CopyValue(object _v, Dictionary<Object, Object> _map)
        {
            Object m;
            if (_v == null || _v is string || _v.GetType().IsValueType) return _v;
            if (_v is Object) return _map.TryGetValue((Object)_v, out m) ? m : _v;
            var a = _v as Array;
            if (a != null)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (var i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), _map), i);
                return r;
            }
            var c = Activator.CreateInstance(_v.GetType(), true);
            if (c is IList) foreach (var e in (IList)_v) ((IList)c).Add(CopyValue(e, _map));
            else CopyFields(_v, c, _map);
            return c;
        }

        // Immediate: OnDestroy (on awoken behaviours) runs at once; a GameObject takes its children.
        public static void Destroy(Object _o)
        {
            if ((object)_o == null || _o.destroyed || _o.destroying) return;
            _o.destroying = true;
            var go = _o as GameObject;
            var c = _o as Component;
            if (go != null)
            {
                foreach (Transform ch in go.transform) Destroy(ch.gameObject);
                foreach (var k in go.components.ToArray()) Destroy(k);
                go.transform.Detach();
                Engine.objects.Remove(go);
            }
            else if (c != null)
            {
                if (c.awoken && c is Behaviour) Engine.Call(c, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            else
            {
                Engine.Call(_o, "OnDestroy");
                Engine.assets.Remove(_o);
            }
            _o.destroyed = true;
        }
        public static void DestroyImmediate(Object _o) => Destroy(_o);

        // Keeps the object's whole hierarchy through LoadLevel.
        public static void DontDestroyOnLoad(Object _o)
        {
            // Walks up to the topmost ancestor and keeps that whole tree; Unity keeps only a root
            // object or a component on one, and for a child it only logs a warning.
            var t = _o is GameObject ? ((GameObject)_o).transform : ((Component)_o).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.persistent = true;
        }

        // Components (and GameObjects) of active objects, and ScriptableObjects.
        public static Object[] FindObjectsOfType(Type _type)
        {
            var r = new List<Object>();
            foreach (var go in Engine.objects)
                if (go.activeInHierarchy)
                {
                    if (_type.IsInstanceOfType(go)) r.Add(go);
                    r.AddRange(go.components.FindAll(_type.IsInstanceOfType));
                }
            r.AddRange(Engine.assets.FindAll(_type.IsInstanceOfType));
            return r.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        public static Object FindObjectOfType(Type _type) { var a = FindObjectsOfType(_type); return a.Length > 0 ? a[0] : null; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }

    public partial class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Rigidbody rigidbody => go.GetComponent<Rigidbody>();
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    }

    public partial class Behaviour : Component { public bool enabled = true; }
    public partial class MonoBehaviour : Behaviour { }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type _type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(_type, true);
            Engine.assets.Add(so);
            // Only Awake is sent here; Unity also sends OnEnable to a newly created
            // ScriptableObject.
            Engine.Call(so, "Awake");
            return so;
        }
    }
}
