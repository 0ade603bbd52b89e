// Stands in for the Unity engine: UnityEvent and UnityAction (UnityEngine.Events).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        /// <summary>
        /// The copy Instantiate gives a copied component: a new event with the same listeners, where a
        /// listener whose target is inside the copied hierarchy is pointed at the copy (as Unity does with
        /// listeners set up in the editor).
        /// </summary>
        internal abstract UnityEventBase CloneRemapped(Dictionary<object, object> map);
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call)
        {
            listeners.RemoveAll(l => l.Equals(call));
        }

        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>Calls the listeners registered when Invoke starts, in the order they were added.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }

        internal override UnityEventBase CloneRemapped(Dictionary<object, object> map)
        {
            var copy = (UnityEvent)System.Activator.CreateInstance(GetType(), true);
            foreach (UnityAction call in listeners) copy.listeners.Add((UnityAction)Object.RemapDelegate(call, map));
            return copy;
        }
    }
}
