// Engine stand-in: written from the game's calls, not the engine's source.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Waits the given game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes after LateUpdate of the current frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine: its iterator is stepped by the frame loop according to what it
    /// last yielded. A parent that yielded it resumes as soon as it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { NextFrame, Seconds, EndOfFrame, Child }

        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        Coroutine parent;
        Wait wait;
        float resumeAt;
        int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Runs the iterator up to its next yield and records what it waits for.</summary>
        internal void Step()
        {
            while (true)
            {
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch
                {
                    Stop();
                    throw;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    Stop();
                    if (parent != null && !parent.done)
                    {
                        parent.Step();
                    }
                    return;
                }
                object yielded = routine.Current;
                if (yielded is IEnumerator nested)
                {
                    yielded = owner.StartCoroutine(nested);
                }
                yieldFrame = Time.frameCount;
                switch (yielded)
                {
                    case Coroutine child:
                        if (child.done)
                        {
                            continue;
                        }
                        child.parent = this;
                        wait = Wait.Child;
                        break;
                    case WaitForSeconds w:
                        wait = Wait.Seconds;
                        resumeAt = Time.time + w.seconds;
                        break;
                    case WaitForEndOfFrame _:
                        wait = Wait.EndOfFrame;
                        break;
                    default:
                        wait = Wait.NextFrame;
                        break;
                }
                return;
            }
        }

        internal void Stop()
        {
            done = true;
            running.Remove(this);
        }

        bool Due(bool endOfFrame)
        {
            if (endOfFrame || wait == Wait.EndOfFrame)
            {
                return endOfFrame && wait == Wait.EndOfFrame;
            }
            if (yieldFrame >= Time.frameCount)
            {
                return false;
            }
            switch (wait)
            {
                case Wait.NextFrame: return true;
                case Wait.Seconds: return Time.time >= resumeAt;
                default: return false;
            }
        }

        /// <summary>Steps every coroutine waiting for this point of the frame (after Update, or at its end).</summary>
        internal static void RunPhase(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.Due(endOfFrame))
                {
                    c.Step();
                }
            }
        }
    }
}
