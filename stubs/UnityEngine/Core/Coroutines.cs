// Stand-in for Unity's coroutine machinery: YieldInstruction, Coroutine, WaitForSeconds,
// WaitForEndOfFrame, and the scheduler (internal class Coroutines) that Simulation.Frame drives.
// A coroutine runs at once up to its first yield, then resumes as Unity does: after Update for null,
// WaitForSeconds (simulated time) and any YieldInstruction whose KeepWaiting turned false
// (AsyncOperation, WWW, a tween's WaitForCompletion...), at the end of the frame for
// WaitForEndOfFrame, and as soon as a nested IEnumerator or a Coroutine it waits on has finished.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        /// <summary>Polled once a frame, after Update, by the coroutine scheduler: the coroutine resumes once it is false.</summary>
        internal virtual bool KeepWaiting
        {
            get
            {
                return false;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            OtherCoroutine,
            Instruction
        }

        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal bool Done;
        internal WaitKind Kind;
        internal int YieldFrame;
        internal int YieldTick;
        internal float ResumeTime;
        internal YieldInstruction Instruction;
        internal readonly List<Coroutine> Waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }

        internal override bool KeepWaiting
        {
            get
            {
                return !Done;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame()
        {
        }
    }

    /// <summary>The scheduler of all running coroutines.</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> _running = new List<Coroutine>();
        private static int _tick;

        internal static void Clear()
        {
            _running.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            _running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(Coroutine coroutine)
        {
            coroutine.Done = true;
            _running.Remove(coroutine);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            for (int i = _running.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(_running[i].Owner, owner))
                {
                    _running[i].Done = true;
                    _running.RemoveAt(i);
                }
            }
        }

        /// <summary>After Update: resumes what waits on the next frame, on time, or on an instruction.</summary>
        internal static void RunFramePhase()
        {
            _tick++;
            int frame = Time.frameCount;
            foreach (Coroutine coroutine in _running.ToArray())
            {
                if (coroutine.Done || coroutine.YieldFrame >= frame)
                {
                    continue;
                }
                bool due;
                switch (coroutine.Kind)
                {
                    case Coroutine.WaitKind.NextFrame:
                        due = true;
                        break;
                    case Coroutine.WaitKind.Seconds:
                        due = Time.time >= coroutine.ResumeTime;
                        break;
                    case Coroutine.WaitKind.Instruction:
                        due = !coroutine.Instruction.KeepWaiting;
                        break;
                    default:
                        due = false;
                        break;
                }
                if (due)
                {
                    Step(coroutine);
                }
            }
        }

        /// <summary>At the end of the frame: resumes what waits on WaitForEndOfFrame.</summary>
        internal static void RunEndOfFramePhase()
        {
            _tick++;
            int tick = _tick;
            foreach (Coroutine coroutine in _running.ToArray())
            {
                if (!coroutine.Done && coroutine.Kind == Coroutine.WaitKind.EndOfFrame && coroutine.YieldTick < tick)
                {
                    Step(coroutine);
                }
            }
        }

        private static void Step(Coroutine coroutine)
        {
            while (true)
            {
                object current;
                try
                {
                    if (!coroutine.Routine.MoveNext())
                    {
                        Finish(coroutine);
                        return;
                    }
                    current = coroutine.Routine.Current;
                }
                catch (Exception e)
                {
                    // Unity logs the exception and ends the coroutine; what waits on it waits on.
                    coroutine.Done = true;
                    _running.Remove(coroutine);
                    Simulation.ReportException(e);
                    return;
                }
                if (coroutine.Done)
                {
                    // Stopped from inside its own step (StopAllCoroutines, object deactivated or destroyed).
                    return;
                }
                coroutine.YieldFrame = Time.frameCount;
                coroutine.YieldTick = _tick;
                coroutine.Instruction = null;
                IEnumerator nested = current as IEnumerator;
                Coroutine other = current as Coroutine;
                if (nested != null)
                {
                    other = Start(coroutine.Owner, nested);
                    if (other.Done)
                    {
                        continue;
                    }
                }
                if (other != null)
                {
                    if (other.Done)
                    {
                        coroutine.Kind = Coroutine.WaitKind.NextFrame;
                        return;
                    }
                    coroutine.Kind = Coroutine.WaitKind.OtherCoroutine;
                    other.Waiters.Add(coroutine);
                    return;
                }
                if (current is WaitForSeconds)
                {
                    coroutine.Kind = Coroutine.WaitKind.Seconds;
                    coroutine.ResumeTime = Time.time + ((WaitForSeconds)current).Seconds;
                    return;
                }
                if (current is WaitForEndOfFrame)
                {
                    coroutine.Kind = Coroutine.WaitKind.EndOfFrame;
                    return;
                }
                if (current is YieldInstruction)
                {
                    coroutine.Kind = Coroutine.WaitKind.Instruction;
                    coroutine.Instruction = (YieldInstruction)current;
                    return;
                }
                coroutine.Kind = Coroutine.WaitKind.NextFrame;
                return;
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.Done = true;
            _running.Remove(coroutine);
            List<Coroutine> waiters = new List<Coroutine>(coroutine.Waiters);
            coroutine.Waiters.Clear();
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.Done && waiter.Kind == Coroutine.WaitKind.OtherCoroutine)
                {
                    Step(waiter);
                }
            }
        }
    }
}
