// Engine stand-in: written from the game's calls, not the engine's source.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// A listener saved with the object (as the editor's inspector makes them): a target object and
    /// a method name, called by reflection with the event's arguments or with one fixed argument.
    /// </summary>
    [Serializable]
    internal sealed class PersistentCall
    {
        internal Object target;
        internal string methodName;
        internal bool fixedArgument;
        internal object argument;
    }

    /// <summary>
    /// Persistent listeners are serialized (copied by Instantiate); runtime ones added by
    /// AddListener are not. Invoke calls the persistent ones first, then the runtime ones.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

        public int GetPersistentEventCount()
        {
            return persistentCalls.Count;
        }

        public Object GetPersistentTarget(int index)
        {
            return persistentCalls[index].target;
        }

        public string GetPersistentMethodName(int index)
        {
            return persistentCalls[index].methodName;
        }

        internal void AddPersistent(Delegate call, bool fixedArgument, object argument)
        {
            if (!(call.Target is Object target))
            {
                throw new ArgumentException("A persistent listener's target must be an engine object: " + call.Method.Name);
            }
            persistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name, fixedArgument = fixedArgument, argument = argument });
        }

        /// <summary>Calls the persistent listeners whose target still exists.</summary>
        internal void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (!call.target)
                {
                    continue;
                }
                object[] callArgs = call.fixedArgument ? new[] { call.argument } : args;
                MethodInfo method = Messages.Find(call.target.GetType(), call.methodName, callArgs.Length);
                if (method == null)
                {
                    Debug.LogError("Persistent listener " + call.target.GetType().Name + "." + call.methodName + " has no method to call.");
                    continue;
                }
                Messages.Call(method, call.target, callArgs);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEditor.Events
{
    /// <summary>What the editor does when a listener is wired in the inspector: target = call.Target, method = call.Method.Name.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistent(call, false, null);
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistent(call, false, null);
        }

        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument)
        {
            unityEvent.AddPersistent(call, true, argument);
        }
    }
}
