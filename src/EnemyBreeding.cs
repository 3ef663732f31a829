/*
 * Spawns helper enemies from the object pool around this enemy, following a summon config set
 * through SetData. FixedUpdate fires Add or Round each time the next summon time is reached while
 * Litbrother is empty. Summons go into Litbrother, pointing back through BreadEnemy, or into
 * Litbrother2 when spawned by DeathIns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBreeding : MonoBehaviour {
    public List<EnemyCon> Litbrother = new List<EnemyCon>();
    public List<EnemyCon> Litbrother2 = new List<EnemyCon>();
    private string Cid = "1";
    private string Eid = "1";
    private int Number = 1;
    CallMod callMod { get; set; }
    private float CallCD;
    private float CallTimer;

    /// <summary>
    /// 设定配置
    /// </summary>
    public void SetData(CallCfg callCfg) {
        // If Enum.Parse throws on an unknown CallMod name, the error is logged and the fields
        // already assigned keep their new values.
        try {
            Cid = callCfg.ID;
            Eid = callCfg.EnemyCfgID;
            Number = callCfg.Number;
            callMod = (CallMod)Enum.Parse(typeof(CallMod), callCfg.CallMod);
            CallTimer = (float)callCfg.CD;
            // CallCD holds an absolute level time; a CD of 5 set at time 10 gives the first summon
            // at 15.
            CallCD = Time.timeSinceLevelLoad + (float)callCfg.CD;
        } catch (Exception e) { Debug.LogError(e); }
    }

    void FixedUpdate() {
        if (callMod == CallMod.Null || Litbrother.Count > 0) {
            return;
        }
        if (Time.timeSinceLevelLoad >= CallCD) {
            // The next deadline counts from now, not from the old one, so late steps do not bunch
            // summons.
            CallCD = CallTimer;
            CallCD += Time.timeSinceLevelLoad;
            switch (callMod) {
                case CallMod.Null://无召唤
                    break;
                case CallMod.Add://增加召唤
                    Add();
                    break;
                case CallMod.Round://环绕召唤
                    Round();
                    break;
            }
        }

    }

    public bool DeathIns() {
        // DeaIns is not handled in FixedUpdate; it spawns only here, into Litbrother2, and the
        // return value tells the caller whether it did.
        if (callMod == CallMod.DeaIns) {
            Round(false);
            return true;
        }
        return false;
    }

    public void CloseLit() {
        foreach (EnemyCon ec in Litbrother) {
            if (ec != null) {
                ec.Death(0, this.transform, false, false);
            }
        }
    }



    /// <summary> 实例化敌人 </summary>
    /// <param name="addlist">是否加入召唤列表 </param>
    private void InsEnemy(Vector3 Locapoint, bool addlist) {
        GameObject go = ObjectPool.instance.Get("ObjectMap/Enemy", transform.position, Quaternion.identity);
        go.GetComponent<EnemyCon>().onSmallClose = transform.GetComponent<EnemyCon>().onSmallClose;
        string[] sid = Eid.Split(',');
        go.GetComponent<EnemyCon>().IsBread = true;
        // Integer Random.Range excludes its maximum, so any ID in Eid can be picked with equal
        // chance.
        go.GetComponent<EnemyCon>().SetData(Singleton<CfgController>.Instance.ReadEdata(sid[UnityEngine.Random.Range(0, sid.Length)]));
        go.transform.parent = transform.parent;
        // An object already in Litbrother is added to neither list again.
        if (!Litbrother.Contains(go.GetComponent<EnemyCon>())) {
            if (addlist) {
                Litbrother.Add(go.GetComponent<EnemyCon>());
                go.GetComponent<EnemyCon>().BreadEnemy = transform.GetComponent<EnemyCon>();
            } else {
                Litbrother2.Add(go.GetComponent<EnemyCon>());
            }
        }

        go.transform.position = Locapoint;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 增加模式，从己身后方召唤援军 addlist 是否加入召唤列表 
    /// </summary>
    private void Add(bool addlist = true) {
        // -transform.forward is a unit vector, so all Number enemies appear at one point one unit
        // behind this enemy.
        Vector3 Locapoint = -transform.forward;
        Locapoint.x += transform.position.x;
        Locapoint.y += transform.position.y;
        Locapoint.z += transform.position.z;
        for (int i = 0; i < Number; i++) {
            InsEnemy(Locapoint, addlist);
        }
    }

    /// <summary> 环绕模式，在己身脚底召唤援军 addlist 是否加入召唤列表 </summary>
    private void Round(bool addlist = true) {
        for (int i = 0; i < Number; i++) {
            Vector3 Locapoint = transform.position;
            // Integer Random.Range(-2, 3) yields -2 to 2, giving whole-unit x and z offsets within
            // a 5x5 grid at the same height.
            Locapoint.x += UnityEngine.Random.Range(-2, 3);
            Locapoint.z += UnityEngine.Random.Range(-2, 3);
            InsEnemy(Locapoint, addlist);
        }
    }
}
