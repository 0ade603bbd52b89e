// Stands in for the Unity engine: the frame loop. Unity runs this loop itself; here the host
// (a program or a test) drives it. This class is the stand-in's own API, not Unity's.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives frames for the host and tests.
    /// <para>Building a scene: call <see cref="BeginSceneBuild"/>, create GameObjects
    /// (<c>new GameObject("name")</c>, <c>go.AddComponent&lt;T&gt;()</c>,
    /// <c>go.transform.SetParent(parent, false)</c>), set fields, then call
    /// <see cref="EndSceneBuild"/>. While building, Awake/OnEnable are not called; EndSceneBuild
    /// then runs Awake+OnEnable for every active object in hierarchy order, and then all Starts,
    /// as Unity does at scene load. Outside a scene build, AddComponent on an active object runs
    /// Awake/OnEnable at once.</para>
    /// <para>Prefabs: <see cref="CreatePrefab"/> makes a GameObject kept outside the scene (no
    /// callbacks, no Update, not listed); Object.Instantiate copies it into the scene.</para>
    /// <para>Exceptions thrown by lifecycle methods and coroutines are logged (as Unity does)
    /// and collected in <see cref="Exceptions"/>.</para>
    /// </summary>
    public static class FrameDriver
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> prefabs = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static long frameCount;
        internal static double time;
        internal static float deltaTime;
        internal static float timeScale = 1f;

        /// <summary>Exceptions thrown by lifecycle methods and coroutines since the last Reset.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>True between BeginSceneBuild and EndSceneBuild.</summary>
        public static bool IsBuildingScene { get; private set; }

        /// <summary>Number of frames stepped since the last Reset.</summary>
        public static long FrameCount { get { return frameCount; } }

        public static void BeginSceneBuild() { IsBuildingScene = true; }

        /// <summary>Runs all pending Awake+OnEnable (hierarchy order), then all pending Starts.</summary>
        public static void EndSceneBuild()
        {
            IsBuildingScene = false;
            foreach (GameObject root in roots.ToArray())
                if (!root.destroyed) GameObject.Activate(root);
            RunStarts();
        }

        /// <summary>Creates a prefab: a GameObject outside the scene, to be copied by Object.Instantiate.</summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name, false);
            go.isAsset = true;
            prefabs.Add(go);
            return go;
        }

        /// <summary>
        /// One frame: time advances by deltaSeconds * Time.timeScale, then Start for behaviours that
        /// have not started, Update for every live behaviour, then waiting coroutines resume.
        /// </summary>
        public static void Step(float deltaSeconds)
        {
            frameCount++;
            deltaTime = deltaSeconds * timeScale;
            time += deltaTime;
            RunStarts();
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.destroyed || !b.live) continue;
                LifecycleMethods m = LifecycleMethods.For(b);
                if (!b.started)
                {
                    b.started = true;
                    Call(b, m.start);
                }
                if (m.update != null && b.live && !b.destroyed) Call(b, m.update);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (c.IsReady()) c.Advance();
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Forgets every object, prefab and coroutine (no callbacks) and resets time and timeScale.</summary>
        public static void Reset()
        {
            foreach (GameObject go in AllGameObjects()) go.MarkDestroyed();
            foreach (GameObject p in prefabs)
            {
                var all = new List<GameObject>();
                GameObject.CollectSubtree(p, all);
                foreach (GameObject go in all) go.MarkDestroyed();
            }
            roots.Clear();
            prefabs.Clear();
            coroutines.Clear();
            Exceptions.Clear();
            frameCount = 0;
            time = 0;
            deltaTime = 0;
            timeScale = 1f;
            IsBuildingScene = false;
            Resources.ClearCache();
        }

        /// <summary>Every live scene GameObject, active or not, in hierarchy order (depth first, roots in order).</summary>
        public static List<GameObject> AllGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots) GameObject.CollectSubtree(root, list);
            return list;
        }

        /// <summary>Every live component of type T in the scene, active or not, in hierarchy order.</summary>
        public static List<T> FindComponents<T>() where T : class
        {
            var list = new List<T>();
            foreach (GameObject go in AllGameObjects())
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed) list.Add(t);
            return list;
        }

        static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in AllGameObjects())
                foreach (Component c in go.components)
                    if (c is Behaviour b && b.live) list.Add(b);
            return list;
        }

        static void RunStarts()
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.started || b.destroyed || !b.live) continue;
                b.started = true;
                Call(b, LifecycleMethods.For(b).start);
            }
        }

        /// <summary>Calls a lifecycle method; an IEnumerator Start runs as a coroutine.</summary>
        internal static void Call(Behaviour b, MethodInfo method)
        {
            if (method == null) return;
            try
            {
                object result = method.Invoke(b, null);
                if (result is System.Collections.IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, b, method.Name); }
        }

        internal static void Report(Exception e, Object context, string where)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine("Exception in " + context?.GetType().Name + "." + where + ": " + e);
        }
    }

    public static class Time
    {
        /// <summary>Game time in seconds: the sum of the scaled steps given to FrameDriver.Step.</summary>
        public static float time { get { return (float)FrameDriver.time; } }

        public static float deltaTime { get { return FrameDriver.deltaTime; } }

        public static float timeScale { get { return FrameDriver.timeScale; } set { FrameDriver.timeScale = value; } }
    }
}
