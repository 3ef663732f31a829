// Stand-in for UnityEngine's MonoBehaviour (engine not available here): messages by reflection, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        [NonSerialized] internal bool started;
        [NonSerialized] MethodInfo[] frame;

        // The script's method of that name with at most one parameter, at any access level, most derived first.
        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
            {
                methods[type] = byName = new Dictionary<string, MethodInfo>();
            }
            if (!byName.TryGetValue(name, out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                byName[name] = found;
            }
            return found;
        }

        // Calls a message if the script has it; an exception is logged and the caller goes on.
        internal object Send(string name, object arg)
        {
            MethodInfo m = Method(GetType(), name);
            return m == null ? null : Call(m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        // FixedUpdate (0), Update (1) or LateUpdate (2), looked up once per script.
        internal void Frame(int message)
        {
            if (frame == null)
            {
                frame = new[] { Method(GetType(), "FixedUpdate"), Method(GetType(), "Update"), Method(GetType(), "LateUpdate") };
            }
            if (frame[message] != null)
            {
                Call(frame[message], null);
            }
        }

        object Call(MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Runs the routine at once up to its first yield; it then goes on after each frame's Update.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            EngineLoop.routines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            return StartCoroutine((IEnumerator)Send(methodName, value));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.routines)
            {
                if (ReferenceEquals(c.owner, this))
                {
                    c.done = true;
                }
            }
        }

        // Fires with scaled time, even when the object has been deactivated meanwhile (not once it is destroyed).
        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.invokes.Add(new Invocation { owner = this, method = methodName, at = Time.now + time, repeat = repeatRate });
        }
    }

    // A pending Invoke/InvokeRepeating.
    class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double at;
        internal float repeat;
        internal bool done;
    }
}
