/*
 * Wraps an Animator so callers switch animations by trigger name and read clip timings by the same
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModelsAnimaCon : MonoBehaviour
{
    [System.NonSerialized]
    public Animator ThisAnima;
    Dictionary<string, AnimationClip> AniNametoObj = new Dictionary<string, AnimationClip>();
    string PlayingKey = "";

    private void Awake()
    {
        ThisAnima = GetComponent<Animator>();
        for (int i = 0; i < ThisAnima.parameterCount; i++)
        {
            // Pairs the i-th parameter with the i-th clip, so both lists must be in the same
            // order; duplicate names or fewer clips than parameters throw here.
            AniNametoObj.Add(ThisAnima.parameters[i].name, ThisAnima.runtimeAnimatorController.animationClips[i]);
        }
    }

    public void SwitchAnimator(string name)
    {
        for (int i = 0; i < ThisAnima.parameterCount; i++)
        {
            if (ThisAnima.parameters[i].name == name)
            {
                ThisAnima.SetTrigger(name);
                PlayingKey = name;

            }
            else
            {
                // Clearing every other trigger stops a stale queued trigger from firing after this
                // switch; PlayingKey changes only when the name matches a parameter.
                ThisAnima.ResetTrigger(ThisAnima.parameters[i].name);
            }
        }
    }


    /// <summary>
    /// 获取该动作攻击帧时间
    /// </summary>
    /// <returns></returns>
    public float GetAnimaTimer()
    {
        if (AniNametoObj.ContainsKey(PlayingKey))
        {
            // Frame rate divided by 50, e.g. a 30 fps clip gives 0.6.
            return AniNametoObj[PlayingKey].frameRate / 50;
        }
        else
        {
            Debug.Log("没有该值：" + PlayingKey);
            return 0;
        }
    }


    public float GetAnimaTimer(string name)
    {
        if (AniNametoObj.ContainsKey(name))
        {
            return AniNametoObj[name].length;
        }
        else
        {
            Debug.Log("没有该值：" + name);
            return 0;
        }
    }

}
