// Stands in for Unity's UI event types (UnityEngine.Events): UnityAction delegates and UnityEvent with
// persistent (inspector-wired) listeners first, then the listeners added at run time.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // What the inspector would have serialized: a target object and the name of its method,
        // with fixed arguments if the call was set up with them.
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string methodName;
            public object[] arguments;
        }

        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Listeners added by code are not serialized, so a copy made by Instantiate starts without
        // them: they are kept beside the event, not in a field that the copy would take along.
        static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> s_RuntimeCalls =
            new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        List<PersistentCall> Persistent
        {
            get { return m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>()); }
        }

        List<Delegate> Runtime
        {
            get { return s_RuntimeCalls.GetValue(this, e => new List<Delegate>()); }
        }

        public int GetPersistentEventCount()
        {
            return Persistent.Count;
        }

        // Stand-in only: the host's side of a listener wired in the inspector (a scene's serialized
        // call). The method is found by name on the target when the event fires; with arguments it
        // is called with them, otherwise with the event's own arguments or with none.
        public void AddPersistentListener(Object target, string methodName, params object[] arguments)
        {
            Persistent.Add(new PersistentCall { target = target, methodName = methodName, arguments = arguments });
        }

        // removes the listeners added by code; the persistent ones stay, as in Unity
        public void RemoveAllListeners()
        {
            Runtime.Clear();
        }

        protected void AddCall(Delegate call)
        {
            if (call != null) Runtime.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            if (call != null) Runtime.RemoveAll(d => d.Equals(call));
        }

        // persistent calls first, then a snapshot of the runtime ones (listeners added during the
        // invocation wait for the next one)
        protected Delegate[] PrepareInvoke(object[] eventArgs)
        {
            foreach (PersistentCall call in Persistent.ToArray())
                InvokePersistent(call, eventArgs);
            return Runtime.ToArray();
        }

        static void InvokePersistent(PersistentCall call, object[] eventArgs)
        {
            if (call.target == null || string.IsNullOrEmpty(call.methodName)) return;
            object[] args = call.arguments != null && call.arguments.Length > 0 ? call.arguments : eventArgs;
            MethodInfo method = FindMethod(call.target.GetType(), call.methodName, args);
            if (method == null && args.Length > 0)
            {
                args = new object[0];
                method = FindMethod(call.target.GetType(), call.methodName, args);
            }
            if (method == null)
                throw new MissingMethodException(call.target.GetType().FullName, call.methodName);
            try
            {
                method.Invoke(call.target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // the method of that name whose parameters take the arguments (an overload is told apart by
        // its argument types, as the serialized call records them)
        static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (m.Name != name || p.Length != args.Length) continue;
                    int i = 0;
                    while (i < p.Length && (args[i] == null || p[i].ParameterType.IsInstanceOfType(args[i]))) i++;
                    if (i == p.Length) return m;
                }
            }
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            foreach (Delegate d in PrepareInvoke(new object[0]))
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in PrepareInvoke(new object[] { arg0 }))
                ((UnityAction<T0>)d)(arg0);
        }
    }

    // the game adds no listeners to it by code: only the persistent ones are called
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            PrepareInvoke(new object[] { arg0, arg1 });
        }
    }
}
