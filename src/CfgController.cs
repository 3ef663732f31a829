/*
 * Reads every data table from JSON text assets under Resources/JsonCfg into public dictionaries
 * keyed by string, one per row type, and hands out rows by ID. LoadAllCfg must run before any Read
 * method. Until then each dictionary is the empty one created with the object, so every lookup
 * returns null. Each load replaces the whole dictionary through an out parameter, so a reference
 * to a dictionary taken before loading still points at the old, empty object. Every Read method
 * follows the same pattern: check the key, then return the row or null.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class CfgController:Singleton<CfgController>
{
    /// <summary>
    /// These initial empty dictionaries are replaced by LoadAllCfg; before that call, lookups in
    /// them just find nothing.
    /// </summary>
    public Dictionary<string, WeaponCfg> dicWeapon = new Dictionary<string, WeaponCfg>();
    public Dictionary<string, SuppliesCfg> dicSupplies = new Dictionary<string, SuppliesCfg>();
    public Dictionary<string, EnemyCfg> dicEnemy = new Dictionary<string, EnemyCfg>();
    public Dictionary<string, BySpBulletCfg> dicByspbullet = new Dictionary<string, BySpBulletCfg>();
    public Dictionary<string, CallCfg> dicCall = new Dictionary<string, CallCfg>();
    public Dictionary<string, E_BulletCfg> dicEBullet = new Dictionary<string, E_BulletCfg>();
    public Dictionary<string, LevelCfg> dicLevel = new Dictionary<string, LevelCfg>();
    public Dictionary<string, E_AreaCfg> dicBuffarea = new Dictionary<string, E_AreaCfg>();
    public Dictionary<string, E_ActionCfg> dicAction = new Dictionary<string, E_ActionCfg>();
    public Dictionary<string, KeyMappingCfg> dicKeyMap = new Dictionary<string, KeyMappingCfg>();
    public Dictionary<string, CloseCfg> dicClose = new Dictionary<string, CloseCfg>();
    public Dictionary<string, DecorMap> dicDecorMap = new Dictionary<string, DecorMap>();
    public Dictionary<string, PlayerSkillCfg> dicPlayerSkill = new Dictionary<string, PlayerSkillCfg>();
    public Dictionary<string, E_Stage> dicEnemyStage = new Dictionary<string, E_Stage>();
    public Dictionary<string, PlayerCfg> dicPlayerCfg = new Dictionary<string, PlayerCfg>();
    public Dictionary<string, Map> dicMap = new Dictionary<string, Map>();
    public Dictionary<string, EnemyTeamCfg> dicEteam = new Dictionary<string, EnemyTeamCfg>();
    public Dictionary<string, TipsCfg> dicTips = new Dictionary<string, TipsCfg>();
    /// <summary>
    /// Tables load one after another and do not depend on each other. If one asset is missing, that
    /// load throws, and every table after it in this list stays empty.
    /// </summary>
    public void LoadAllCfg()
    {
        LoadCfgFromJson("WeaponCfg", out dicWeapon);
        LoadCfgFromJson("SuppliesCfg", out dicSupplies);
        LoadCfgFromJson("EnemyCfg", out dicEnemy);
        LoadCfgFromJson("BySpBulletCfg", out dicByspbullet);
        LoadCfgFromJson("CallCfg", out dicCall);
        LoadCfgFromJson("E_BulletCfg", out dicEBullet);
        LoadCfgFromJson("LevelCfg", out dicLevel);
        LoadCfgFromJson("E_AreaCfg", out dicBuffarea);
        LoadCfgFromJson("E_ActionCfg", out dicAction);
        LoadCfgFromJson("KeyMappingCfg", out dicKeyMap);
        LoadCfgFromJson("CloseCfg", out dicClose);
        LoadCfgFromJson("DecorMap", out dicDecorMap);
        LoadCfgFromJson("PlayerSkillCfg", out dicPlayerSkill);
        LoadCfgFromJson("E_Stage", out dicEnemyStage);
        LoadCfgFromJson("PlayerCfg", out dicPlayerCfg);
        // The asset name here differs from the row type's name, so renaming the JSON file means
        // editing this string and not the type.
        LoadCfgFromJson("MapCfg", out dicMap);
        LoadCfgFromJson("EnemyTeamCfg", out dicEteam);
        LoadCfgFromJson("TipsCfg", out dicTips);
    }
	
    #region 读取配置表
    /// <summary>
    /// Returns the row stored under id, or null when no such key exists; a null id makes
    /// ContainsKey throw.
    /// </summary>
    public LevelCfg ReadLevelCfg(string id)
    {
        if (dicLevel.ContainsKey(id))
        {
            return dicLevel[id];
        }
        return null;
    }
    public WeaponCfg ReadWeaponCfg(string id)
    {
        if (dicWeapon.ContainsKey(id))
        {
            return dicWeapon[id];
        }
        return null;
    }
    public SuppliesCfg ReadSuppliesCfg(string id)
    {
        if (dicSupplies.ContainsKey(id))
        {
            return dicSupplies[id];
        }
        return null;
    }
    public EnemyCfg ReadEdata(string id)
    {
        if (dicEnemy.ContainsKey(id))
        {
            return dicEnemy[id];
        }
        return null;
    }
    public BySpBulletCfg ReadBSbullet(string id)
    {
        if (dicByspbullet.ContainsKey(id))
        {
            return dicByspbullet[id];
        }
        return null;
    }
    public CallCfg ReadCall(string id)
    {
        if (dicCall.ContainsKey(id))
        {
            return dicCall[id];
        }
        return null;
    }
    public E_BulletCfg ReadEBullet(string id)
    {
        if (dicEBullet.ContainsKey(id))
        {
            return dicEBullet[id];
        }
        return null;
    }
    public E_AreaCfg ReadBuffArea(string id)
    {
        if (dicBuffarea.ContainsKey(id))
        {
            return dicBuffarea[id];
        }
        return null;
    }
    public E_ActionCfg ReadAction(string id)
    {
        if (dicAction.ContainsKey(id))
        {
            return dicAction[id];
        }
        return null;
    }
    public KeyMappingCfg ReadKeyMap(string id)
    {
        if (dicKeyMap.ContainsKey(id))
        {
            return dicKeyMap[id];
        }
        return null;
    }
    public CloseCfg ReadClose(string id)
    {
        if (dicClose.ContainsKey(id))
        {
            return dicClose[id];
        }
        return null;
    }
    public DecorMap ReadDecorMap(string id)
    {
        if (dicDecorMap.ContainsKey(id))
        {
            return dicDecorMap[id];
        }
        return null;
    }
    public PlayerSkillCfg ReadPlayerSkill(string id)
    {
        if (dicPlayerSkill.ContainsKey(id))
        {
            return dicPlayerSkill[id];
        }
        return null;
    }
    public E_Stage ReadEnemyStage(string id)
    {
        if (dicEnemyStage.ContainsKey(id))
        {
            return dicEnemyStage[id];
        }
        return null;
    }
    public PlayerCfg ReadPlayerCfg(string id)
    {
        if (dicPlayerCfg.ContainsKey(id))
        {
            return dicPlayerCfg[id];
        }
        return null;
    }
    /// <summary>
    /// Same lookup as the others, over the table loaded from the MapCfg asset.
    /// </summary>
    public Map ReadMapCfg(string id)
    {
        if (dicMap.ContainsKey(id))
        {
            return dicMap[id];
        }
        return null;
    }
    public EnemyTeamCfg ReadETeamCfg(string id)
    {
        if (dicEteam.ContainsKey(id))
        {
            return dicEteam[id];
        }
        return null;
    }
    public TipsCfg ReadTipsCfg(string id)
    {
        if (dicTips.ContainsKey(id))
        {
            return dicTips[id];
        }
        return null;
    }
    #endregion
    /// <summary>
    /// 从json中读取
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <param name="dicCfg"></param>
    private void LoadCfgFromJson<T, U>(string name, out Dictionary<T, U> dicCfg)
    {
        // The as cast gives null when the asset is missing or is not text, so .text then throws
        // instead of yielding an empty table.
        string strJson = (Resources.Load("JsonCfg/" + name) as TextAsset).text;
        // The out parameter is assigned only after parsing succeeds, so a parse error leaves the
        // caller's field unchanged.
        dicCfg = JsonMapper.ToObject<Dictionary<T, U>>(strJson);
    }
}
