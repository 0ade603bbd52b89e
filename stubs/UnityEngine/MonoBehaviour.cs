// Stands in for the Unity engine: Behaviour, MonoBehaviour, coroutines and yield instructions.
// Lifecycle methods (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) are found by name
// through reflection, private ones included, and called the way Unity calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [NotCopied] internal bool awoken;
        [NotCopied] internal bool started;
        [NotCopied] internal bool live;          // OnEnable has run and OnDisable has not
        internal bool enabledField = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NotCopied] readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield; the rest runs from FrameDriver.Step.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            FrameDriver.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }

        internal void StopAllCoroutinesInternal()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
            coroutines.Clear();
        }

        internal void Forget(Coroutine c) { coroutines.Remove(c); }
    }

    /// <summary>The lifecycle methods a behaviour type declares (nearest declaration wins, private included).</summary>
    internal sealed class LifecycleMethods
    {
        static readonly Dictionary<Type, LifecycleMethods> cache = new Dictionary<Type, LifecycleMethods>();

        public MethodInfo awake, onEnable, start, update, onDisable, onDestroy;

        public static LifecycleMethods For(Behaviour b)
        {
            Type type = b.GetType();
            lock (cache)
            {
                if (!cache.TryGetValue(type, out LifecycleMethods m))
                {
                    m = new LifecycleMethods
                    {
                        awake = Find(type, "Awake"), onEnable = Find(type, "OnEnable"), start = Find(type, "Start"),
                        update = Find(type, "Update"), onDisable = Find(type, "OnDisable"), onDestroy = Find(type, "OnDestroy"),
                    };
                    cache[type] = m;
                }
                return m;
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                                           null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }
    }

    public class YieldInstruction { }

    /// <summary>Resumes the coroutine once the given seconds of game time (Time.time) have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes the coroutine in the next frame (next FrameDriver.Step).</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Resumes a waiting coroutine once isDone is true (set from a background task). Frames run game
    /// time with no real waiting, so a frame gives the operation up to ten real seconds to finish.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        readonly System.Threading.ManualResetEventSlim done = new System.Threading.ManualResetEventSlim();
        public bool isDone { get { return done.IsSet; } }
        internal void MarkDone() { done.Set(); }
        internal bool WaitDone() { return done.Wait(10000); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        Coroutine waiter;           // the coroutine that yielded this one
        long readyFrame;
        double readyTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
            owner.Forget(this);
        }

        internal bool IsReady()
        {
            if (done) return false;
            if (waitingFor is Coroutine inner) return inner.done;
            if (FrameDriver.frameCount < readyFrame) return false;
            if (waitingFor is WaitForSeconds) return FrameDriver.time >= readyTime;
            if (waitingFor is AsyncOperation op) return op.WaitDone();
            return true;   // null, WaitForEndOfFrame and anything else: next frame
        }

        /// <summary>Runs until the next yield that has to wait; a yielded IEnumerator runs nested at once.</summary>
        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    FrameDriver.Report(e, owner, "coroutine");
                    Stop();
                    return;
                }
                if (done) return;   // stopped from inside the routine
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count > 0) continue;
                    Stop();
                    // As in Unity, a coroutine waiting on this one resumes at once.
                    if (waiter != null && waiter.waitingFor == this && !waiter.done) waiter.Advance();
                    return;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { stack.Push(nested); continue; }
                if (yielded is Coroutine inner) inner.waiter = this;
                waitingFor = yielded;
                readyFrame = FrameDriver.frameCount + 1;
                if (yielded is WaitForSeconds w) readyTime = FrameDriver.time + w.seconds;
                return;
            }
        }
    }
}
