/*
 * Drives an enemy through a scripted list of actions, one stage per RunAction call. SetValue turns
 * a comma-separated string into numeric parameters. The public index selects both the current
 * entry of enemyClass.eaction and its parameter in Datas. Each movement or attack case runs a
 * three-stage cycle held in actionStatus: Re starts the action, Run waits for it to finish, and
 * Rig advances index. Rig then either hands the next action back with status Action or wraps to 0
 * with status Null. Attack delays count down by Time.fixedDeltaTime, so the one-second gap holds
 * only when RunAction is called once per fixed step.
 */
using UnityEngine;

public class EnemyAction : MonoBehaviour {
    /// <summary> 
    /// 敌人类 
    /// </summary> 
    public EnemyClass enemyClass;
    /// <summary> 
    /// 当前的动作状态 
    /// </summary> 
    public ActionStatus actionStatus;
    /// <summary> 
    /// 当前动作序号 
    /// </summary> 
    public int index;
    /// <summary> 
    /// 终点坐标 
    /// </summary> 
    private Vector3 TarPoint;
    /// <summary> 
    /// 动作中的数据组 
    /// </summary> 
    private float[] Datas;

    /// <summary> 
    /// 为敌人设定动作数据 
    /// </summary> 
    public void SetValue(string val) {
        // An empty string skips parsing and keeps Datas as it was, or null if it was never set;
        // only the MoveZ and MoveX cases read it.
        if (val != "") {
            // Pieces are parsed with float.Parse in the current culture, which throws on any piece
            // that is not a number; for example "2,-3" gives Datas {2, -3}, one entry per action
            // position.
            string[] vals = val.Trim().Split(',');
            Datas = new float[vals.Length];
            for (int i = 0; i < vals.Length; i++)
            {
                Datas[i] = float.Parse(vals[i]);
            }
        }
    }

    /// <summary> 
    /// 执行动作 
    /// </summary> 
    public void RunAction(Eaction ea) {
        // Nothing here loops: each call performs at most one stage. The ea passed in is switched
        // on independently of index, so the caller must keep them in step for Datas and the wrap
        // check to match.
        switch (ea) {
            case Eaction.Null://空动作，停滞状态
                // The idle case resets enemyClass.CD to 1 and leaves actionStatus and index
                // unchanged.
                enemyClass.SetStatus(EnemyStatus.Null);
                enemyClass.CD = 1;
                enemyClass.Nav_Enter();
                break;
            case Eaction.MoveZ://按Z轴移动
                switch (actionStatus) {
                    case ActionStatus.Re:
                        //--启动移动
                        Transform t = GameObject.Find("SceneObj").transform;//获得物体在场景的局部坐标
                        // The offset is applied in SceneObj's local space, so it follows that
                        // object's rotation and scale; the result is converted back to world space
                        // before it becomes the navigation target.
                        TarPoint = t.InverseTransformPoint(this.transform.position);
                        // Datas shares its counter with enemyClass.eaction, so with Datas {2, -3}
                        // and index 1 the target shifts 3 local units back along z.
                        TarPoint.z += (Datas[index]);
                        TarPoint = t.TransformPoint(TarPoint);//赋予转化
                        enemyClass.Nav_SetDestination(TarPoint, enemyClass.basicData.Speed);
                        actionStatus = ActionStatus.Run;
                        break;
                    case ActionStatus.Run://启动移动，直到检测目标点后，设置相应的状态
                        // Polled on every call until Nav_IsPoint reports arrival; the destination
                        // is then reset to the current position so the agent halts there instead
                        // of keeping the old target.
                        if (enemyClass.Nav_IsPoint()) {
                            enemyClass.Nav_SetDestination(this.transform.position, enemyClass.basicData.Speed);
                            actionStatus = ActionStatus.Rig;
                        }
                        break;
                    case ActionStatus.Rig:
                        // With eaction of length 3 and index 2, index becomes 3, wraps to 0 and
                        // the enemy returns to status Null while actionStatus stays Rig; otherwise
                        // the status goes back to Action and the next call starts at Re.
                        index += 1;
                        if (index >= enemyClass.eaction.Length) {
                            index = 0;
                            enemyClass.SetStatus(EnemyStatus.Null);
                        } else {
                            enemyClass.SetStatus(EnemyStatus.Action);
                            actionStatus = ActionStatus.Re;
                        }
                        break;
                }
                break;
            case Eaction.MoveX://按X轴移动
                switch (actionStatus) {
                    // Same three stages as MoveZ, with the parameter added to the local x
                    // coordinate instead of z.
                    case ActionStatus.Re:
                        //--启动移动
                        Transform t = GameObject.Find("SceneObj").transform;//获得物体在场景的局部坐标
                        TarPoint = t.InverseTransformPoint(this.transform.position);
                        TarPoint.x += (Datas[index]);
                        TarPoint = t.TransformPoint(TarPoint);//赋予转化
                        enemyClass.Nav_SetDestination(TarPoint, enemyClass.basicData.Speed);
                        actionStatus = ActionStatus.Run;
                        break;
                    case ActionStatus.Run://启动移动，直到检测目标点后，设置相应的状态
                        if (enemyClass.Nav_IsPoint()) {
                            enemyClass.Nav_SetDestination(this.transform.position, enemyClass.basicData.Speed);
                            actionStatus = ActionStatus.Rig;
                        }
                        break;
                    case ActionStatus.Rig:
                        index += 1;
                        if (index >= enemyClass.eaction.Length) {
                            index = 0;
                            enemyClass.SetStatus(EnemyStatus.Null);
                        } else {
                            enemyClass.SetStatus(EnemyStatus.Action);
                            actionStatus = ActionStatus.Re;
                        }
                        break;
                }
                break;
            case Eaction.AttackBack://向后攻击，间隔1秒后再攻击一次
                switch (actionStatus) {
                    // The first hit lands at once on entering Re, and CD is set to 1 so a second
                    // hit follows after the countdown in Run.
                    case ActionStatus.Re:
                        enemyClass.CD = 1;
                        enemyClass.AttackPlayer(enemyClass.Target, enemyClass.EnemyWeapon, -enemyClass.transform.forward);
                        actionStatus = ActionStatus.Run;
                        break;
                    case ActionStatus.Run:
                        // CD drops by one fixed step per call; with a fixedDeltaTime of 0.02 the
                        // second attack fires after roughly 50 Run calls, and the <= 0 test still
                        // triggers on a step that overshoots.
                        enemyClass.CD -= Time.fixedDeltaTime;
                        if (enemyClass.CD <= 0) {
                            enemyClass.AttackPlayer(enemyClass.Target, enemyClass.EnemyWeapon, -enemyClass.transform.forward);
                            actionStatus = ActionStatus.Rig;
                        }
                        break;
                    case ActionStatus.Rig:
                        index += 1;
                        if (index >= enemyClass.eaction.Length) {
                            index = 0;
                            enemyClass.SetStatus(EnemyStatus.Null);
                        } else {
                            enemyClass.SetStatus(EnemyStatus.Action);
                            actionStatus = ActionStatus.Re;
                        }
                        break;
                }
                break;
            case Eaction.AttackForward://向前攻击，间隔1秒后再攻击一次
                switch (actionStatus) {
                    // Mirrors AttackBack but aims along the enemy's forward axis.
                    case ActionStatus.Re:
                        enemyClass.CD = 1;
                        enemyClass.AttackPlayer(enemyClass.Target, enemyClass.EnemyWeapon, enemyClass.transform.forward);
                        actionStatus = ActionStatus.Run;
                        break;
                    case ActionStatus.Run:
                        enemyClass.CD -= Time.fixedDeltaTime;
                        if (enemyClass.CD <= 0) {
                            enemyClass.AttackPlayer(enemyClass.Target, enemyClass.EnemyWeapon, enemyClass.transform.forward);
                            actionStatus = ActionStatus.Rig;
                        }
                        break;
                    case ActionStatus.Rig:
                        index += 1;
                        if (index >= enemyClass.eaction.Length) {
                            index = 0;
                            enemyClass.SetStatus(EnemyStatus.Null);
                        } else {
                            enemyClass.SetStatus(EnemyStatus.Action);
                            actionStatus = ActionStatus.Re;
                        }
                        break;
                }
                break;
            case Eaction.AttackRight://向右攻击，间隔1秒后再攻击一次
                switch (actionStatus) {
                    // Mirrors AttackBack but aims along transform.right.
                    case ActionStatus.Re:
                        enemyClass.CD = 1;
                        enemyClass.AttackPlayer(enemyClass.Target, enemyClass.EnemyWeapon, enemyClass.transform.right);
                        actionStatus = ActionStatus.Run;
                        break;
                    case ActionStatus.Run:
                        enemyClass.CD -= Time.fixedDeltaTime;
                        if (enemyClass.CD <= 0) {
                            enemyClass.AttackPlayer(enemyClass.Target, enemyClass.EnemyWeapon, enemyClass.transform.right);
                            actionStatus = ActionStatus.Rig;
                        }
                        break;
                    case ActionStatus.Rig:
                        index += 1;
                        if (index >= enemyClass.eaction.Length) {
                            index = 0;
                            enemyClass.SetStatus(EnemyStatus.Null);
                        } else {
                            enemyClass.SetStatus(EnemyStatus.Action);
                            actionStatus = ActionStatus.Re;
                        }
                        break;
                }
                break;
            case Eaction.AttackLeft://向左攻击，间隔1秒后再攻击一次
                switch (actionStatus) {
                    // Mirrors AttackBack but aims along -transform.right, the enemy's left.
                    case ActionStatus.Re:
                        enemyClass.CD = 1;
                        enemyClass.AttackPlayer(enemyClass.Target, enemyClass.EnemyWeapon, -enemyClass.transform.right);
                        actionStatus = ActionStatus.Run;
                        break;
                    case ActionStatus.Run:
                        enemyClass.CD -= Time.fixedDeltaTime;
                        if (enemyClass.CD <= 0) {
                            enemyClass.AttackPlayer(enemyClass.Target, enemyClass.EnemyWeapon, -enemyClass.transform.right);
                            actionStatus = ActionStatus.Rig;
                        }
                        break;
                    case ActionStatus.Rig:
                        index += 1;
                        if (index >= enemyClass.eaction.Length) {
                            index = 0;
                            enemyClass.SetStatus(EnemyStatus.Null);
                        } else {
                            enemyClass.SetStatus(EnemyStatus.Action);
                            actionStatus = ActionStatus.Re;
                        }
                        break;
                }
                break;
        }
    }
}
