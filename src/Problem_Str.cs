/*
 * Difficulty multipliers: in Diy mode the serialized fields are used, otherwise they derive from
 * the PlayerPrefs integer Close, which reads 0 when unset.
 */
using System;
using UnityEngine;

[Serializable]
public struct Problem_Str
{
    public ProblemMode problemMode;
    public float Flowlines_diy;
    public float HPfactor_diy;
    public float Atk_diy;
    public float HPfactor_mod
    {
        get
        {
            if (problemMode== ProblemMode.Diy)
            {
                // Zero means unset and gives 1; negatives use their absolute value.
                if (HPfactor_diy == 0)
                {
                    return 1;
                }
                return Mathf.Abs(HPfactor_diy);
            }
            // Close 6 gives 3; 1 or less gives 0.5.
            return ((PlayerPrefs.GetInt("Close") <= 1 ? 1 : PlayerPrefs.GetInt("Close")) / 2f);
        }
    }
    public float Flowlines_mod
    {
        get
        {
            if (problemMode == ProblemMode.Diy)
            {
                if (Flowlines_diy == 0)
                {
                    return 1;
                }
                return Mathf.Abs(Flowlines_diy);
            }
            float mod = PlayerPrefs.GetInt("Close");
            if (mod>1)
            {
                // Close 6 gives 0.5; 12 gives 0.
                return 1 - (mod / 12);
            }
            return 1;
        }
    }
    public float Atk_mod
    {
        get
        {
            if (problemMode ==  ProblemMode.Diy)
            {
                return Atk_diy;
            }
            // Close 10 gives 2.354; anything under 1 becomes 1.
            return Mathf.Max(1,((PlayerPrefs.GetInt("Close") * 1.177f) / 5f));
        }
    }
}
