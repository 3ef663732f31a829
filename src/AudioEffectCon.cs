/*
 * Pools AudioSource components on this GameObject in two lists, one for one-shot sounds and one
 * for looping sounds. A source counts as idle whenever its clip is null. PlayClip_Fun takes an
 * idle source or adds a new one. For one-shot sounds, a coroutine clears the clip after the clip's
 * length so the source returns to the pool. StopClip_Fun stops and clears every source in the
 * chosen list that holds a given clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameCore;
public class AudioEffectCon : MonoBehaviour
{
    List<AudioSource> _AudioSources = new List<AudioSource>();
    List<AudioSource> _LoopASources = new List<AudioSource>();
    /// <summary>
    /// 获取一堆AudioSources
    /// </summary>
    public void Awake()
    {
        // Pre-creates 32 one-shot sources only when IsReData is true. These keep the default loop
        // and volume settings, unlike the sources that GetIdleSouce creates.
        if (GlobalDatas.Instance.IsReData == true)
        {
            for (int i = 0; i < 32; i++)
            {
                this._AudioSources.Add(this.gameObject.AddComponent<AudioSource>());
            }
        }
    }

    //播放一个声音文件
    public void PlayClip_Fun(AudioClip clip, bool isloop = false)
    {
        AudioSource audios = isloop ? this.GetIdleSouce(ref this._LoopASources, true) : this.GetIdleSouce(ref this._AudioSources, false);

        audios.clip = clip;//添加声音文件
        if (isloop == false)
        {
            // WaitForSeconds uses scaled time, so a changed Time.timeScale shifts when the source
            // is freed.
            StartCoroutine(EndTimer(audios, audios.clip));
        }
        audios.Play();        //播放
    }

    //播放一个声音文件
    public void StopClip_Fun(AudioClip clip, bool isloop)
    {
        if (isloop)
        {
            for (int i = 0; i < this._LoopASources.Count; i++)
            {
                if (this._LoopASources[i].clip == clip)
                {
                    this._LoopASources[i].Stop();
                    this._LoopASources[i].clip = null;
                }
            }
            return;
        }
        for (int i = 0; i < this._AudioSources.Count; i++)
        {
            if (this._AudioSources[i].clip == clip)
            {
                this._AudioSources[i].Stop();
                this._AudioSources[i].clip = null;
            }
        }
    }
    /// <summary>
    /// 获取一个空闲的AudioSource
    /// </summary>
    /// <returns></returns>
    private AudioSource GetIdleSouce(ref List<AudioSource> sources, bool isloop)
    {
        for (int i = 0; i < sources.Count; i++)
        {
            // A source keeps its clip while it plays, so it stays busy until EndTimer or
            // StopClip_Fun sets the clip to null.
            if (sources[i].clip == null)
            {
                return sources[i];
            }
        }
        AudioSource audios = this.gameObject.AddComponent<AudioSource>();
        audios.loop = isloop;
        // Volume is a third of AudioValue at the moment the source is created. Later changes to
        // AudioValue do not reach sources that already exist.
        audios.volume = AudioManager.Instance.AudioValue/3;
        sources.Add(audios);
        return audios;
    }
    IEnumerator EndTimer(AudioSource audio, AudioClip clip)
    {
        yield return new WaitForSeconds(clip.length);
        // Clears the clip only if it is still the same clip, so a source already reused for a
        // different clip is not freed.
        if (audio.clip == clip)
        {
            audio.clip = null;
        }
    }
}
