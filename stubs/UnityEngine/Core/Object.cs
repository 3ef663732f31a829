// Stand-in for UnityEngine.Object (engine not available here): names, Instantiate, Destroy and the "== null" of destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;

        [NonSerialized] readonly int id = ++lastId;
        [NonSerialized] string objName = "";
        // True once the object is gone (end of frame after Destroy); it then compares equal to null.
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool dying;

        public string name
        {
            get { return this is Component c ? c.gameObject.objName : objName; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.objName = value;
                }
                else
                {
                    objName = value;
                }
            }
        }

        public int GetInstanceID()
        {
            return id;
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, false, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Clone(original, parent, instantiateInWorldSpace, null, Quaternion.identity);
        }

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj != null && !obj.dying)
            {
                obj.dying = true;
                EngineLoop.dying.Add(obj);
            }
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                EngineLoop.timedDestroys.Add(new KeyValuePair<double, Object>(Time.now + t, obj));
            }
        }

        // Only root objects (or components on them) are kept, as in Unity.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Components of active objects; Behaviours only when enabled.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            // Only components are searched here, so asking for GameObject or any other
            // non-component type always gives an empty array. Unity also returns active
            // GameObjects and loaded non-component objects of the type.
            foreach (Component c in EngineLoop.comps)
            {
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        // Sends OnDisable/OnDestroy and marks the object (and for a GameObject its whole tree) destroyed.
        internal static void Kill(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            // A Transform passed on its own falls through every branch and is neither destroyed
            // nor reported. Unity logs an error and asks for Destroy on the GameObject instead.
            if (obj is GameObject go)
            {
                foreach (Component c in go.components.ToArray())
                {
                    KillComponent(c);
                }
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Kill(child.gameObject);
                }
                go.destroyed = true;
                go.inScene = false;
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
            }
            else if (obj is Component c && !(obj is Transform))
            {
                KillComponent(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Component))
            {
                obj.destroyed = true;
            }
        }

        static void KillComponent(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (c.live)
            {
                c.live = false;
                if (m == null)
                {
                    c.EngineEnabled(false);
                }
                else
                {
                    m.Send("OnDisable", null);
                }
            }
            if (m != null)
            {
                m.StopAllCoroutines();
                if (m.awoken)
                {
                    m.Send("OnDestroy", null);
                }
            }
            c.destroyed = true;
        }

        // Instantiate: copies the object (with its whole tree for a GameObject or a component), then brings it into the scene.
        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = asset;
                CopyFields(original, asset, map);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (position != null)
            {
                t.SetParent(parent, false);
                t.position = position.Value;
                t.rotation = rotation;
            }
            else if (parent == null || worldStays)
            {
                Vector3 p = source.transform.position;
                Quaternion r = source.transform.rotation;
                t.SetParent(parent, false);
                t.position = p;
                t.rotation = r;
            }
            else
            {
                t.SetParent(parent, false);
            }
            GameObject.Spawn(new List<GameObject> { copy });
            return (Object)map[original];
        }

        // Builds the copied objects and components (outside the scene), then copies the components' fields.
        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            List<Component> made = new List<Component>();
            GameObject copy;
            GameObject.building++;
            try
            {
                copy = CopyObjects(source, map, made);
            }
            finally
            {
                GameObject.building--;
            }
            foreach (Component c in made)
            {
                CopyFields(c, map[c], map);
            }
            return copy;
        }

        static GameObject CopyObjects(GameObject source, Dictionary<object, object> map, List<Component> made)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.self = source.self;
            map[source] = go;
            foreach (Component c in source.components)
            {
                map[c] = go.AddComponent(c.GetType());
                made.Add(c);
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObjects(child.gameObject, map, made).transform.SetParent(go.transform, false);
            }
            return go;
        }

        // Field copy rules: stand-in types copy every instance field but [NonSerialized] ones; game types copy public and
        // [SerializeField] fields (not readonly) of the kinds Unity serializes. Delegates are never copied.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !Copied(f.FieldType))
                    {
                        continue;
                    }
                    if (!engine && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)))
                    {
                        continue;
                    }
                    f.SetValue(to, CloneValue(f.GetValue(from), map));
                }
            }
        }

        static bool Copied(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Copied(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Copied(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly
                || t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            // Through this map, a plain object referenced from several fields stays one shared
            // instance in the copy. Unity's serializer gives each field its own copy of a custom
            // serializable class.
            if (map.TryGetValue(v, out object done))
            {
                return done;
            }
            if (v is Object)
            {
                return v;
            }
            Type t = v.GetType();
            if (v is Array a)
            {
                Array b = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = b;
                for (int i = 0; i < a.Length; i++)
                {
                    b.SetValue(CloneValue(a.GetValue(i), map), i);
                }
                return b;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                map[v] = l;
                foreach (object e in list)
                {
                    l.Add(CloneValue(e, map));
                }
                return l;
            }
            object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
    }
}
