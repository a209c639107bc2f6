// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners (AddListener) and
// persistent calls (target object + method name, what a scene's inspector wiring stores; the
// host adds them with AddPersistentListener). Instantiate copies persistent calls, pointed at
// the copies, and drops runtime listeners, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public object argument; // string, int, float, bool or a UnityEngine.Object
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Runtime = new List<Delegate>();
        // A copy made by Instantiate still points here at its original: then it starts empty.
        [NonSerialized] UnityEventBase m_Owner;

        protected UnityEventBase() { m_Owner = this; }

        List<Delegate> Runtime()
        {
            if (!ReferenceEquals(m_Owner, this)) { m_Runtime = new List<Delegate>(); m_Owner = this; }
            return m_Runtime;
        }

        protected void AddCall(Delegate call) { if (call != null) Runtime().Add(call); }
        protected void RemoveCall(Delegate call) { Runtime().Remove(call); }
        public void RemoveAllListeners() { Runtime().Clear(); }

        /// <summary>For the host: wires a call as the inspector would (method name on a target object).</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            if (target == null || string.IsNullOrEmpty(methodName)) throw new ArgumentException("AddPersistentListener: target and method name are needed");
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        /// <summary>For the host: as above, with a fixed argument (string, int, float, bool or Object).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            AddPersistentListener(target, methodName);
            PersistentCall c = m_PersistentCalls[m_PersistentCalls.Count - 1];
            c.hasArgument = true;
            c.argument = argument;
        }

        /// <summary>For the host: a persistent call from a method of a UnityEngine.Object, e.g. AddPersistentListener(ws.WindowDestroy).</summary>
        public void AddPersistentListener(UnityAction call) { AddPersistentListener(TargetOf(call), call.Method.Name); }

        /// <summary>For the host: as above, with a fixed argument, e.g. AddPersistentListener&lt;string&gt;(rate.ClickStar, "5").</summary>
        public void AddPersistentListener<TArg>(UnityAction<TArg> call, TArg argument) { AddPersistentListener(TargetOf(call), call.Method.Name, argument); }

        static Object TargetOf(Delegate call)
        {
            if (call == null || !(call.Target is Object o) || !call.Method.DeclaringType.IsInstanceOfType(o))
                throw new ArgumentException("A persistent listener must be a method of a UnityEngine.Object, not a lambda");
            return o;
        }

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
        public Object GetPersistentTarget(int index) { return m_PersistentCalls[index].target; }
        public string GetPersistentMethodName(int index) { return m_PersistentCalls[index].methodName; }

        static MethodInfo FindMethod(Type type, string name, int argCount, Type argType)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != argCount) continue;
                    if (argCount == 1 && argType != null && !ps[0].ParameterType.IsAssignableFrom(argType)) continue;
                    return m;
                }
            return null;
        }

        /// <summary>
        /// Persistent calls first, then runtime listeners; a call whose object is destroyed is
        /// skipped. Exceptions come out wrapped in TargetInvocationException.
        /// </summary>
        protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall c in m_PersistentCalls.ToArray())
            {
                if (c.target == null) continue;
                MethodInfo m;
                object[] callArgs;
                if (c.hasArgument)
                {
                    m = FindMethod(c.target.GetType(), c.methodName, 1, c.argument?.GetType());
                    callArgs = new[] { c.argument };
                }
                else
                {
                    // A dynamic call takes the event's argument; otherwise no argument.
                    m = args.Length == 1 ? FindMethod(c.target.GetType(), c.methodName, 1, args[0]?.GetType()) : null;
                    callArgs = args;
                    if (m == null) { m = FindMethod(c.target.GetType(), c.methodName, 0, null); callArgs = null; }
                }
                if (m == null) throw new MissingMethodException(c.target.GetType().Name, c.methodName);
                m.Invoke(c.target, callArgs);
            }
            foreach (Delegate d in Runtime().ToArray())
            {
                if (d.Target is Object o && o == null) continue;
                d.DynamicInvoke(args);
            }
        }

        protected static void Rethrow(TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        /// <summary>Calls every listener; an exception stops the rest and goes to the caller.</summary>
        public void Invoke()
        {
            try { InvokeAll(new object[0]); }
            catch (TargetInvocationException e) { Rethrow(e); }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            try { InvokeAll(new object[] { arg0 }); }
            catch (TargetInvocationException e) { Rethrow(e); }
        }
    }
}
