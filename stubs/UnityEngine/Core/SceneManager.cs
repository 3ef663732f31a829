// Stand-in for UnityEngine.SceneManagement (engine not available here): scenes are files in EngineLoop.ScenesRoot.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

        public static Scene GetActiveScene()
        {
            return active;
        }

        // As in Unity, the new scene comes at the start of the next frame.
        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!File.Exists(ScenePath(sceneName)))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation(sceneName);
            loads.Add(op);
            return op;
        }

        static string ScenePath(string sceneName)
        {
            return Path.Combine(EngineLoop.ScenesRoot, sceneName + ".scene");
        }

        // At the start of a frame: a pending load reports 0.9, and once its activation is allowed it replaces the scene.
        internal static void Update()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                op.progress = 0.9f;
                if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    Activate(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
        }

        // Destroys every root object not kept by DontDestroyOnLoad, then builds the scene file.
        static void Activate(string sceneName)
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep)
                {
                    Object.Kill(go);
                }
            }
            EngineLoop.Cleanup();
            active.name = sceneName;
            Time.levelStart = Time.now;
            GameObject.Spawn(SceneFile.Load(ScenePath(sceneName)));
        }

        internal static void Forget()
        {
            loads.Clear();
            active = default(Scene);
        }
    }
}
