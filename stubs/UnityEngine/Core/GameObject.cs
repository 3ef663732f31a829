// Stand-in for UnityEngine's GameObject (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Above zero while the loader or Instantiate builds objects outside the scene (no messages, not found by Find).
        internal static int building;

        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform tr;
        [NonSerialized] internal bool self = true;
        [NonSerialized] internal bool inScene;
        [NonSerialized] internal bool keep;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            if (building == 0)
            {
                Spawn(new List<GameObject> { this });
            }
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public Transform transform
        {
            get { return tr; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return self; }
        }

        public bool activeInHierarchy
        {
            get { return inScene && ActiveChain; }
        }

        // Active by its own flag and its parents' (prefab assets too, for component lookups).
        internal bool ActiveChain
        {
            get { return self && (tr.parent == null || tr.parent.gameObject.ActiveChain); }
        }

        public void SetActive(bool value)
        {
            if (self != value)
            {
                self = value;
                if (inScene)
                {
                    RefreshTree(this);
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // A RectTransform replaces the object's Transform, as in Unity.
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (!componentType.IsInstanceOfType(tr))
                {
                    Transform t = (Transform)Activator.CreateInstance(componentType, true);
                    t.go = this;
                    t.TakeOver(tr);
                    tr.destroyed = true;
                    components[0] = t;
                    tr = t;
                    if (inScene)
                    {
                        EngineLoop.comps.Add(t);
                        t.Refresh();
                    }
                }
                return tr;
            }
            // RequireComponent attributes on the type are ignored here, so no required component
            // is added alongside it as Unity would add one.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (inScene)
            {
                EngineLoop.comps.Add(c);
                c.Refresh();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !ActiveChain)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in tr.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                if (t.gameObject.ActiveChain && t.gameObject.GetComponent<T>() is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        // Calls the method on every script of this object; nothing happens when none has it or the object is inactive.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            // A method name that no script has is skipped silently here, while Unity's SendMessage
            // by default logs an error that the message has no receiver.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour m && !m.destroyed)
                {
                    m.Send(methodName, value);
                }
            }
        }

        // Active objects only. "a/b" matches b under a; a leading "/" means a root.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.Matches(parts, rooted) && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        bool Matches(string[] parts, bool rooted)
        {
            Transform t = tr;
            for (int i = parts.Length - 1; i >= (rooted ? 1 : 0); i--)
            {
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return !rooted || t == null;
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        /// <summary>
        /// An undefined tag only finds nothing here. Unity throws for a tag that is not defined,
        /// both in this method and through FindWithTag and FindGameObjectWithTag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }

        // Brings trees built outside the scene into it: all are findable first, then they get Awake/OnEnable.
        internal static void Spawn(List<GameObject> roots)
        {
            foreach (GameObject root in roots)
            {
                Register(root);
            }
            foreach (GameObject root in roots)
            {
                RefreshTree(root);
            }
        }

        static void Register(GameObject go)
        {
            go.inScene = true;
            EngineLoop.objects.Add(go);
            EngineLoop.comps.AddRange(go.components);
            foreach (Transform child in go.tr.children)
            {
                Register(child.gameObject);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                c.Refresh();
            }
            foreach (Transform child in go.tr.children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }
    }
}
