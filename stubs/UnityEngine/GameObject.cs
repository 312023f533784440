// Stand-in for the game engine's GameObject (UnityEngine): named, tagged, (in)active holder of components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, keep;

        /// <summary>
        /// Any string is accepted as a tag here, and the find-by-tag methods simply return nothing
        /// for an unknown tag; Unity throws for a tag that is not defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)Attach(new Transform());
        }

        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            Engine.ChangeActive(this, () => self = value);
        }

        public void SetActiveRecursively(bool state)
        {
            Engine.ChangeActive(this, () => SetAll(transform, state));
        }

        static void SetAll(Transform t, bool state)
        {
            t.gameObject.self = state;
            foreach (Transform c in t.children)
                SetAll(c, state);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            Component c = Attach((Component)Activator.CreateInstance(typeof(T), true));
            if (!Engine.building && activeInHierarchy)
                Engine.Enable(c);
            return (T)c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

        static void Collect(Transform t, Type type, List<Component> list)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            foreach (Component c in t.gameObject.components)
                if (type.IsInstanceOfType(c))
                    list.Add(c);
            foreach (Transform child in t.children)
                Collect(child, type, list);
        }

        public Component GetComponentInChildren(Type type)
        {
            var list = new List<Component>();
            Collect(transform, type, list);
            return list.FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

        /// <summary>
        /// The options argument is ignored, so a missing receiver goes unreported; Unity logs an
        /// error when RequireReceiver finds no method.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Send(methodName, false, null);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Send(methodName, true, value);
        }

        void Send(string methodName, bool hasArg, object value)
        {
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed)
                        Engine.Call(c, methodName, hasArg, value);
        }

        /// <summary>
        /// Only an exact name matches here; Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }
}
