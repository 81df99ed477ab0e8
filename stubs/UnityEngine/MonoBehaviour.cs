// Engine stand-in: written from the game's calls, not the engine's source.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The base of the game's scripts: coroutines and delayed Invoke on top of Behaviour's messages.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield at once; refused (null) on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (gone || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Coroutine.running.Add(c);
            c.Step();
            return c;
        }

        /// <summary>Starts the coroutine method of that name (one without parameters).</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var method = Messages.Find(GetType(), methodName, 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)Messages.Call(method, this, new object[0]));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutine.running.FindAll(c => c.owner == this))
            {
                c.Stop();
            }
        }

        // ---- Invoke ----

        internal sealed class Invocation
        {
            internal MonoBehaviour target;
            internal string methodName;
            internal float due;
        }

        internal static readonly List<Invocation> invocations = new List<Invocation>();

        /// <summary>Calls the named method after the given game time (it still runs when the behaviour is disabled).</summary>
        public void Invoke(string methodName, float time)
        {
            invocations.Add(new Invocation { target = this, methodName = methodName, due = Time.time + time });
        }

        /// <summary>Calls the invocations that are due (dropped when their behaviour is destroyed).</summary>
        internal static void RunInvocations()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (i.due > Time.time || !invocations.Remove(i))
                {
                    continue;
                }
                var method = Messages.Find(i.target.GetType(), i.methodName, 0);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.methodName + " couldn't be called.");
                }
                else
                {
                    Messages.Call(method, i.target, new object[0]);
                }
            }
        }
    }
}
