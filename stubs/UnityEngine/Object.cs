// Stands in for the Unity engine: UnityEngine.Object with Unity's null semantics, Destroy and
// Instantiate (deep copy of a GameObject hierarchy with references remapped to the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Marks engine bookkeeping fields that Instantiate must not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NotCopiedAttribute : Attribute { }

    public class Object
    {
        [NotCopied] internal bool destroyed;

        public virtual string name { get; set; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        // A destroyed Object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Destroys at once: the object leaves the hierarchy, gets OnDisable/OnDestroy, and its coroutines stop.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            // Unity delays the actual destruction to the end of the current frame, but this stub
            // applies it at once, so the object already compares equal to null right after the
            // call.
            if (obj is GameObject go) go.DestroyGameObject();
            else if (obj is Transform t) Debug.LogError("Can't destroy Transform component of '" + t.gameObject.name + "'.");
            else if (obj is Component c) c.gameObject.DestroyComponent(c);
            else obj.destroyed = true;
        }

        /// <summary>Copies original's GameObject with children and components under parent (local values kept).</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            // Unity can also instantiate other Object types, such as ScriptableObjects, but here
            // anything that is neither a GameObject nor a Component throws.
            if (source == null) throw new ArgumentException("Instantiate supports GameObjects and Components only.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.Attach(IsNull(parent) ? null : parent);
            if (copy.activeInHierarchy) GameObject.Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.activeSelfField = source.activeSelfField;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentField = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                // Every instance field without NotCopied is copied, private and non-serialized
                // ones included, whereas Unity's Instantiate copies only serialized fields and
                // leaves the rest at their constructor defaults.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NotCopiedAttribute), false)) continue;
                    object value = f.GetValue(from);
                    if (value is Coroutine) value = null;                       // runtime handles are not copied
                    else if (IsKeptCollection(value)) continue;                 // e.g. dictionaries: the copy keeps its own
                    f.SetValue(to, Remap(value, map));
                }
            }
        }

        static bool IsKeptCollection(object value)
        {
            return value is ICollection && !(value is Array) && !(value is IList);
        }

        /// <summary>References into the copied hierarchy point at the copies; lists, arrays and events are copied.</summary>
        internal static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object m) ? m : value;
            if (value is UnityEventBase e) return e.CloneRemapped(map);
            // Plain delegates are carried over here, rebound to the copies, while Unity does not
            // serialize them, so its clones start without them.
            if (value is Delegate d) return RemapDelegate(d, map);
            if (value is Array a)
            {
                var arr = (Array)a.Clone();
                for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                return arr;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            return value;
        }

        internal static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Delegate one = single;
                if (single.Target is Object target && map.TryGetValue(target, out object newTarget))
                    one = Delegate.CreateDelegate(single.GetType(), newTarget, single.Method);
                result = Delegate.Combine(result, one);
            }
            return result;
        }
    }
}
