/*
 * Runs a hand-built "Level_N" scene. InitLevel takes that level's LevelCfg rows (plane number and
 * the name of the plane's enemy group); when the player steps on a plane, ShowThisPlaneEnemy shows
 * that plane's hidden enemy group and records the plane as the level's Schedule (progress), which
 * is reset to 0 when the player leaves or dies.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : UnitySingleton<LevelManager>
{
    // 关卡进度:玩家走到的平台
    public int Schedule { get; set; }
    // 当前关卡每个平台的敌人配置
    private List<LevelCfg> levelCfgs = new List<LevelCfg>();

    public void InitLevel(int level)
    {
        levelCfgs.Clear();
        foreach (LevelCfg cfg in Singleton<CfgController>.Instance.dicLevel.Values)
        {
            if (cfg.Level == level)
            {
                levelCfgs.Add(cfg);
            }
        }
    }

    /// <summary>
    /// 显示平台上的敌人(平台物体名为平台编号,敌人组是它下面隐藏的子物体)
    /// </summary>
    public void ShowThisPlaneEnemy(string planeName)
    {
        foreach (LevelCfg cfg in levelCfgs)
        {
            if (cfg.Plane.ToString() == planeName)
            {
                GameObject.Find(planeName).transform.Find(cfg.Enemy).gameObject.SetActive(true);
                Schedule = cfg.Plane;
            }
        }
    }
}
