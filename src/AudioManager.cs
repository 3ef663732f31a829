/*
 * Plays the background music and the UI/feedback sound effects, and keeps their volumes. Effects
 * are clips loaded by name from Resources Audio/EffectAudio/ and played as one-shots at the effect
 * volume; background music is one looping clip per AudioType from Audio/BGMAudio/, and CloseBGM
 * stops it. The volumes are saved in PlayerPrefs "AudioValue" (effects) and "MusicValue" (music).
 */
using UnityEngine;

public class AudioManager : UnitySingleton<AudioManager>
{
    private AudioSource bgmSource;
    private AudioSource effectSource;
    private float audioValue;
    private float musicValue;
    // 音效音量
    public float AudioValue { get { return audioValue; } }
    // 背景音乐音量
    public float MusicValue { get { return musicValue; } }

    private void Awake()
    {
        audioValue = GameTool.GetFloat("AudioValue");
        musicValue = GameTool.GetFloat("MusicValue");
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        bgmSource.volume = musicValue;
        effectSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// 播放一种背景音乐,CloseBGM为关掉背景音乐
    /// </summary>
    public void PlayAllBGMs(AudioType type)
    {
        if (type == AudioType.CloseBGM)
        {
            bgmSource.Stop();
            return;
        }
        bgmSource.clip = Resources.Load<AudioClip>("Audio/BGMAudio/" + type);
        bgmSource.Play();
    }

    // 按名字播放音效
    public void PlayEffectMusic(string clipName)
    {
        PlayEffectMusic(Resources.Load<AudioClip>("Audio/EffectAudio/" + clipName));
    }

    public void PlayEffectMusic(AudioClip clip)
    {
        effectSource.PlayOneShot(clip, audioValue);
    }

    // 设置音效音量并保存
    public void SetVoliceValue(float value)
    {
        audioValue = value;
        PlayerPrefs.SetFloat("AudioValue", value);
    }

    // 设置背景音乐音量并保存
    public void SetMusicValue(float value)
    {
        musicValue = value;
        bgmSource.volume = value;
        PlayerPrefs.SetFloat("MusicValue", value);
    }
}
