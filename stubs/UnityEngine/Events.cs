// Stand-in for Unity's UnityEngine.Events (not the engine): UnityAction and UnityEvent. An event keeps the listeners added
// in code and the calls wired as in the Inspector (from a plain view), whose targets are remapped when it is cloned.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call wired as in the Inspector: a target, a method, and a fixed argument or the event's own.</summary>
    internal sealed class PersistentCall
    {
        public Object Target;
        public string Method;
        public bool HasArgument;
        public object Argument;

        public void Invoke(object[] args)
        {
            if (!Object.Alive(Target)) return;
            object[] pass = HasArgument ? new[] { Argument } : args;
            MethodInfo m = Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == Method && x.GetParameters().Length == pass.Length
                    && x.GetParameters().Select((p, i) => pass[i] == null || p.ParameterType.IsInstanceOfType(pass[i])).All(b => b));
            if (m == null && pass.Length > 0)
            {
                m = Target.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                pass = new object[0];
            }
            if (m == null) { Debug.LogError("Missing method " + Method + " on " + Target.name); return; }
            try { m.Invoke(Target, pass); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> runtime = new List<Delegate>();
        internal List<PersistentCall> persistent = new List<PersistentCall>();

        public override string ToString() { return base.ToString() + " " + GetType().FullName; }

        internal void AddPersistent(Object target, string method, bool hasArgument, object argument)
        {
            persistent.Add(new PersistentCall { Target = target, Method = method, HasArgument = hasArgument, Argument = argument });
        }
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall c in persistent)
            {
                Object t = map.TryGetValue(c.Target, out Object mt) ? mt : c.Target;
                object a = c.Argument is Object ao && map.TryGetValue(ao, out Object ma) ? ma : c.Argument;
                copy.AddPersistent(t, c.Method, c.HasArgument, a);
            }
            return copy;
        }
        protected void InvokeAll(params object[] args)
        {
            foreach (PersistentCall c in persistent.ToList()) c.Invoke(args);
            foreach (Delegate d in runtime.ToList())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }
}
