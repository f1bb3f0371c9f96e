// Stand-in for Unity's engine core (engine not available here): yield instructions, coroutines and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_Until = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0)
                {
                    m_Until = Time.s_Unscaled + waitTime;
                }
                bool wait = Time.s_Unscaled + 1e-6 < m_Until;
                if (!wait)
                {
                    m_Until = -1;
                }
                return wait;
            }
        }

        public override void Reset()
        {
            m_Until = -1;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Coroutines.Wait m_Wait;
        internal double m_Until;
        internal int m_Frame;
        internal object m_WaitFor;
        internal bool m_Done;

        internal Coroutine()
        {
        }
    }

    /// <summary>
    /// This offers isDone and allowSceneActivation but neither progress nor priority, both of which
    /// Unity's AsyncOperation has.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame;
        internal Action m_OnDone;
        bool m_IsDone;
        /// <summary>
        /// Nothing here lets a caller add to this, so it stays null and the callback never runs,
        /// while Unity's AsyncOperation has a public completed event that calls its handlers when
        /// the operation finishes.
        /// </summary>
        Action<AsyncOperation> m_Completed;

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public bool allowSceneActivation { get; set; } = true;

        // finishes at the start of the next frame
        internal static AsyncOperation Begin(Action onDone)
        {
            // The operation completes one frame after it begins, whatever the work, while Unity's
            // operations take as long as the loading does.
            var op = new AsyncOperation();
            op.m_OnDone = onDone;
            op.m_DoneFrame = Time.frameCount + 1;
            Engine.s_Operations.Add(op);
            return op;
        }

        internal void Finish()
        {
            if (m_IsDone)
            {
                return;
            }
            try
            {
                m_OnDone?.Invoke();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
            m_IsDone = true;
            try
            {
                m_Completed?.Invoke(this);
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }

    internal static class Coroutines
    {
        internal enum Wait { NextFrame, Seconds, Other, Operation }

        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null.");
                return null;
            }
            if (owner.m_Destroyed || ReferenceEquals(owner.m_GameObject, null) || !owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            s_All.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    c.m_Done = true;
                    Engine.Report(e);
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        c.m_Done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case null:
                        WaitFrame(c);
                        return;
                    case WaitForSeconds w:
                        c.m_Wait = Wait.Seconds;
                        c.m_Until = Time.s_Time + w.m_Seconds;
                        return;
                    case Coroutine other:
                        if (other.m_Done)
                        {
                            continue;
                        }
                        c.m_Wait = Wait.Other;
                        c.m_WaitFor = other;
                        return;
                    case AsyncOperation op:
                        if (op.isDone)
                        {
                            continue;
                        }
                        c.m_Wait = Wait.Operation;
                        c.m_WaitFor = op;
                        return;
                    case IEnumerator nested:
                        c.m_Stack.Push(nested);
                        continue;
                    default:
                        WaitFrame(c);
                        return;
                }
            }
        }

        static void WaitFrame(Coroutine c)
        {
            c.m_Wait = Wait.NextFrame;
            c.m_Frame = Time.frameCount + 1;
        }

        /// <summary>
        /// Every wait kind resumes only in the Update pass, so the Fixed and EndOfFrame passes that
        /// Engine makes advance nothing; there is no WaitForFixedUpdate or WaitForEndOfFrame here,
        /// while in Unity those resume in their own passes.
        /// </summary>
        static bool Ready(Coroutine c, Engine.Phase phase)
        {
            switch (c.m_Wait)
            {
                case Wait.NextFrame:
                    return phase == Engine.Phase.Update && Time.frameCount >= c.m_Frame;
                case Wait.Seconds:
                    return phase == Engine.Phase.Update && Time.s_Time + 1e-6 >= c.m_Until;
                case Wait.Other:
                    return phase == Engine.Phase.Update && ((Coroutine)c.m_WaitFor).m_Done;
                case Wait.Operation:
                    return phase == Engine.Phase.Update && ((AsyncOperation)c.m_WaitFor).isDone;
            }
            return false;
        }

        internal static void Run(Engine.Phase phase)
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done)
                {
                    continue;
                }
                MonoBehaviour owner = c.m_Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.IsLive)
                {
                    c.m_Done = true;
                    continue;
                }
                if (Ready(c, phase))
                {
                    Advance(c);
                }
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_All)
            {
                if (ReferenceEquals(c.m_Owner, owner))
                {
                    c.m_Done = true;
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_All)
            {
                c.m_Done = true;
            }
            s_All.Clear();
        }
    }

    internal static class Invoker
    {
        sealed class Entry
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double time;
            internal double rate;
            internal bool cancelled;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float delay, float rate)
        {
            if (owner.m_Destroyed)
            {
                return;
            }
            if (rate == 0f)
            {
                Debug.LogError("InvokeRepeating: repeat rate must be greater than zero ('" + name + "').");
                return;
            }
            s_Entries.Add(new Entry { owner = owner, name = name, time = Time.s_Time + Math.Max(0f, delay), rate = rate });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Entry e in s_Entries)
            {
                if (ReferenceEquals(e.owner, owner) && (name == null || e.name == name))
                {
                    e.cancelled = true;
                }
            }
        }

        internal static void Run()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.cancelled || e.owner.m_Destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (Time.s_Time + 1e-6 < e.time)
                {
                    continue;
                }
                if (e.rate > 0)
                {
                    e.time += e.rate;
                }
                else
                {
                    e.cancelled = true;
                }
                if (!Messages.Call(e.owner, e.name))
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                }
            }
            s_Entries.RemoveAll(e => e.cancelled);
        }

        internal static void Clear()
        {
            s_Entries.Clear();
        }
    }
}
