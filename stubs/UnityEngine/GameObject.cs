// Stands in for the Unity engine: GameObject, Component, Transform and RectTransform
// (hierarchy, activation, components; every GameObject's transform is a RectTransform).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [field: NotCopied] public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public sealed class GameObject : Object
    {
        [NotCopied] internal readonly List<Component> components = new List<Component>();
        [NotCopied] internal bool activeSelfField = true;
        [NotCopied] internal bool isAsset;      // a prefab kept outside the scene (see FrameDriver.CreatePrefab)
        [NotCopied] bool destroying;
        readonly RectTransform rectTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives a plain Transform to
            // objects that are not UI elements.
            rectTransform = new RectTransform();
            rectTransform.gameObject = this;
            components.Add(rectTransform);
            if (inScene) FrameDriver.roots.Add(this);
        }

        public Transform transform { get { return rectTransform; } }

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfField) return false;
                Transform parent = rectTransform.parentField;
                return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (was && !now) Deactivate(this);
            else if (!was && now) Activate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return rectTransform;
            // RequireComponent and DisallowMultipleComponent are not consulted here, whereas Unity
            // adds the required components and refuses a disallowed duplicate.
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy && !FrameDriver.IsBuildingScene) WakeAndEnable(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found && !c.destroyed) return found;
            return default(T);
        }

        /// <summary>Puts a freshly copied, not yet placed object under parent (or among the scene roots).</summary>
        internal void Attach(Transform parent)
        {
            rectTransform.parentField = parent;
            if (parent != null) parent.children.Add(rectTransform);
            else FrameDriver.roots.Add(this);
        }

        // ---- lifecycle -------------------------------------------------------------------

        static void WakeAndEnable(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (!b.awoken)
            {
                b.awoken = true;
                FrameDriver.Call(b, LifecycleMethods.For(b).awake);
            }
            if (b.enabledField && !b.live && !b.destroyed && go.activeInHierarchy)
            {
                b.live = true;
                FrameDriver.Call(b, LifecycleMethods.For(b).onEnable);
            }
        }

        static void DisableLive(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            if (b is MonoBehaviour mb) mb.StopAllCoroutinesInternal();
            FrameDriver.Call(b, LifecycleMethods.For(b).onDisable);
        }

        /// <summary>Awake (first time) and OnEnable for every behaviour that is now active in hierarchy.</summary>
        internal static void Activate(GameObject go)
        {
            if (FrameDriver.IsBuildingScene || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b && !b.destroyed) WakeAndEnable(b);
            }
            foreach (Transform child in go.rectTransform.children.ToArray())
                if (!child.destroyed && child.parentField == go.rectTransform) Activate(child.gameObject);
        }

        /// <summary>OnDisable (and coroutines stopped) for every live behaviour no longer active in hierarchy.</summary>
        internal static void Deactivate(GameObject go)
        {
            if (go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && !b.destroyed) DisableLive(b);
            foreach (Transform child in go.rectTransform.children.ToArray())
                if (!child.destroyed && child.parentField == go.rectTransform) Deactivate(child.gameObject);
        }

        internal void DestroyGameObject()
        {
            if (destroying || destroyed) return;
            var all = new List<GameObject>();
            CollectSubtree(this, all);
            foreach (GameObject g in all) g.destroying = true;
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b) DisableLive(b);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.awoken) FrameDriver.Call(b, LifecycleMethods.For(b).onDestroy);
            Transform parent = rectTransform.parentField;
            if (parent != null) parent.children.Remove(rectTransform);
            else FrameDriver.roots.Remove(this);
            rectTransform.parentField = null;
            foreach (GameObject g in all) g.MarkDestroyed();
        }

        internal void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                DisableLive(b);
                if (b.awoken) FrameDriver.Call(b, LifecycleMethods.For(b).onDestroy);
            }
            if (c is MonoBehaviour mb) mb.StopAllCoroutinesInternal();
            components.Remove(c);
            c.destroyed = true;
        }

        /// <summary>Marks the object and its components destroyed without any callback (also used by FrameDriver.Reset).</summary>
        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) mb.StopAllCoroutinesInternal();
            }
        }

        internal static void CollectSubtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.rectTransform.children) CollectSubtree(child.gameObject, into);
        }
    }

    public class Transform : Component
    {
        [NotCopied] internal Transform parentField;
        [NotCopied] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionField;
        Vector3 localScaleField = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return parentField; } set { SetParent(value, true); } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (IsNull(parent)) parent = null;
            if (parent == parentField) return;
            for (Transform p = parent; p != null; p = p.parentField)
                if (p == this) { Debug.LogError("Cannot make a transform a child of itself or of its descendants."); return; }
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPosition = position, worldScale = lossyScale;

            if (parentField != null) parentField.children.Remove(this);
            else FrameDriver.roots.Remove(go);
            parentField = parent;
            if (parent != null) parent.children.Add(this);
            else if (!go.isAsset) FrameDriver.roots.Add(go);

            if (worldPositionStays)
            {
                position = worldPosition;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScaleField = new Vector3(SafeDiv(worldScale.x, ps.x), SafeDiv(worldScale.y, ps.y), SafeDiv(worldScale.z, ps.z));
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive && !nowActive) GameObject.Deactivate(go);
            else if (!wasActive && nowActive) GameObject.Activate(go);
        }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public void SetAsLastSibling() { MoveSibling(true); }
        public void SetAsFirstSibling() { MoveSibling(false); }

        void MoveSibling(bool last)
        {
            if (parentField != null) Move(parentField.children, this, last);
            else if (!gameObject.isAsset) Move(FrameDriver.roots, gameObject, last);
        }

        static void Move<T>(List<T> list, T item, bool last) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i < 0) return;
            list.RemoveAt(i);
            if (last) list.Add(item); else list.Insert(0, item);
        }

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }

        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

        /// <summary>
        /// Internal in this stub, though public in Unity, so game code cannot read it here.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }

        // The world position last set, returned as is while nothing it depends on has changed, so that
        // `position = target` is followed by `position == target` despite float rounding.
        [NotCopied] bool cacheValid;
        [NotCopied] Vector3 cachedWorld, cachedLocal, cachedParentPosition, cachedParentScale;
        [NotCopied] Transform cachedParent;

        /// <summary>World position (no rotation is modelled: parent position + parent scale * local position).</summary>
        public Vector3 position
        {
            get
            {
                if (parentField == null) return localPositionField;
                Vector3 pp = parentField.position, ps = parentField.lossyScale;
                if (cacheValid && ReferenceEquals(cachedParent, parentField) && Same(cachedLocal, localPositionField)
                    && Same(cachedParentPosition, pp) && Same(cachedParentScale, ps)) return cachedWorld;
                return pp + Vector3.Scale(ps, localPositionField);
            }
            set
            {
                if (parentField == null) { localPositionField = value; return; }
                Vector3 pp = parentField.position, ps = parentField.lossyScale, d = value - pp;
                localPositionField = new Vector3(SafeDiv(d.x, ps.x), SafeDiv(d.y, ps.y), SafeDiv(d.z, ps.z));
                cacheValid = true;
                cachedWorld = value;
                cachedLocal = localPositionField;
                cachedParent = parentField;
                cachedParentPosition = pp;
                cachedParentScale = ps;
            }
        }

        static bool Same(Vector3 a, Vector3 b) { return a.x.Equals(b.x) && a.y.Equals(b.y) && a.z.Equals(b.z); }

        /// <summary>Rotation is not modelled, so up is always world up.</summary>
        public Vector3 up { get { return Vector3.up; } }

        static float SafeDiv(float a, float b) { return b == 0f ? 0f : a / b; }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        Vector2 sizeDeltaField = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 sizeDelta { get { return sizeDeltaField; } set { sizeDeltaField = value; } }

        /// <summary>Anchors are not modelled, so the size is the sizeDelta on that axis.</summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDeltaField.x = size; else sizeDeltaField.y = size;
        }
    }
}
