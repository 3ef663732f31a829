// Stand-in for UnityEngine's Component and Behaviour (engine not available here).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;
        // Active in the scene and enabled: gets frame messages / EngineUpdate.
        [NonSerialized] internal bool live;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.tr; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return go.tag == tag;
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }

        // Called once a frame, after Update, on live components that are not scripts.
        protected internal virtual void EngineUpdate()
        {
        }

        // Called when the object first becomes active, for components that are not scripts.
        protected internal virtual void EngineAwake()
        {
        }

        // Called when a component that is not a script goes live (on) or stops being live (enabled and active).
        protected internal virtual void EngineEnabled(bool on)
        {
        }

        // Sends Awake on first activation, then OnEnable/OnDisable when the live state changes.
        internal void Refresh()
        {
            if (destroyed)
            {
                return;
            }
            MonoBehaviour m = this as MonoBehaviour;
            if (!awoken && go.activeInHierarchy)
            {
                awoken = true;
                if (m != null)
                {
                    m.Send("Awake", null);
                }
                else
                {
                    EngineAwake();
                }
            }
            bool active = go.activeInHierarchy;
            bool on = active && !destroyed && (!(this is Behaviour b) || b.on);
            if (on == live)
            {
                return;
            }
            live = on;
            if (m == null)
            {
                EngineEnabled(on);
            }
            else if (on)
            {
                m.Send("OnEnable", null);
            }
            else
            {
                m.Send("OnDisable", null);
                if (!active)
                {
                    m.StopAllCoroutines();
                }
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    Refresh();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return on && go.activeInHierarchy; }
        }
    }
}
