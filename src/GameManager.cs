/*
 * Tracks the player's health, mana, energy, coins, gold and play time, and drives the death,
 * revive and victory flow. Awake reads the maxima from the player config, and FixedUpdate
 * regenerates mana and counts play time. Every stat setter broadcasts through SendMessageCenter so
 * listeners can refresh. GameOver and GameWin latch isOver, which freezes health changes until
 * Dead finishes. ReLife, called after a revive ad, restores full stats and the controls that Dead
 * hid.
 */
using DG.Tweening;
using GameCore;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameManager : UnitySingleton<GameManager>
{

    private List<Transform> enemyList = new List<Transform>();
    public List<Transform> EnemyList { get { return enemyList; } set { enemyList = value; Debug.Log(enemyList.Count); } }

    private int maxHp = 100;
    private int playerHp = 100;

    private int maxMp = 100;
    private int playerMp = 100;

    private int maxEnergy = 200;
    private int playerEnergy = 200;

    /// <summary>
    /// Mana regeneration adds mpGetValue points each time the mpTime countdown of mpGetTime seconds
    /// runs out.
    /// </summary>
    private int mpGetValue = 3;
    private float mpGetTime = 0.5f;
    private float mpTime;

    private bool isOver = false;

    public int PlayerHp { get { return playerHp; }
        set {
            //游戏结束时停止变化
            if (isOver)
            {
                return;
            }
            //当玩家不存在时重新指定玩家
            if (player == null)
            {
                player = GameObject.Find("Player");
            }
            // While the player is invincible, damage returns early, so the state message below is
            // not sent either.
            if (value < playerHp)
            {
                //角色无敌时不受伤
                if (player.GetComponent<PlayerController>().IsInvincible)
                {
                    return;
                }
                //受伤时屏幕震动
                if (player != null && !player.GetComponent<PlayerController>().OnExplosion && !player.GetComponent<PlayerController>().OnSkill)
                {
                    // Camera shake plus a popup of the amount lost; for example, health falling
                    // from 80 to 65 shows 15.
                    Camera.main.transform.DOShakePosition(0.1f, 0.2f, 10, 90,false,true);
                    //角色受伤无爆炸时生成扣伤害飘带文本
                    Singleton<GlobalDatas>.Instance.InsValue((playerHp - value).ToString(), Color.white, 42, player.transform.position, new Color(0f, 0.3f, 1f, 0.5f));
                }
                playerHp = value;
            }
            else if(value > MaxHp)
            {
                value = MaxHp;
                playerHp = value;
            }
            else
            {
                playerHp = value;
            }
            SendMessageCenter.SendMessage(E_MessageType.PlayerStateListener);
            if (player!=null)
            {
                // The danger indicator turns on when health plus the AddHp upgrade is 30 or less.
                Singleton<GlobalDatas>.Instance.ShowDangers_Fun((playerHp+player.GetComponent<PlayerGift>().AddHp<=30));
            }
        } }
    public int PlayerMp { get { return playerMp; } set { playerMp = value; SendMessageCenter.SendMessage(E_MessageType.PlayerStateListener); } }

    public int PlayerEnergy { get { return playerEnergy; } set { playerEnergy = value; SendMessageCenter.SendMessage(E_MessageType.PlayerStateListener); } }

    public int MaxHp { get { return maxHp; } set { maxHp = value; } }
    public int MaxMp { get { return maxMp; } set { maxMp = value; } }

    public int MaxEnergy { get { return maxEnergy; } set { maxEnergy = value; } }

    private int coin;

    /// <summary>
    /// Each read returns the pending coins and resets them to zero, so a value can be read only
    /// once.
    /// </summary>
    public int Coin { get { int value = coin; coin = 0; return value; } set { coin = value; } }

    private int gold;
    private float time;
    private bool startTime;

    private bool isWin;

    public bool IsWin { get { return isWin; } set { isWin = value; } }

    /// <summary>
    /// Set by ReLife; nothing in this class clears it.
    /// </summary>
    public bool isResurrection;

    private string enemyhit = "";
    public string Enemyhit { get { return enemyhit; } set { enemyhit = value; } }

    private GameObject player;

    public Toggle[] SkillTogs;
    public int Gold
    {
        get { return gold; }
        set
        {
            gold = value;
            SendMessageCenter.SendMessage(E_MessageType.GoldListener);
        }
    }

    private void Awake()
    {
        LoadPlayerCfg();
    }

    private void OnEnable()
    {
        // Each enable starts with a full interval before the first regeneration tick.
        mpTime = mpGetTime;
    }

    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        if (PlayerMp<MaxMp)
        {
            if (mpTime <= 0.0f)
            {
                // Adds before clamping, so 98 + 3 becomes 101 and is cut back to 100 below; each
                // assignment sends a state message.
                PlayerMp += mpGetValue;
                //增加魔法值冷却
                if (player==null)
                {
                    player = GameObject.Find("Player");
                }
                // With ReboundBullet the interval doubles from 0.5 to 1 second, halving the
                // regeneration rate.
                if (player!=null&&player.GetComponent<PlayerSkill>().ReboundBullet)
                {
                    mpTime = 2*mpGetTime;
                }
                else
                {
                    mpTime = mpGetTime;
                }
            }
            if (PlayerMp > MaxMp) { PlayerMp = MaxMp; }
            // The countdown runs only while mana is below max, so a full bar pauses the timer
            // where it stands.
            mpTime -= Time.deltaTime;
        }
        // Play time accumulates only between StartTime and GameOver or GameWin.
        if (startTime)
        {
            time += Time.deltaTime;
        }
    }

    public void GameOver()
    {
        // The isOver latch makes repeated calls do nothing until Dead resets it.
        if (!isOver)
        {
            isOver = true;
            startTime = false;
            IsWin = false;
            StartCoroutine(Dead());
        }
    }

    public void GameWin()
    {
        if (!isOver)
        {
            isOver = true;
            startTime = false;
            IsWin = true;
            //胜利界面
            UiManager.Instance.ShowUI(E_UIID.GameOverUi, false);
        }
    }

    private GameObject controlUi;

     /// <summary>
     /// Hides the HUD, guns and joystick and plays the death animation. It then waits 3 seconds of
     /// scaled time and either reloads DemoScene with a fresh HUD or shows the game-over screen.
     /// </summary>
     IEnumerator Dead()
    {
        UiManager.Instance.HideSingleUI(E_UIID.PlayerUi);
        if (player == null)
        {
            player = GameObject.Find("Player");
        }
        controlUi = GameObject.Find("EasyTouchControlsCanvas");
        //隐藏枪械按钮
        if (player.transform.Find("PlayerModel/GunEneity") != null)
        {
            player.transform.Find("PlayerModel/GunEneity").gameObject.SetActive(false);
        }
        if (player.transform.Find("PlayerModel/BackGun") != null)
        {
            player.transform.Find("PlayerModel/BackGun").gameObject.SetActive(false);
        }
        //死亡动画
        player.transform.Find("PlayerModel").GetComponent<Animator>().SetTrigger("Dead");
        if (controlUi != null)
        {
            //关闭虚拟摇杆
            controlUi.SetActive(false);
        }
        yield return new WaitForSeconds(3);
        if (SceneManager.GetActiveScene().name == "DemoScene")
        {
            Singleton<SceneController>.Instance.LoadSceneAsync("DemoScene", () => {
                UiManager.Instance.ShowUI(E_UIID.PlayerUi, false);
            });
        }
        else
        {
            //失败界面
            UiManager.Instance.ShowUI(E_UIID.GameOverUi, false);
        }
        // Clearing isOver lets health change again and allows the next GameOver.
        isOver = false;
        LevelManager.Instance.Schedule = 0;
    }

    /// <summary>
    /// Undoes what Dead hid; controlUi is set only after Dead has run.
    /// </summary>
    public void ReLife()
    {
        if (player.transform.Find("PlayerModel/GunEneity") != null)
        {
            player.transform.Find("PlayerModel/GunEneity").gameObject.SetActive(true);
        }
        if (player.transform.Find("PlayerModel/BackGun") != null)
        {
            player.transform.Find("PlayerModel/BackGun").gameObject.SetActive(true);
        }
        if (controlUi != null)
        {
            //开启虚拟摇杆
            controlUi.SetActive(true);
        }
        //重新接入,先显示血条界面,它才能收到下面的恢复消息
        UiManager.Instance.ShowUI(E_UIID.PlayerUi, false);
        //恢复
        PlayerHp = MaxHp;
        // Mana and energy go through their setters, so listeners are notified of the refill.
        PlayerMp = MaxMp;
        PlayerEnergy = MaxEnergy;
        isResurrection = true;
        // The run goes on, so the play timer that GameOver stopped runs again.
        StartTime();
    }

    public void StartTime()
    {
        startTime = true;
    }

    public string GetGameTime()
    {
        // Truncates to whole seconds; for example, 125.7 becomes 2分5秒.
        int sum = (int)time;
        int m = sum/60;
        int s = sum%60;

        return m+"分"+s+"秒";
    }

    /// <summary>
    /// Overwrites the elapsed time that FixedUpdate adds to.
    /// </summary>
    public void SetTime(float time)
    {
        this.time = time;
    }

    /// <summary>
    /// Config keys 1, 2 and 3 give max energy, health and mana. Each current value is assigned
    /// directly to its field, bypassing the setters, so no messages are sent.
    /// </summary>
    public void LoadPlayerCfg()
    {
        //最大能量,血量与mp从配置表取值
        MaxHp = (int)Singleton<CfgController>.Instance.ReadPlayerCfg("2").Value;
        playerHp = MaxHp;
        MaxMp = (int)Singleton<CfgController>.Instance.ReadPlayerCfg("3").Value;
        playerMp = MaxMp;
        MaxEnergy = (int)Singleton<CfgController>.Instance.ReadPlayerCfg("1").Value;
        playerEnergy = MaxEnergy;
    }
}
