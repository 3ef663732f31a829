using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game's shared services that work without a scene.
public class ServicesTests : GameTest
{
    [Fact]
    public void ConfigTablesLoadAndAnswerById()
    {
        CfgController cfg = new CfgController();
        cfg.LoadAllCfg();
        Assert.Equal(100, cfg.ReadPlayerCfg("2").Value);
        Assert.Equal(22, cfg.dicPlayerSkill.Count);
        Assert.NotNull(cfg.ReadTipsCfg("1"));
        Assert.Null(cfg.ReadWeaponCfg("no such id"));
    }

    [Fact]
    public void MessagesReachListenersUntilRemoved()
    {
        int calls = 0;
        System.Action listener = () => calls++;
        SendMessageCenter.AddMessageListener(E_MessageType.GoldListener, listener);
        SendMessageCenter.SendMessage(E_MessageType.GoldListener);
        SendMessageCenter.SendMessage(E_MessageType.PlayerStateListener);
        SendMessageCenter.RemoveMessageListener(E_MessageType.GoldListener, listener);
        SendMessageCenter.SendMessage(E_MessageType.GoldListener);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void PoolReusesAReturnedObject()
    {
        string root = Path.Combine(saveDir, "Resources");
        Directory.CreateDirectory(Path.Combine(root, "GamePrefabs/QXPrefab"));
        File.WriteAllText(Path.Combine(root, "GamePrefabs/QXPrefab/Spark.prefab"), "Spark\n");
        string old = EngineLoop.ResourcesRoot;
        EngineLoop.ResourcesRoot = root;
        try
        {
            GameObject first = ObjectPool.instance.Get("QXPrefab/Spark", Vector3.zero, Quaternion.identity);
            ObjectPool.instance.Return(first);
            Assert.False(first.activeSelf);
            GameObject again = ObjectPool.instance.Get("QXPrefab/Spark", Vector3.one, Quaternion.identity);
            Assert.Same(first, again);
            Assert.True(again.activeSelf);
            Assert.Equal(Vector3.one, again.transform.position);
            Assert.NotSame(first, ObjectPool.instance.Get("QXPrefab/Spark", Vector3.zero, Quaternion.identity));
        }
        finally
        {
            EngineLoop.ResourcesRoot = old;
        }
    }

    [Fact]
    public void ChildrenAreFoundByNameAndByPath()
    {
        GameObject root = new GameObject("Player");
        GameObject model = new GameObject("PlayerModel");
        model.transform.SetParent(root.transform);
        GameObject gun = new GameObject("GunEneity");
        gun.transform.SetParent(model.transform);
        gun.SetActive(false);
        Assert.Same(gun.transform, GameTool.FindTheChild(root, "GunEneity"));
        Assert.Same(gun.transform, GameTool.GetTheChildComponent<Transform>(root, "PlayerModel/GunEneity"));
        Assert.Null(GameTool.FindTheChild(root, "BackGun"));
    }

    [Fact]
    public void UserDataIsSavedAndLoadedAgain()
    {
        DataManager first = new GameObject("UnitySingletonObj").AddComponent<DataManager>();
        Assert.True(File.Exists(Path.Combine(saveDir, "UserData.json")));
        first.userData.level = 6;
        first.userData.gold = 42;
        first.userData.skillList = new List<string> { "3", "7" };
        first.SaveUserData();
        DataManager second = new GameObject("Other").AddComponent<DataManager>();
        Assert.Equal(6, second.userData.level);
        Assert.Equal(42, second.userData.gold);
        Assert.Equal(new List<string> { "3", "7" }, second.userData.skillList);
    }
}
