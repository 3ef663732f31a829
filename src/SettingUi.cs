/*
 * Settings dialog with voice and music volume sliders. It registers with UiManager as KeepAbove
 * and ImmidiatelyDestroy. Each time it is enabled, the sliders are loaded from the saved
 * "AudioValue" and "MusicValue" floats, and every slider change goes straight to AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingUi : BaseUi
{
    private Button backBtn;
    private Slider audioSlider;
    private float audioValue;
    private Slider musicSlider;
    private float musicValue;
    
    protected override void InitUiOnAwake()
    {
        base.InitUiOnAwake();
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        audioSlider = GameTool.GetTheChildComponent<Slider>(gameObject, "VoiceSlider");
        musicSlider = GameTool.GetTheChildComponent<Slider>(gameObject, "BgmSlider");
    }

    protected override void InitDataOnAwake()
    {
        base.InitDataOnAwake();
        uiid = E_UIID.SettingUi;
        uiType.ShowUiMode = E_ShowUIMode.DoNothing;
        uiType.UiRootType = E_UiRootType.KeepAbove;
        uiType.audio = E_Audio.NotPlay;
        uiType.destroyType = E_DestroyType.ImmidiatelyDestroy;
        backBtn.onClick.AddListener(ToCloseClick);
        audioSlider.onValueChanged.AddListener(ChangeAudioValue);
        musicSlider.onValueChanged.AddListener(ChangeMusicValue);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Setting a slider's value fires onValueChanged when the value differs, so loading the
        // saved levels also pushes them to AudioManager.
        audioSlider.value = GameTool.GetFloat("AudioValue");
        musicSlider.value = GameTool.GetFloat("MusicValue");
    }

    private void ChangeMusicValue(float value)
    {
        musicValue = value;
        UnitySingleton<AudioManager>.Instance.SetMusicValue(value);
    }

    private void ChangeAudioValue(float value)
    {
        audioValue = value;
        UnitySingleton<AudioManager>.Instance.SetVoliceValue(value);
    }
    
    
}
