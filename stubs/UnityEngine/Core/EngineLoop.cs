// Stand-in for Unity's player loop (engine not available here): the host and the tests drive frames through it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> dying = new List<Object>();
        internal static readonly List<KeyValuePair<double, Object>> timedDestroys = new List<KeyValuePair<double, Object>>();

        // Raised once a frame after LateUpdate, before the end-of-frame destroys.
        public static event Action LateFrame;

        // Folders read by Resources.Load and SceneManager; by default the nearest "Resources" and "Scenes" above the program.
        public static string ResourcesRoot { get; set; } = FindUp("Resources");

        public static string ScenesRoot { get; set; } = FindUp("Scenes");

        static string FindUp(string name)
        {
            for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
            {
                if (Directory.Exists(Path.Combine(dir, name)))
                {
                    return Path.Combine(dir, name);
                }
            }
            return null;
        }

        // One frame of 0.02 s * Time.timeScale: pending scene load; Start; FixedUpdate and Physics.Step (not while
        // timeScale is 0); Update; Invokes and coroutines; EngineUpdate; LateUpdate; LateFrame; destroys.
        public static void Frame()
        {
            SceneManager.Update();
            Time.Advance();
            Starts();
            // The fixed step runs exactly once a frame whenever timeScale is above 0, each time
            // using Time.fixedDeltaTime as its step. Unity instead runs FixedUpdate and physics as
            // many times as scaled time has built up, which can be zero or several times in one
            // frame.
            if (Time.timeScale > 0)
            {
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each(0);
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = dt;
                Starts();
            }
            Each(1);
            for (int i = 0; i < invokes.Count; i++)
            {
                Invocation v = invokes[i];
                if (!v.done && !v.owner.destroyed && Time.now + 1e-5 >= v.at)
                {
                    v.at += v.repeat;
                    v.done = v.repeat <= 0;
                    v.owner.Send(v.method, null);
                }
            }
            invokes.RemoveAll(v => v.done || v.owner.destroyed);
            for (int i = 0; i < routines.Count; i++)
            {
                if (!routines[i].done && routines[i].Ready())
                {
                    routines[i].Step();
                }
            }
            routines.RemoveAll(c => c.done);
            for (int i = 0, n = comps.Count; i < n; i++)
            {
                if (comps[i].live && !(comps[i] is MonoBehaviour))
                {
                    try
                    {
                        comps[i].EngineUpdate();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            Each(2);
            try
            {
                LateFrame?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (Time.now + 1e-5 >= timedDestroys[i].Key)
                {
                    Object.Destroy(timedDestroys[i].Value);
                    timedDestroys.RemoveAt(i);
                }
            }
            for (int i = 0; i < dying.Count; i++)
            {
                Object.Kill(dying[i]);
            }
            dying.Clear();
            Cleanup();
        }

        // Runs frames for that much unscaled time.
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / 0.02); n > 0; n--)
            {
                Frame();
            }
        }

        // Sends OnApplicationPause(paused) to the scripts of active objects; pausing writes the PlayerPrefs.
        public static void Pause(bool paused)
        {
            foreach (Component c in comps.ToArray())
            {
                if (c is MonoBehaviour m && !m.destroyed && m.gameObject.activeInHierarchy)
                {
                    m.Send("OnApplicationPause", paused);
                }
            }
            if (paused)
            {
                PlayerPrefs.Save();
            }
        }

        // Destroys every object as quitting does (OnDisable, OnDestroy), and drops pending work, time, the asset cache
        // and the PlayerPrefs read so far; random numbers start again from a fixed seed. For tests.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Object.Kill(go);
                }
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.inScene = false;
            }
            foreach (Component c in comps)
            {
                c.destroyed = true;
                c.live = false;
            }
            objects.Clear();
            comps.Clear();
            routines.Clear();
            invokes.Clear();
            dying.Clear();
            timedDestroys.Clear();
            SceneManager.Forget();
            Resources.Forget();
            PlayerPrefs.Forget();
            Time.Forget();
            Random.Seed(0);
        }

        static void Starts()
        {
            for (int i = 0; i < comps.Count; i++)
            {
                if (comps[i] is MonoBehaviour m && m.live && !m.started)
                {
                    m.started = true;
                    m.Send("Start", null);
                }
            }
        }

        static void Each(int message)
        {
            for (int i = 0, n = comps.Count; i < n; i++)
            {
                if (comps[i] is MonoBehaviour m && m.live && m.started)
                {
                    m.Frame(message);
                }
            }
        }

        internal static void Cleanup()
        {
            objects.RemoveAll(o => o.destroyed);
            comps.RemoveAll(c => c.destroyed);
        }
    }
}
