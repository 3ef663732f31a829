// Stand-in for UnityEngine.Events (UnityAction, UnityEvent) (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added from code; not serialized, so Instantiate does not copy them.
    public class UnityEvent
    {
        [System.NonSerialized]
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        /// <summary>
        /// Clears every listener, whereas Unity's RemoveAllListeners keeps persistent listeners set
        /// in the inspector, which this stub does not have.
        /// </summary>
        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public abstract class UnityEvent<T0>
    {
        [System.NonSerialized]
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
