// Stands in for the Unity engine (UnityEngine.GameObject): name, components, active state, searches.
// Every GameObject here carries a RectTransform (a Transform with a rectangle): the game is all UI and
// its scenes are built by the host, so each object can be laid out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_dontDestroyOnLoad;
        /// <summary>
        /// Any string can be set as a tag here, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        internal string m_tag = "Untagged";
        internal bool m_isAsset;   // part of a prefab asset (built by EngineHost.PrefabLoader)
        RectTransform m_transform;

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new RectTransform();
            AttachComponent(m_transform);
            m_isAsset = EngineHost.s_buildingAsset;
            EngineHost.Register(this);
        }

        public Transform transform { get { return m_transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf || m_isAsset) return false;
                Transform p = m_transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        // the host tags its camera "MainCamera" (Camera.main), as a Unity scene does
        public string tag { get { return m_tag; } set { m_tag = value; } }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (!value && was) EngineHost.Deactivate(this);
            if (value && activeInHierarchy) EngineHost.Activate(this);
        }

        // ---- components ----

        internal void AttachComponent(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) EngineHost.Register(mb);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(componentType))
                return componentType.IsInstanceOfType(m_transform) ? m_transform : null;
            foreach (RequireComponent rc in componentType.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (componentType.GetCustomAttribute<DisallowMultipleComponent>(true) != null)
            {
                Component existing = GetComponent(componentType);
                if (existing != null) return null;
            }
            var c = (Component)ObjectCloner.NewInstance(componentType);
            AttachComponent(c);
            Behaviour b = c as Behaviour;
            if (b != null && activeInHierarchy) EngineHost.ActivateBehaviour(b);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        // the first live component that is a type (a class, a base class or an interface)
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return Components(typeof(T)).Cast<T>().ToArray();
        }

        IEnumerable<Component> Components(Type type)
        {
            return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)ComponentsInChildren(typeof(T), includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        // this object and its descendants, depth first in sibling order; inactive ones only if asked
        IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (Component c in Components(type)) yield return c;
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (child.m_destroyed) continue;
                foreach (Component c in child.gameObject.ComponentsInChildren(type, includeInactive)) yield return c;
            }
        }

        // this object and its parents, the active ones
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                GameObject go = t.gameObject;
                if (!go.activeInHierarchy) continue;
                Component c = go.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // ---- searches ----

        // an active object by name, or by path "a/b/c" from a root
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = path.Substring(0, slash), rest = path.Substring(slash + 1);
                foreach (GameObject root in EngineHost.RootObjects)
                {
                    if (root.name != first || !root.activeInHierarchy) continue;
                    Transform t = root.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                if (rooted) return null;
                foreach (GameObject go in EngineHost.AllGameObjects)
                {
                    if (!go.activeInHierarchy) continue;
                    Transform t = go.transform.Find(path);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in EngineHost.AllGameObjects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
