/*
 * Drives level building two ways. Scene tests click StartBtn or BackToLevelBtn, or load the close
 * scene, then check the rooms under MapCon, their level, the boss room and the player's place and
 * camera. Table tests build a MapClass by hand, from the loaded config or LevelOneMap, and call
 * ReMapIDs, GetMapData or DecorMap directly. They check room types over many random draws, cells,
 * props and walls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A new run and Continue reach a level that MapCon builds from the tables.
public class LevelTests : GameTest
{
    const string Start = "MainCanvas(Clone)/Normal/StartUi(Clone)/";
    const string Loading = "MainCanvas(Clone)/Normal/LoadingAnimUi(Clone)";

    static List<SmallClose> Rooms()
    {
        // Only rooms under MapCon count.
        return Find("MapCon").GetComponentsInChildren<SmallClose>().ToList();
    }

    // The one player stands in the START room and the camera follows it.
    static void AssertPlayerInStartRoom()
    {
        PlayerController[] players = Object.FindObjectsOfType<PlayerController>();
        Assert.Single(players);
        Transform player = players[0].transform;
        // The player sits at the scene root, not under a room.
        Assert.Null(player.parent);
        SmallClose start = Rooms().Single(r => r.Mdatas.CloseType == "START");
        // Within one unit of START's centre on x and z; height is not checked.
        Assert.True(Mathf.Abs(player.position.x - start.transform.position.x) < 1 && Mathf.Abs(player.position.z - start.transform.position.z) < 1);
        Assert.Same(player, Find("Main Camera").GetComponent<CameraCon>().Target);
    }

    [Fact]
    public void NewRunLoadsAndBuildsCloseOne()
    {
        StartGame();
        Click(Start + "StartBtn");
        // The level pref is already 1 right after the click, before any load.
        Assert.Equal(1, PlayerPrefs.GetInt("Close"));
        Find("MainCanvas(Clone)/Normal/PlayerUi(Clone)");
        Assert.Equal("1 - 1", TextAt(Loading + "/LevelText"));
        // At 0.5 s the start scene is still active. By 1.5 s the level scene has replaced it and
        // the loading panel is gone.
        EngineLoop.Run(0.5f);
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        EngineLoop.Run(1);
        Assert.Equal("CloseScene", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find(Loading));

        List<SmallClose> rooms = Rooms();
        Assert.Equal(4, rooms.Count);
        Assert.All(rooms, r => Assert.Equal(1, r.Mdatas.Levels));
        Assert.Single(rooms, r => r.Mdatas.CloseType == "BOSS");
        Find("MapCon/CloseObj_4");
        Assert.Equal(3, Object.FindObjectsOfType<PartSend>().Length);
        Assert.NotEmpty(rooms.Single(r => r.Mdatas.CloseType == "BOSS").enemyClasses);
        // FindObjectsOfType skips inactive objects, so an empty result with a non-empty boss room
        // means every enemy still sleeps.
        Assert.Empty(Object.FindObjectsOfType<EnemyCon>());
        AssertPlayerInStartRoom();
    }

    [Fact]
    public void ContinueBuildsTheSavedLevel()
    {
        Directory.CreateDirectory(saveDir);
        // A save naming level 7 makes Continue build level 7 with five rooms.
        File.WriteAllText(Path.Combine(saveDir, "UserData.json"), "{\"level\":7}");
        StartGame();
        Click(Start + "BackToLevelBtn");
        EngineLoop.Run(1.5f);
        Assert.Equal(7, PlayerPrefs.GetInt("Close"));
        List<SmallClose> rooms = Rooms();
        Assert.Equal(5, rooms.Count);
        Assert.All(rooms, r => Assert.Equal(7, r.Mdatas.Levels));
        AssertPlayerInStartRoom();
    }

    [Fact]
    public void TheNextLevelMovesTheSamePlayer()
    {
        StartGame();
        Click(Start + "StartBtn");
        EngineLoop.Run(1.5f);
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        // The next load reads the pref, so changing it to 9 picks the next level.
        PlayerPrefs.SetInt("Close", 9);
        Singleton<SceneController>.Instance.LoadCloseScene();
        EngineLoop.Run(1.5f);
        Assert.All(Rooms(), r => Assert.Equal(9, r.Mdatas.Levels));
        // The same PlayerController survives the reload and is moved to the new START.
        Assert.Same(player, Object.FindObjectOfType<PlayerController>());
        AssertPlayerInStartRoom();
    }

    [Fact]
    public void RoomTypesFollowTheLevelRow()
    {
        CfgController cfg = Singleton<CfgController>.Instance;
        cfg.LoadAllCfg();
        MapClass map = new GameObject("Map").AddComponent<MapClass>();
        map.MapData = cfg.dicMap;
        map.Close = cfg.ReadClose("5");
        // The types are drawn at random, so 200 draws check every rule.
        for (int n = 0; n < 200; n++)
        {
            List<string> types = map.ReMapIDs().Select(id => cfg.dicMap[id.ToString()].CloseType).ToList();
            Assert.Equal(5, types.Count);
            Assert.Single(types, t => t == "START");
            Assert.Single(types, t => t == "BOSS");
            // At most one market and at most one rewards room.
            Assert.True(types.Count(t => t == "MARKETS") <= 1 && types.Count(t => t == "REWARDS") <= 1);
        }
    }

    [Fact]
    public void DataRowsBecomeCellsAndStacks()
    {
        MapClass map = LevelOneMap();
        map.MapData = new Dictionary<string, Map> { { "1", new Map { Levels = 1, CloseType = "REWARDS", Enemy = "", Data = new List<string> { "1+1,1+S3", "*1*,1" } } } };
        map.CubeBlue1 = new Material();
        map.GetMapData(new[] { 1 });

        SmallClose room = map.smallcloseDic[1];
        // These two data rows give a room of size (2,0,2) with 4 base boxes, 5 cubes, prop 3 and 8
        // air walls.
        Assert.Equal(new Vector3(2, 0, 2), room.Size);
        Assert.Equal(4, room.BaseBoxes.Count);
        Transform[] cubes = room.GetComponentsInChildren<Transform>().Where(t => t.name == "DefaultCube(Clone)(Clone)").ToArray();
        Assert.Equal(5, cubes.Length);
        Assert.Contains(cubes, c => c.position == new Vector3(0, 2, 2));
        PropScript prop = room.GetComponentInChildren<PropScript>();
        Assert.Equal("3", prop.PropId);
        Assert.Equal(new Vector3(2, 2 - 0.952381f, 2), prop.transform.position);
        Assert.Equal(8, room.GetComponentsInChildren<CloseAirWall>().Length);
    }

    // Decoration beside each of a room's four sides skips an empty random draw and the player cell once a player exists.
    [Fact]
    public void DecorationSkipsEmptyDrawsAndAPlacedPlayer()
    {
        MapClass map = LevelOneMap();
        map.MapData = new Dictionary<string, Map> { { "1", new Map { Levels = 1, CloseType = "REWARDS", Enemy = "", Data = new List<string> { "1" } } } };
        map.GetMapData(new[] { 1 });
        CfgController cfg = Singleton<CfgController>.Instance;
        // E maps to an empty value and RE draws only from E, so every random draw is empty.
        cfg.dicKeyMap["E"] = new KeyMappingCfg { Value = "" };
        cfg.dicKeyMap["RE"] = new KeyMappingCfg { Value = "RandomObject", IDvalues = "E" };
        cfg.dicDecorMap["D"] = new DecorMap { Datas = new List<string> { "RE+1,P+1" } };
        map.Close.DecorID = "D";
        // Once an object named Player exists, the P cell is skipped too.
        new GameObject("Player");
        map.DecorMap();
        // With both cells skipped, only 8 cubes remain.
        Assert.Equal(8, map.smallcloseDic[1].GetComponentsInChildren<Transform>().Count(t => t.name == "DefaultCube(Clone)"));
    }
}
