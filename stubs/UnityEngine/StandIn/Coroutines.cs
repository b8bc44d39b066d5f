// The engine stand-in's coroutine scheduler (no Unity counterpart of its own): runs each
// coroutine to its first yield at once, then resumes it as Unity does for what it yielded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static class Coroutines
    {
        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Root;
            public string Method;
            public Coroutine Handle;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public object Waiting;
            public float WakeTime;
        }

        static readonly List<Routine> routines = new List<Routine>();

        internal static void Clear()
        {
            routines.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method = null)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { Owner = owner, Root = routine, Method = method, Handle = new Coroutine() };
            r.Stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r.Handle;
        }

        static void Finish(Routine r)
        {
            routines.Remove(r);
            r.Handle.isDone = true;
        }

        static void Step(Routine r)
        {
            while (r.Stack.Count > 0)
            {
                if (!routines.Contains(r))
                {
                    return;
                }
                IEnumerator top = r.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(r);
                    return;
                }
                if (!moved)
                {
                    r.Stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    r.Stack.Push((IEnumerator)yielded);
                    continue;
                }
                r.Waiting = yielded;
                WaitForSeconds seconds = yielded as WaitForSeconds;
                if (seconds != null)
                {
                    r.WakeTime = Time.time + seconds.seconds;
                }
                return;
            }
            Finish(r);
        }

        static bool Ready(Routine r, bool endOfFrame)
        {
            object waiting = r.Waiting;
            if (waiting is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (waiting is WaitForSeconds)
            {
                return Time.time >= r.WakeTime;
            }
            if (waiting is Coroutine)
            {
                return ((Coroutine)waiting).isDone;
            }
            if (waiting is AsyncOperation)
            {
                return ((AsyncOperation)waiting).isDone;
            }
            // Any value not matched above, null included, resumes at the next post-Update point;
            // nothing here waits for a fixed step, unlike Unity's WaitForFixedUpdate.
            return true;
        }

        /// <summary>Resumes what waits for this point of the frame (after Update, or its end).</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r))
                {
                    continue;
                }
                if (r.Owner == null || !r.Owner.gameObject.activeInHierarchy)
                {
                    Finish(r);
                    continue;
                }
                if (Ready(r, endOfFrame))
                {
                    Step(r);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Routine r in routines.Where(r => ReferenceEquals(r.Owner, owner) && ReferenceEquals(r.Root, routine)).ToArray())
            {
                Finish(r);
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine handle)
        {
            foreach (Routine r in routines.Where(r => ReferenceEquals(r.Owner, owner) && ReferenceEquals(r.Handle, handle)).ToArray())
            {
                Finish(r);
            }
        }

        internal static void Stop(MonoBehaviour owner, string method)
        {
            foreach (Routine r in routines.Where(r => ReferenceEquals(r.Owner, owner) && r.Method == method).ToArray())
            {
                Finish(r);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => ReferenceEquals(r.Owner, owner)).ToArray())
            {
                Finish(r);
            }
        }
    }
}
