// Stands in for the Unity engine: coroutines and what they can wait for (a frame, seconds of simulated
// time, the end of the frame, another coroutine or IEnumerator, an AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's AsyncOperation, code outside this assembly can read only progress and
    /// allowSceneActivation here; there is no public isDone, priority or completed event to poll or
    /// subscribe to.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_isDone;

        public float progress { get { return m_progress; } }

        // false holds a scene load at progress 0.9 until it is set true
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            m_progress = 1f;
            m_isDone = true;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Child, Async }

        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly string m_methodName;
        internal bool m_done;
        internal Wait m_wait;
        internal int m_resumeFrame;
        internal double m_resumeTime;
        internal AsyncOperation m_async;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = methodName;
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine(owner, routine, methodName);
            s_running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_owner != (object)owner || !which(co)) continue;
                co.m_done = true;
                s_running.Remove(co);
            }
        }

        internal static void Clear() { s_running.Clear(); }

        // runs the routine up to its next wait
        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.m_done) return;
                if (co.m_owner.m_destroyed)
                {
                    Finish(co);
                    return;
                }
                co.m_wait = Coroutine.Wait.None;
                bool more;
                try
                {
                    more = co.m_routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (co.m_done) return;   // stopped from inside
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object y = co.m_routine.Current;
                int frame = Time.s_frameCount;
                if (y is WaitForSeconds)
                {
                    co.m_wait = Coroutine.Wait.Seconds;
                    co.m_resumeFrame = frame + 1;
                    co.m_resumeTime = Time.s_time + ((WaitForSeconds)y).m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    co.m_wait = Coroutine.Wait.EndOfFrame;
                    co.m_resumeFrame = EngineHost.s_inFrame && !EngineHost.s_pastEndOfFrame ? frame : frame + 1;
                    return;
                }
                Coroutine child = y as Coroutine;
                if (child == null && y is IEnumerator) child = Start(co.m_owner, (IEnumerator)y, null);
                if (child != null)
                {
                    if (child.m_done) continue;
                    co.m_wait = Coroutine.Wait.Child;
                    child.m_waiters.Add(co);
                    return;
                }
                AsyncOperation op = y as AsyncOperation;
                if (op != null)
                {
                    if (op.m_isDone) continue;
                    co.m_wait = Coroutine.Wait.Async;
                    co.m_async = op;
                    co.m_resumeFrame = frame + 1;
                    return;
                }
                // null or anything else: the next frame
                co.m_wait = Coroutine.Wait.NextFrame;
                co.m_resumeFrame = frame + 1;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            s_running.Remove(co);
            foreach (Coroutine w in co.m_waiters.ToArray())
                if (!w.m_done && w.m_wait == Coroutine.Wait.Child) Step(w);
        }

        // after Update: coroutines whose frame, seconds or operation have come
        internal static void RunReady()
        {
            int frame = Time.s_frameCount;
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_done || frame < co.m_resumeFrame) continue;
                bool ready;
                switch (co.m_wait)
                {
                    case Coroutine.Wait.NextFrame: ready = true; break;
                    case Coroutine.Wait.Seconds: ready = Time.s_time >= co.m_resumeTime - 1e-6; break;
                    case Coroutine.Wait.Async: ready = co.m_async.m_isDone; break;
                    default: ready = false; break;
                }
                if (ready) Step(co);
            }
        }

        internal static void RunEndOfFrame()
        {
            int frame = Time.s_frameCount;
            foreach (Coroutine co in s_running.ToArray())
                if (!co.m_done && co.m_wait == Coroutine.Wait.EndOfFrame && co.m_resumeFrame <= frame) Step(co);
        }
    }
}
