/*
 * Base class for the engine tests. The constructor and Dispose put the engine in a known state,
 * and a fresh temp folder serves as the save location per test instance, removed afterwards. The
 * helpers find active objects by hierarchy path and fail with the path when one is absent. They
 * drive UI by calling the pointer handlers on that object directly, then run one frame so the
 * handlers' effects land. Test parallelism is off for the assembly, since EngineLoop, the time
 * scale and the singletons are shared by all tests.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine with a fresh save folder; the helpers do what the host's commands do.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// "N" formats the Guid as 32 hex digits without dashes, so each instance gets its own folder.
    /// </summary>
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineLoop.Reset();
        // A test that pauses leaves timeScale at 0, so it is reset here.
        Time.timeScale = 1;
        // Points saves at the fresh folder.
        Application.persistentDataPath = saveDir;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        // The folder exists only if something was saved or a test created it.
        if (Directory.Exists(saveDir))
        {
            Directory.Delete(saveDir, true);
        }
    }

    // As the host starts: StartScene and one frame.
    protected static void StartGame()
    {
        SceneManager.LoadScene("StartScene");
        EngineLoop.Frame();
    }

    protected static GameObject Find(string path)
    {
        // GameObject.Find sees only active objects, so an inactive one fails here too.
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "no active object at " + path);
        return go;
    }

    protected static void Click(string path)
    {
        // Every click handler on the object gets one event with no event system.
        foreach (IPointerClickHandler h in Find(path).GetComponents<IPointerClickHandler>())
        {
            h.OnPointerClick(new PointerEventData(null));
        }
        EngineLoop.Frame();
    }

    protected static void Press(string path, bool down)
    {
        foreach (Component c in Find(path).GetComponents<Component>())
        {
            // Down calls only down handlers, and up calls only up handlers.
            if (down && c is IPointerDownHandler d)
            {
                d.OnPointerDown(new PointerEventData(null));
            }
            else if (!down && c is IPointerUpHandler u)
            {
                u.OnPointerUp(new PointerEventData(null));
            }
        }
        EngineLoop.Frame();
    }

    // A MapClass set up as CloseScene's MapCon is, for level 1, before it builds any room.
    protected static MapClass LevelOneMap()
    {
        CfgController cfg = Singleton<CfgController>.Instance;
        cfg.LoadAllCfg();
        // The level pref is set to 1 before the map data is read.
        PlayerPrefs.SetInt("Close", 1);
        MapClass map = new GameObject("Map").AddComponent<MapClass>();
        map.SetMapData(out map.MapData);
        map.Close = cfg.ReadClose("1");
        map.CloseObj = Resources.Load<GameObject>("GamePrefabs/ObjectMap/CloseObj");
        // An instance rather than the asset, so room cubes are clones of a clone, named
        // "DefaultCube(Clone)(Clone)".
        map.OriCube_obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/DefaultCube"));
        map.Grounds = new[] { Resources.Load<GameObject>("GamePrefabs/ObjectMap/Ground") };
        return map;
    }

    protected static string TextAt(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }
}
