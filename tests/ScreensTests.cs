/*
 * Tests the perk screens in two ways. Open builds a bare Player whose skillList is filled
 * directly, then shows a screen through UiManager. StartRun and Supply instead reach the screens
 * the way a run does, through a supply picked up where the player stands. Cards reads the ids of
 * the SkillItemSctipt cards under a screen's SkillList in child order, and the order checks rest
 * on that.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Perk pick (GetSkillUi) and perk drop (DropSkillUi) in a run, and the rules they rest on.
public class ScreensTests : GameTest
{
    const string Pick = "MainCanvas(Clone)/KeepAbove/GetSkillUi(Clone)";
    const string Drop = "MainCanvas(Clone)/Normal/DropSkillUi(Clone)";

    // The perks that reach into the full player (3, 7, 12, 16) are owned, so they are not offered here.
    static readonly string[] Deep = { "3", "7", "12", "16" };

    // The screen opened for a bare player that owns these perks.
    static PlayerSkill Open(E_UIID id, params string[] owned)
    {
        StartGame();
        // The owned perks go straight into skillList, without SetSkill.
        PlayerSkill skill = new GameObject("Player").AddComponent<PlayerSkill>();
        skill.skillList.AddRange(owned);
        UiManager.Instance.ShowUI(id);
        // One frame lets the screen fill its cards before Cards reads them.
        EngineLoop.Frame();
        return skill;
    }

    static string[] Cards(string screen)
    {
        return Find(screen + "/SkillList").GetComponentsInChildren<SkillItemSctipt>().Select(s => s.id).ToArray();
    }

    static PlayerSkill StartRun()
    {
        StartGame();
        Click("MainCanvas(Clone)/Normal/StartUi(Clone)/StartBtn");
        EngineLoop.Run(3);
        return Find("Player").GetComponent<PlayerSkill>();
    }

    // A supply of that id dropped where the player stands.
    static void Supply(PlayerSkill player, string supplyId)
    {
        // The supply is taken from ObjectPool at the player's position, so one second of engine
        // time is enough for the pickup to happen.
        GameObject prop = ObjectPool.instance.Get("ObjectMap/Supplies", player.transform.position, Quaternion.identity);
        prop.GetComponent<PropScript>().PropId = supplyId;
        prop.GetComponent<PropScript>().PropType = E_PropType.Supplies;
        EngineLoop.Run(1);
    }

    [Fact]
    public void IntensifySupplyOpensThePickAndTheHudShowsThePerk()
    {
        PlayerSkill skill = StartRun();
        Supply(skill, "11");
        // Supply 11 opens the pick screen with time stopped and three different perks offered.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(3, Cards(Pick).Distinct().Count());
        Click(Pick + "/SkillList/Item3");
        // Clicking a card selects it and shows its config text. Enter then adds that perk, puts
        // its icon in the HUD's first slot and lets time run again.
        string id = Find(Pick + "/SkillList/Item3").GetComponent<SkillItemSctipt>().id;
        Assert.Equal(Singleton<CfgController>.Instance.ReadPlayerSkill(id).Explain, TextAt(Pick + "/SkillExplain"));
        Click(Pick + "/EnterBtn");
        Assert.Equal(new List<string> { id }, skill.skillList);
        Image icon = Find("MainCanvas(Clone)/Normal/PlayerUi(Clone)/SkillList/Skill1").GetComponent<Image>();
        Assert.Equal(Singleton<CfgController>.Instance.ReadPlayerSkill(id).IconName, icon.sprite.name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void UnIntensifySupplyOpensTheDropOfOwnedPerks()
    {
        PlayerSkill skill = StartRun();
        skill.SetSkill("9");
        skill.SetSkill("14");
        Supply(skill, "12");
        // Supply 12 opens the drop screen instead, listing owned perks newest first. Enter with no
        // click drops the first card, here 14.
        Assert.Equal(new[] { "14", "9" }, Cards(Drop));
        Click(Drop + "/EnterBtn");
        Assert.Equal(new List<string> { "9" }, skill.skillList);
    }

    [Fact]
    public void WatchingTheAdGivesASecondPick()
    {
        PlayerSkill skill = Open(E_UIID.GetSkillUi, Deep);
        Click(Pick + "/WatchAdsBtn");
        // The ad raises the picks left to two and hides its button. After the first Enter the
        // screen stays open with fresh cards that leave out the perk just taken, and the second
        // Enter closes it at six perks.
        Assert.Equal("剩余强化次数:2", TextAt(Pick + "/GetCountText"));
        Assert.Null(GameObject.Find(Pick + "/WatchAdsBtn"));
        Click(Pick + "/EnterBtn");
        Assert.Equal(5, skill.skillList.Count);
        Assert.DoesNotContain(skill.skillList[4], Cards(Pick));
        Click(Pick + "/EnterBtn");
        Assert.Equal(6, skill.skillList.Count);
        Assert.Null(GameObject.Find(Pick));
    }

    [Fact]
    public void OffersNeverHoldOwnedPerksAndReachTheLastOne()
    {
        string[] owned = { "1", "3", "5", "7", "9", "12", "16" };
        Open(E_UIID.GetSkillUi, owned);
        HashSet<string> offered = new HashSet<string>();
        for (int i = 0; i < 60; i++)
        {
            offered.UnionWith(Cards(Pick));
            Click(Pick + "/BackBtn");
            UiManager.Instance.ShowUI(E_UIID.GetSkillUi);
        }
        Assert.Empty(offered.Intersect(owned));
        // Across 60 reopenings with 7 of 22 perks owned, at least 22 - 7 - 3 = 12 different perks
        // must be offered. All must fall in 1 to 22, with the last id, 22, among them.
        Assert.True(offered.Count >= 22 - owned.Length - 3);
        Assert.All(offered, id => Assert.InRange(int.Parse(id), 1, 22));
        Assert.Contains("22", offered);
    }

    [Fact]
    public void NoPerkBeyondEight()
    {
        // Eight owned perks is the limit, so the pick screen shows the limit text instead of a
        // perk, and Enter adds nothing and closes the screen.
        PlayerSkill skill = Open(E_UIID.GetSkillUi, "1", "2", "3", "5", "6", "7", "12", "16");
        Assert.Equal("强化数量已达到上限!", TextAt(Pick + "/SkillExplain"));
        Click(Pick + "/EnterBtn");
        Assert.Equal(8, skill.skillList.Count);
        Assert.Null(GameObject.Find(Pick));
    }

    [Fact]
    public void PerkDropRemovesTheChosenOwnedPerk()
    {
        PlayerSkill skill = Open(E_UIID.DropSkillUi, "5", "9");
        // Owned perks 5 then 9 are listed as 9, 5, so Item2 is 5.
        Assert.Equal(new[] { "9", "5" }, Cards(Drop));
        Click(Drop + "/SkillList/Item2");
        Click(Drop + "/EnterBtn");
        Assert.Equal(new List<string> { "9" }, skill.skillList);
        Assert.Null(GameObject.Find(Drop));
        // Cards hidden on a shorter list come back when more perks are owned.
        skill.SetSkill("4");
        skill.SetSkill("6");
        UiManager.Instance.ShowUI(E_UIID.DropSkillUi);
        Assert.Equal(new[] { "6", "4", "9" }, Cards(Drop));
    }
}
