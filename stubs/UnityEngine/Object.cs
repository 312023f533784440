// Stand-in for the game engine's Object (UnityEngine): base of engine objects; destroyed ones compare equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Alive(Object o) { return o is not null && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
                return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        public static void Destroy(Object obj, float t = 0) { Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, t => { t.position = position; t.rotation = rotation; });
        }

        public static Object Instantiate(Object original)
        {
            Transform st = (original as GameObject ?? ((Component)original).gameObject).transform;
            return Clone(original, t => { t.position = st.position; t.rotation = st.rotation; });
        }

        static Object Clone(Object original, Action<Transform> place)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            place(copy.transform);
            Engine.ActivateNew(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, self = src.self };
            Transform s = src.transform, t = go.transform;
            map[src] = go;
            map[s] = t;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            foreach (Component c in src.components)
                if (!(c is Transform))
                {
                    var n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                    if (c is Behaviour b)
                        ((Behaviour)n).isEnabled = b.isEnabled;
                    map[c] = go.Attach(n);
                }
            foreach (Transform child in s.children)
                CloneTree(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every field declared below Behaviour or Component is copied, private and
            // non-serialized ones too; Unity's Instantiate copies only serialized fields and
            // leaves the rest at their defaults.
            for (Type type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
                return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l)
                    n.Add(CopyValue(e, map));
                return n;
            }
            // Any other reference, such as an instance of a plain class, is shared between
            // original and clone, whereas Unity gives a clone its own copy of a serializable
            // class.
            return v;
        }
    }
}
