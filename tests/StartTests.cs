/*
 * Starts the game into StartScene and works its screens by path. It covers the start screen's coin
 * counter and continue button, the settings sliders that feed AudioManager, and the talent screen
 * that spends the Coin pref. It also checks UiManager's rules for which screens a newly shown one
 * hides or destroys. Saved state lives in PlayerPrefs and in UserData.json under saveDir, and that
 * is how values outlive a restart.
 */
using System.IO;
using GameCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start screen, settings and the upgrade screen, as StartScene joins them.
public class StartTests : GameTest
{
    const string Start = "MainCanvas(Clone)/Normal/StartUi(Clone)/";
    const string Setting = "MainCanvas(Clone)/KeepAbove/SettingUi(Clone)/";
    const string UpLevel = "MainCanvas(Clone)/Normal/UpLevelUi(Clone)/";

    [Fact]
    public void StartScreenShowsDiamondsAndMusicOnAFirstRun()
    {
        PlayerPrefs.SetInt("Coin", 37);
        StartGame();
        // A Coin pref of 37 shows on the start screen. With no save there is no continue button,
        // and the StartUi music plays on the singleton object.
        Assert.Equal("37", TextAt(Start + "Coin/Bg/CoinCount"));
        Assert.Null(GameObject.Find(Start + "BackToLevelBtn"));
        AudioSource music = Find("UnitySingletonObj").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("StartUi", music.clip.name);
        // Loading StartScene again must not build a second MainCanvas.
        SceneManager.LoadScene("StartScene");
        EngineLoop.Frame();
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "MainCanvas(Clone)");
    }

    [Fact]
    public void ASavedLevelOffersContinueWithItsLabel()
    {
        Directory.CreateDirectory(saveDir);
        // A save at level 5 is labelled 2-1.
        File.WriteAllText(Path.Combine(saveDir, "UserData.json"), "{\"level\":5}");
        StartGame();
        Assert.Equal("2-1", TextAt(Start + "BackToLevelBtn/LevelText"));
    }

    [Fact]
    public void VolumesAreSetKeptAndShownAgainAfterARestart()
    {
        StartGame();
        Click(Start + "Coin/SettingBtn");
        // The voice slider sets AudioValue, and the music slider sets both MusicValue and the
        // volume of the music source.
        Find(Setting + "VoiceSlider").GetComponent<Slider>().value = 0.3f;
        Find(Setting + "BgmSlider").GetComponent<Slider>().value = 0.6f;
        Assert.Equal(0.3f, AudioManager.Instance.AudioValue);
        Assert.Equal(0.6f, AudioManager.Instance.MusicValue);
        Assert.Equal(0.6f, Find("UnitySingletonObj").GetComponent<AudioSource>().volume);
        Click(Setting + "BackBtn");
        Assert.Null(GameObject.Find("MainCanvas(Clone)/KeepAbove/SettingUi(Clone)"));

        // Quit, Reset and a new start act as a restart. Both volumes must come back from storage,
        // with the music volume read off its slider.
        Application.Quit();
        EngineLoop.Reset();
        StartGame();
        Assert.Equal(0.3f, AudioManager.Instance.AudioValue);
        Click(Start + "Coin/SettingBtn");
        Assert.Equal(0.6f, Find(Setting + "BgmSlider").GetComponent<Slider>().value);
    }

    [Fact]
    public void TalentLevelsCostDiamondsUpToFive()
    {
        PlayerPrefs.SetInt("Coin", 20);
        StartGame();
        Click(Start + "Coin/UpLevelBtn");
        Assert.Null(GameObject.Find("MainCanvas(Clone)/Normal/StartUi(Clone)"));
        // Three clicks with 20 diamonds buy two upgrades and leave 4 diamonds, so the third click
        // changes nothing.
        Click(UpLevel + "AddHp/UpBtn");
        Click(UpLevel + "AddHp/UpBtn");
        Click(UpLevel + "AddHp/UpBtn");
        Assert.Equal(2, PlayerPrefs.GetInt("AddHp"));
        Assert.Equal("4", TextAt(UpLevel + "CoinCount"));
        Assert.Equal("2/5", TextAt(UpLevel + "AddHp/LevelText"));

        PlayerPrefs.SetInt("Coin", 100);
        // At level 5, the cap, a click spends nothing. Back then shows the new diamond count on
        // the start screen.
        PlayerPrefs.SetInt("AddSpeed", 5);
        Click(UpLevel + "AddSpeed/UpBtn");
        Assert.Equal(5, PlayerPrefs.GetInt("AddSpeed"));
        Assert.Equal(100, PlayerPrefs.GetInt("Coin"));
        Click(UpLevel + "BackBtn");
        Assert.Equal("100", TextAt(Start + "Coin/Bg/CoinCount"));
    }

    [Fact]
    public void ShowModesHideOthersAndDestroyTypesDecideHow()
    {
        StartGame();
        UiManager ui = UiManager.Instance;
        // Settings opens over the start screen without hiding it, while the upgrade screen does
        // hide it.
        ui.ShowUI(E_UIID.SettingUi);
        GameObject start = Find(Start.TrimEnd('/'));
        Assert.True(start.activeSelf);
        ui.ShowUI(E_UIID.UpLevelUi);
        Assert.False(start.activeSelf);
        GameObject setting = Find(Setting.TrimEnd('/'));
        // Showing StartUi again destroys the settings screen by the next frame and removes the
        // upgrade screen. Hiding StartUi only deactivates it, and hiding a screen that was never
        // shown does not throw.
        ui.ShowUI(E_UIID.StartUi);
        EngineLoop.Frame();
        Assert.True(start.activeSelf);
        Assert.True(setting == null);
        Assert.Null(GameObject.Find(UpLevel.TrimEnd('/')));
        ui.HideSingleUI(E_UIID.StartUi);
        ui.HideSingleUI(E_UIID.FailedUi);
        Assert.False(start.activeSelf);
        Assert.True(start != null);
    }
}
