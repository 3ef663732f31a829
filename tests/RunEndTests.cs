/*
 * Drives whole runs through GameTest's helpers. StartRun clicks through the start screen and waits
 * for the player. Die sets a killer name and zero HP, then waits out the delay before the result
 * screen. Each test then checks what the result, portal, pause and failed screens leave behind:
 * screen texts, time scale, PlayerPrefs keys such as Coin and Close, and the active scene.
 * GameManager.Instance, PlayerPrefs and the UI singletons carry state from step to step within a
 * test, so the order of clicks and engine runs matters.
 */
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The end of a run: the result screen, revive, save and resume, and the screens nothing opens.
public class RunEndTests : GameTest
{
    const string Over = "MainCanvas(Clone)/KeepAbove/GameOverUi(Clone)";
    const string Hud = "MainCanvas(Clone)/Normal/PlayerUi(Clone)";

    /// <summary>
    /// Three seconds of engine time let the run begin before the Player object is looked up.
    /// </summary>
    static GameObject StartRun()
    {
        StartGame();
        Click("MainCanvas(Clone)/Normal/StartUi(Clone)/StartBtn");
        EngineLoop.Run(3);
        return Find("Player");
    }

    /// <summary>
    /// The killer name goes in first and zero HP second. The 3.1 s covers the wait, shown in the
    /// first test, between death and the result screen.
    /// </summary>
    static void Die(string killer)
    {
        GameManager.Instance.Enemyhit = killer;
        GameManager.Instance.PlayerHp = 0;
        EngineLoop.Run(3.1f);
    }

    [Fact]
    public void DeathShowsTheResultAndTheAdRevivesOnce()
    {
        // Four diamonds are already stored, so the check below can tell the run's reward apart
        // from the saved total.
        PlayerPrefs.SetInt("Coin", 4);
        StartRun();
        GameManager.Instance.Coin = 3;
        GameManager.Instance.Gold = 52;
        GameManager.Instance.Enemyhit = "Sniper";
        GameManager.Instance.PlayerHp = 0;
        // One frame after HP hits zero, the HUD, the joystick canvas and the gun are already gone,
        // before the result screen appears.
        EngineLoop.Frame();
        Assert.Null(GameObject.Find(Hud));
        Assert.Null(GameObject.Find("EasyTouchControlsCanvas"));
        Assert.Null(GameObject.Find("Player/PlayerModel/GunEneity"));
        EngineLoop.Run(3);
        Assert.Equal("Sniper 击杀了你", TextAt(Over + "/Tips1"));
        // Diamonds are the run's coins plus a tenth of its gold, added to the stored ones.
        Assert.Equal("获得钻石:8", TextAt(Over + "/Tips2"));
        // With 3 coins and 52 gold, 52 / 10 gives 5 in whole numbers and 3 + 5 = 8, so the stored
        // 4 becomes 12. Gold is then cleared and time is stopped.
        Assert.Equal(12, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(0, GameManager.Instance.Gold);
        Assert.Equal(0, Time.timeScale);
        // The ad revive closes the result screen and sets time running again. It also refills HP
        // and energy and brings back the gun, the joystick and a HUD reading 100.
        Click(Over + "/WatchAdsBtn");
        Assert.Null(GameObject.Find(Over));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GameManager.Instance.MaxHp, GameManager.Instance.PlayerHp);
        Assert.Equal(GameManager.Instance.MaxEnergy, GameManager.Instance.PlayerEnergy);
        Find("Player/PlayerModel/GunEneity");
        Find("EasyTouchControlsCanvas/MainJoystick");
        Assert.Equal("100", TextAt(Hud + "/HpValue/NowText"));
        // After 2.1 s more play, the run clock reads two whole seconds, with the fraction dropped.
        EngineLoop.Run(2.1f);
        Assert.Equal("0分2秒", GameManager.Instance.GetGameTime());
        // A second death offers only the way back, so the ad revive works once per run.
        Die("Sniper");
        Find(Over + "/BackBtn");
        Assert.Null(GameObject.Find(Over + "/WatchAdsBtn"));
    }

    [Fact]
    public void BackOnTheResultReturnsToTheStartScreen()
    {
        // Back from the result screen goes to StartScene with no Player left and time running
        // again at 1.
        StartRun();
        Die("Sniper");
        Click(Over + "/BackBtn");
        EngineLoop.Frame();
        Find("MainCanvas(Clone)/Normal/StartUi(Clone)/StartBtn");
        Assert.Null(GameObject.Find("Player"));
        Assert.Null(GameObject.Find(Over));
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ExitPortalLoadsTheNextLevelAndAfterTwelveTheRunIsWon()
    {
        GameObject player = StartRun();
        // A SendPoint placed on the player is entered at once. Within 6 s the next level is loaded
        // and the saved level Close reaches 2.
        Object.Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/SendPoint"), player.transform.position, Quaternion.identity);
        EngineLoop.Run(6);
        Assert.Equal(2, PlayerPrefs.GetInt("Close"));
        // The player is looked up again after the level change, before the second portal is placed
        // under it.
        player = Find("Player");
        // Close 12 marks the last level, so this portal ends the run with the won result. That
        // screen shows the clear time instead of a killer and has no revive button.
        PlayerPrefs.SetInt("Close", 12);
        // Two minutes played before the last portal; its countdown adds 2.7 s, shown in whole seconds.
        GameManager.Instance.SetTime(120);
        Object.Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/SendPoint"), player.transform.position, Quaternion.identity);
        EngineLoop.Run(4);
        Assert.Equal("通关时间:2分2秒", TextAt(Over + "/Tips1"));
        Assert.Null(GameObject.Find(Over + "/WatchAdsBtn"));
    }

    // The save file written on pause is what PlayerLoading restores after a restart.
    [Fact]
    public void PauseSavesTheRunAndContinueRestoresIt()
    {
        GameObject player = StartRun();
        // Perk 9, two HP gifts, a back weapon, gold, coins, HP, MP and level 2 make up the state
        // the save must carry.
        player.GetComponent<PlayerSkill>().SetSkill("9");
        player.GetComponent<PlayerGift>().AddHpCount = 2;
        player.GetComponent<PlayerWeapon>().BackWeaponId = "5";
        GameManager.Instance.Gold = 120;
        GameManager.Instance.Coin = 7;
        GameManager.Instance.PlayerHp = 60;
        GameManager.Instance.PlayerMp = 30;
        PlayerPrefs.SetInt("Close", 2);
        // A pause and going on from the pause panel keep the run's perks and coins.
        EngineLoop.Pause(true);
        Click(Hud + "/StopPanel/GoonBtn");
        Assert.Equal(new List<string> { "9" }, player.GetComponent<PlayerSkill>().skillList);
        // The second pause writes the save. EngineLoop.Reset and StartGame then act as a restart
        // of the game, with time scale set to 1 by hand before starting.
        EngineLoop.Pause(true);
        EngineLoop.Reset();
        Time.timeScale = 1;
        StartGame();
        // Saved level 2 is labelled 1-2 on the continue button.
        Assert.Equal("1-2", TextAt("MainCanvas(Clone)/Normal/StartUi(Clone)/BackToLevelBtn/LevelText"));
        Click("MainCanvas(Clone)/Normal/StartUi(Clone)/BackToLevelBtn");
        EngineLoop.Run(3);
        player = Find("Player");
        Assert.Equal(new List<string> { "9" }, player.GetComponent<PlayerSkill>().skillList);
        Assert.Equal(2, player.GetComponent<PlayerGift>().AddHpCount);
        // The held weapon comes back as 1, while the back weapon keeps the 5 set before the pause.
        Assert.Equal("1", player.GetComponent<PlayerWeapon>().WeaponId);
        Assert.Equal("5", player.GetComponent<PlayerWeapon>().BackWeaponId);
        Assert.Equal(120, GameManager.Instance.Gold);
        Assert.Equal(7, GameManager.Instance.Coin);
        Assert.Equal(60, GameManager.Instance.PlayerHp);
        Assert.Equal(2, PlayerPrefs.GetInt("Close"));
    }

    [Fact]
    public void ScreensNothingOpensStillOpen()
    {
        // ShowUI opens screens that no button in the normal flow opens, and each must still build.
        StartGame();
        UiManager.Instance.ShowUI(E_UIID.MainUi);
        UiManager.Instance.ShowUI(E_UIID.LogoUi);
        Find("MainCanvas(Clone)/Normal/MainUi(Clone)");
        Find("MainCanvas(Clone)/Normal/LogoUi(Clone)");
        UiManager.Instance.ShowUI(E_UIID.LevelUi);
        Find("MainCanvas(Clone)/Normal/LevelUi(Clone)/LevelSelect/Level3");
        Assert.Null(GameObject.Find("MainCanvas(Clone)/Normal/StartUi(Clone)"));
        // All 22 perk toggles exist and none of them is null.
        Assert.Equal(22, GameManager.Instance.SkillTogs.Length);
        Assert.All(GameManager.Instance.SkillTogs, t => Assert.NotNull(t));
        // Level_N scenes are not written: the button asks for one and the engine reports it missing.
        Click("MainCanvas(Clone)/Normal/LevelUi(Clone)/LevelSelect/Level2");
        Assert.Equal("Level_2", Singleton<SceneController>.Instance.sceneNameAsync);
    }

    [Fact]
    public void FailedScreenGoesBackToTheStartScreen()
    {
        PlayerPrefs.SetInt("Close", 3);
        StartGame();
        // The failed screen is shown directly at saved level 3. Its back button passes through a
        // loading screen that must be gone after 2 s.
        UiManager.Instance.ShowUI(E_UIID.FailedUi);
        Click("MainCanvas(Clone)/KeepAbove/FailedUi(Clone)/BackBtn");
        EngineLoop.Run(2);
        Assert.Null(GameObject.Find("MainCanvas(Clone)/KeepAbove/FailedUi(Clone)"));
        Find("MainCanvas(Clone)/Normal/StartUi(Clone)/StartBtn");
        Assert.Null(GameObject.Find("MainCanvas(Clone)/Normal/LoadingAnimUi(Clone)"));
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        // With no saved level yet (0) or past the last one (13) the loading screen ends all the same.
        foreach (int close in new[] { 0, 13 })
        {
            PlayerPrefs.SetInt("Close", close);
            UiManager.Instance.ShowUI(E_UIID.FailedUi);
            Click("MainCanvas(Clone)/KeepAbove/FailedUi(Clone)/BackBtn");
            EngineLoop.Run(2);
            Assert.Null(GameObject.Find("MainCanvas(Clone)/Normal/LoadingAnimUi(Clone)"));
        }
    }
}
