// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour (lifecycle messages are run
// by EngineHost's frame loop; coroutines by its scheduler).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }

        public override string name
        {
            get { return m_gameObject == null ? base.name : m_gameObject.name; }
            set { if (m_gameObject == null) base.name = value; else m_gameObject.name = value; }
        }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken;        // Awake has run
        internal bool m_enableSent;    // OnEnable has run and OnDisable not since
        internal bool m_started;       // Start has run

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                // When m_destroyed is set, the stub only stores the new value. Unity instead
                // throws MissingReferenceException when enabled is set on a destroyed behaviour.
                if (m_destroyed || m_gameObject == null || !m_gameObject.activeInHierarchy) return;
                if (value) EngineHost.ActivateBehaviour(this);
                else EngineHost.DisableBehaviour(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return !m_destroyed && m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!isActiveAndEnabled && (m_gameObject == null || !m_gameObject.activeInHierarchy))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.FindMethod(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = m.Invoke(this, null) as IEnumerator;
            if (routine == null) return null;
            if (m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }

        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_methodName == methodName); }

        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
    }

    // finds and calls the lifecycle messages (Awake, Start, Update, ...) on a behaviour's type
    internal static class Messages
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, LateUpdate = 4, OnDisable = 5, OnDestroy = 6;
        static readonly string[] Names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };

        static readonly Dictionary<Type, MethodInfo[]> s_lifecycle = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<string, MethodInfo> s_cache = new Dictionary<string, MethodInfo>();

        // the most derived instance method of that name and argument count, public or not
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (s_cache.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            s_cache[key] = found;
            return found;
        }

        static MethodInfo[] Lifecycle(Type type)
        {
            MethodInfo[] ms;
            if (s_lifecycle.TryGetValue(type, out ms)) return ms;
            ms = new MethodInfo[Names.Length];
            for (int i = 0; i < Names.Length; i++) ms[i] = FindMethod(type, Names[i], 0);
            s_lifecycle[type] = ms;
            return ms;
        }

        // calls a message; an exception is logged and the frame goes on, as in Unity
        internal static object Send(Behaviour b, int message)
        {
            MethodInfo m = Lifecycle(b.GetType())[message];
            if (m == null) return null;
            return Call(b, m, null);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
