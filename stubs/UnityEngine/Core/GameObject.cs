// Stand-in for UnityEngine.GameObject: components, tags, layers, activation and lookups by name/tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        readonly Transform tr;

        /// <summary>
        /// A plain field with no check here, so any string can be set and searched for by
        /// FindGameObjectsWithTag; Unity throws when a tag that is not defined in its tag list is
        /// set or searched for.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            tr = componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(tr);
            EngineHost.Register(this);
            foreach (Type t in componentTypes) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        void Attach(Component c) { c.go = this; components.Add(c); }

        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfField && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            bool was = activeInHierarchy;
            if (!value && was) EngineHost.Disable(this);
            activeSelfField = value;
            if (value && activeInHierarchy) EngineHost.Awaken(this);
        }

        internal Component AddComponentRaw(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            Attach(c);
            if (c is MonoBehaviour mb) EngineHost.RegisterScript(mb);
            return c;
        }
        public Component AddComponent(Type t)
        {
            Component c = AddComponentRaw(t);
            if (EngineHost.loading == 0 && activeInHierarchy) EngineHost.AwakeComponent(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return (T)(object)components.FirstOrDefault(c => !c.destroyed && c is T); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) EngineHost.Call(mb, methodName, value);
        }

        /// <summary>
        /// Compares the whole name only; Unity also accepts a path such as "Parent/Child" and walks
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return EngineHost.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.Objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (this is MonoBehaviour mb && go.activeInHierarchy && mb.awoken)
                    EngineHost.Call(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
    }
}
