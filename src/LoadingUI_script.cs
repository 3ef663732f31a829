/*
 * Fills this object's Text on enable, either with the saved Close progress shown as band and step
 * or with a random tip from the tips table.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingUI_script : MonoBehaviour
{
    public TextModer _TextModer;

    public enum TextModer
    {
        Close,
        Tips
    }

    private void OnEnable()
    {
        switch (_TextModer)
        {
            case TextModer.Close:
                transform.GetComponent<Text>().text = GetClose_Fun().ToString() + " - " + GetSmallClose_Fun().ToString();
                break;
            case TextModer.Tips:
                // Integer Random.Range excludes its maximum, so the +1 draws IDs 1 through
                // dicTips.Count.
                transform.GetComponent<Text>().text = Singleton<CfgController>.Instance.ReadTipsCfg(UnityEngine.Random.Range(1, Singleton<CfgController>.Instance.dicTips.Count + 1).ToString()).Tips;
                break;
            default:
                break;
        }
    }

    int GetClose_Fun()
    {
        int val = Mathf.Max(1, PlayerPrefs.GetInt("Close"));
        if (val <= 4)
            val = 1;
        else if (val <= 8)
            val = 2;
        else if (val <= 12)
            val = 3;
        else
            val = 4;
        return val;
    }

    /// <summary>
    /// Step within the band: 7 gives 3 and 13 gives 1, so a saved 7 shows "2 - 3"; only one band is
    /// subtracted, so 20 gives 8.
    /// </summary>
    int GetSmallClose_Fun()
    {
        int val = Mathf.Max(1, PlayerPrefs.GetInt("Close"));
        if (val > 12)
            val -= 12;
        else if (val > 8)
            val -= 8;
        else if (val > 4)
            val -= 4;
        return val;
    }
}
