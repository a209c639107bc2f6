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

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> persistent = new List<PersistentCall>();
        [NonSerialized] List<Delegate> runtime = new List<Delegate>();
        // A copy made by Instantiate still points here at its original: then it starts empty.
        [NonSerialized] UnityEventBase owner;

        protected UnityEventBase() { owner = this; }

        List<Delegate> Runtime()
        {
            if (!ReferenceEquals(owner, this)) { runtime = new List<Delegate>(); owner = this; }
            return runtime;
        }

        protected void AddCall(Delegate call) { if (call != null) Runtime().Add(call); }

        /// <summary>For the host: wires a call as the inspector would (method name on a target object).</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            if (target == null || string.IsNullOrEmpty(methodName)) throw new ArgumentException("AddPersistentListener: target and method name are needed");
            persistent.Add(new PersistentCall { target = target, methodName = methodName });
        }

        /// <summary>For the host: a persistent call from a method of a UnityEngine.Object, e.g. AddPersistentListener(ws.WindowDestroy).</summary>
        public void AddPersistentListener(UnityAction call)
        {
            if (call == null || !(call.Target is Object o) || !call.Method.DeclaringType.IsInstanceOfType(o))
                throw new ArgumentException("A persistent listener must be a method of a UnityEngine.Object, not a lambda");
            AddPersistentListener(o, call.Method.Name);
        }

        // The method without parameters of that name, looked up from the type through its bases.
        static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == 0) return m;
            return null;
        }

        /// <summary>
        /// Persistent calls first, then runtime listeners; a call whose object is destroyed is
        /// skipped. Exceptions come out wrapped in TargetInvocationException.
        /// </summary>
        protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall c in persistent.ToArray())
            {
                if (c.target == null) continue;
                MethodInfo m = FindMethod(c.target.GetType(), c.methodName);
                if (m == null) throw new MissingMethodException(c.target.GetType().Name, c.methodName);
                m.Invoke(c.target, null);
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

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        /// <summary>Calls every listener; an exception stops the rest and goes to the caller.</summary>
        public void Invoke()
        {
            try { InvokeAll(new object[0]); }
            catch (TargetInvocationException e) { Rethrow(e); }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void Invoke(T0 arg0)
        {
            try { InvokeAll(new object[] { arg0 }); }
            catch (TargetInvocationException e) { Rethrow(e); }
        }
    }
}
