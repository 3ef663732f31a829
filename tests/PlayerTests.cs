/*
 * Tests the HUD, the pause panel and the player in a level built from StartBtn. EnterLevel keeps
 * the player and GameManager. Guard, Arm and Drop set the player up as the game's own loaders do.
 * The tests press and click the touch canvas's buttons through GameTest's handlers and advance
 * EngineLoop. Results are read from GameManager's values, the HUD texts, bullets counted by
 * SciFiProjectileScript and the popup texts.
 */
using System.Collections.Generic;
using System.Linq;
using SciFiArsenal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The HUD, the pause panel and the player in play, in a level built from StartBtn.
public class PlayerTests : GameTest
{
    const string Ui = "MainCanvas(Clone)/Normal/PlayerUi(Clone)/";
    const string Touch = "EasyTouchControlsCanvas/";

    GameObject player;
    GameManager gm;

    void EnterLevel()
    {
        StartGame();
        Click("MainCanvas(Clone)/Normal/StartUi(Clone)/StartBtn");
        EngineLoop.Run(5);
        player = Find("Player");
        gm = GameManager.Instance;
    }

    // Walks into a room with enemies (a fight room if there is one; beside its centre) and waits for its enemies to wake.
    SmallClose EnterFight()
    {
        SmallClose room = Object.FindObjectsOfType<SmallClose>().OrderBy(s => s.Mdatas.CloseType != "FIGHT").First(s => s.enemyClasses.Count > 0);
        player.transform.position = room.transform.position + new Vector3(1, 0, 0);
        EngineLoop.Run(1);
        return room;
    }

    // Keeps stray hits, stuns and frost of the level from stalling the player during a check.
    void Guard()
    {
        player.GetComponent<PlayerController>().IsInvincible = true;
        player.GetComponent<PlayerSkill>().SetSkill("17");
    }

    // Arms a weapon as PlayerLoading does.
    void Arm(string id)
    {
        PlayerWeapon w = player.GetComponent<PlayerWeapon>();
        w.WeaponId = id;
        // InitWeapon runs before InitWeaponModel, as in PlayerLoading.
        w.InitWeapon();
        w.InitWeaponModel();
    }

    // A prop of the map's kind, set as MapClass sets it, at the player's feet.
    GameObject Drop(string kind, string id)
    {
        GameObject prop = Object.Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/" + kind), player.transform.position, Quaternion.identity);
        prop.GetComponent<PropScript>().PropId = id;
        // InitModel runs after PropId is set, so it builds the model for the new id.
        prop.GetComponent<PropScript>().InitModel();
        // 0.1 s lets the pickup trigger meet the player.
        EngineLoop.Run(0.1f);
        return prop;
    }

    static int Bullets()
    {
        // Counts live player bullets, leaving out turret bullets.
        return Object.FindObjectsOfType<SciFiProjectileScript>().Count(s => !s.IsBarbetteBullet);
    }

    // The player's bullets seen over that many frames.
    static HashSet<SciFiProjectileScript> Shots(int frames)
    {
        HashSet<SciFiProjectileScript> shots = new HashSet<SciFiProjectileScript>();
        for (int i = 0; i < frames; i++)
        {
            // A HashSet keeps a bullet alive over many frames counted once.
            shots.UnionWith(Object.FindObjectsOfType<SciFiProjectileScript>().Where(s => !s.IsBarbetteBullet));
            EngineLoop.Frame();
        }
        return shots;
    }

    static string Popup()
    {
        return string.Join("|", Object.FindObjectsOfType<WorldTxTUp>().Select(t => t.GetText.text));
    }

    [Fact]
    public void HudShowsStatsGoldWeaponsAndPerksAndFollowsChanges()
    {
        EnterLevel();
        Assert.Equal("100", TextAt(Ui + "HpValue/NowText"));
        Assert.Equal("100", TextAt(Ui + "MpValue/MaxText"));
        Assert.Equal("200", TextAt(Ui + "EnergyValue/MaxText"));
        Assert.Equal("Pistol", Find(Ui + "Weapon1").GetComponent<Image>().sprite.name);
        gm.PlayerHp -= 30;
        gm.PlayerEnergy -= 50;
        gm.Gold += 25;
        Assert.Equal("70", TextAt(Ui + "HpValue/NowText"));
        // 70 of 100 HP fills the slider to 0.7, checked to three decimals.
        Assert.Equal(0.7f, Find(Ui + "HpSlider").GetComponent<Slider>().value, 3);
        Assert.Equal("150", TextAt(Ui + "EnergyValue/NowText"));
        Assert.Equal("25", TextAt(Ui + "GoldText"));
        player.GetComponent<PlayerSkill>().SetSkill("5");
        // The message makes the skill list redraw.
        SendMessageCenter.SendMessage(E_MessageType.PlayerSkillUiListener);
        Assert.Equal("Berserker", Find(Ui + "SkillList/Skill1").GetComponent<Image>().sprite.name);
        Assert.Equal("狂暴", TextAt(Ui + "SkillList/Skill1/Name"));
    }

    [Fact]
    public void PausePanelStopsTheGameResumesAndGoesBackToStart()
    {
        EnterLevel();
        Click(Ui + "StopBtn");
        // Pausing sets timeScale to 0 and hides the touch canvas. GoonBtn restores both and closes
        // the panel.
        Assert.Equal(0, Time.timeScale);
        Assert.Null(GameObject.Find("EasyTouchControlsCanvas"));
        Click(Ui + "StopPanel/GoonBtn");
        Assert.Equal(1, Time.timeScale);
        Find(Touch + "ShootBtn");
        Assert.Null(GameObject.Find(Ui + "StopPanel"));

        Click(Ui + "StopBtn");
        // BackBtn returns to the start screen with timeScale 1 and no player.
        Click(Ui + "StopPanel/BackBtn");
        EngineLoop.Run(1);
        Assert.Equal(1, Time.timeScale);
        Find("MainCanvas(Clone)/Normal/StartUi(Clone)/StartBtn");
        Assert.Null(GameObject.Find("Player"));
        Assert.Null(GameObject.Find(Ui + "StopBtn"));
    }

    [Fact]
    public void JoystickMovesAndTurnsThePlayerAndAFallKills()
    {
        EnterLevel();
        Guard();
        Arm("2");
        Vector3 start = player.transform.position;
        ETCInput.SetAxis("Horizontal", 1);
        EngineLoop.Run(0.2f);
        // A full right stick for 0.2 s moves about 3.3 units along x, compared to one decimal, and
        // turns the player to yaw 90.
        Assert.Equal(3.3f, player.transform.position.x - start.x, 1);
        Assert.Equal(90, player.transform.eulerAngles.y, 1);
        ETCInput.SetAxis("Horizontal", 0);
        EngineLoop.Run(1);
        float x = player.transform.position.x;
        EngineLoop.Run(1);
        // After release and one settling second, the player stays put.
        Assert.Equal(x, player.transform.position.x, 2);
        // the camera follows a walk forward at its own height
        Transform cam = Find("Main Camera").transform;
        Vector3 was = cam.position;
        ETCInput.SetAxis("Vertical", 1);
        EngineLoop.Run(0.2f);
        ETCInput.SetAxis("Vertical", 0);
        EngineLoop.Run(0.5f);
        // The camera keeps its height and moves along z after the player.
        Assert.Equal(was.y, cam.position.y, 2);
        Assert.True(cam.position.z - was.z > 1);

        player.GetComponent<PlayerController>().IsInvincible = false;
        // Dropping to y -31 with invincibility off brings HP to 0 within 0.1 s.
        player.transform.position = new Vector3(0, -31, 0);
        EngineLoop.Run(0.1f);
        Assert.Equal(0, gm.PlayerHp);
    }

    // The camera turns what stands between it and the player transparent, not what stands behind the player.
    [Fact]
    public void TheCameraSeesThroughWhatStandsBeforeThePlayer()
    {
        // The camera sits at the origin, so the block at z 2 stands between it and the target at z
        // 5. The block at z 8 stands behind the target.
        CameraClass cam = new GameObject("Cam").AddComponent<CameraClass>();
        cam.alphaMat = new Material();
        GameObject target = new GameObject("Target");
        target.AddComponent<BoxCollider>();
        target.transform.position = new Vector3(0, 0, 5);
        MeshRenderer before = Block(2);
        MeshRenderer behind = Block(8);
        cam.ViewTarget(target.transform);
        Assert.Same(cam.alphaMat, before.sharedMaterial);
        Assert.NotSame(cam.alphaMat, behind.sharedMaterial);
        // Moved aside to x 5, the block leaves the line and loses the alpha material.
        before.transform.position = new Vector3(5, 0, 2);
        cam.ViewTarget(target.transform);
        Assert.NotSame(cam.alphaMat, before.sharedMaterial);
    }

    static MeshRenderer Block(float z)
    {
        GameObject block = new GameObject("Block");
        block.AddComponent<BoxCollider>();
        block.transform.position = new Vector3(0, 0, z);
        MeshRenderer r = block.AddComponent<MeshRenderer>();
        r.sharedMaterial = new Material();
        return r;
    }

    [Fact]
    public void TheNearestEnemyInSightIsMarked()
    {
        EnterLevel();
        EnterFight();
        EngineLoop.Run(0.5f);
        // Only active enemies that are not dead bodies count.
        EnemyCon[] live = gm.EnemyList.Where(t => t != null && t.gameObject.activeInHierarchy).Select(t => t.GetComponent<EnemyCon>()).Where(e => !e.Status(EnemyStatus.DeadBody)).ToArray();
        float nearest = live.Min(e => Vector3.Distance(e.transform.position, player.transform.position));
        // the target of the last scan (0.2 s ago, so within a step of the nearest) shows its Mark, the others seen lose theirs
        Assert.Contains(live, e => e.Mark.gameObject.activeSelf && Vector3.Distance(e.transform.position, player.transform.position) < nearest + 1);
        Assert.Contains(live, e => !e.Mark.gameObject.activeSelf);
    }

    [Fact]
    public void HeldShootFiresAtTheRateAndHitsTheTargetAndAnEmptyGunSaysSo()
    {
        EnterLevel();
        Guard();
        SmallClose room = EnterFight();
        int hp = room.enemyClasses.Sum(e => e.HP);
        Press(Touch + "ShootBtn", true);
        // Holding the button fires 4 bullets over 50 frames.
        Assert.Equal(4, Shots(50).Count);
        Press(Touch + "ShootBtn", false);
        EngineLoop.Run(1);
        Assert.True(room.enemyClasses.Sum(e => e.HP) < hp);

        // With no energy, a press fires nothing and shows a popup.
        gm.PlayerEnergy = 0;
        Press(Touch + "ShootBtn", true);
        Press(Touch + "ShootBtn", false);
        Assert.Equal(0, Bullets());
        Assert.Contains("能量不足,请切换武器", Popup());
    }

    [Fact]
    public void EachWeaponTypeFiresItsOwnWayAndSpendsEnergy()
    {
        EnterLevel();
        Guard();
        LineRenderer line = player.transform.Find("PlayerModel/ShootPoint").GetComponent<LineRenderer>();
        Arm("3");
        // Weapon 3 shows its aim line while held and fires one bullet on release. That costs 3
        // energy, 200 to 197, and the bullet is gone within a second.
        Press(Touch + "ShootBtn", true);
        Assert.True(line.enabled);
        Assert.Equal(0, Bullets());
        Press(Touch + "ShootBtn", false);
        Assert.Equal(1, Bullets());
        Assert.Equal(197, gm.PlayerEnergy);
        EngineLoop.Run(1);
        Assert.Equal(0, Bullets());

        Arm("4");
        Press(Touch + "ShootBtn", true);
        // Weapon 4 shows its gather image while held. A one-second charge fires a bullet of scale
        // 0.5.
        Assert.True(Find(Ui + "GatherImg").GetComponent<Image>().enabled);
        EngineLoop.Run(1);
        Press(Touch + "ShootBtn", false);
        Assert.Contains(Object.FindObjectsOfType<SciFiProjectileScript>(), b => b.transform.localScale.x == 0.5f);
        EngineLoop.Run(2);

        // a weapon with an element of its own (no row of the table has one) hits with it where no perk element rolls
        Arm("6");
        player.GetComponent<PlayerWeapon>().Weapon.Skill = 2;
        Press(Touch + "ShootBtn", true);
        // Weapon 6 puts a sight bead out while held. The flash lands on the bead with the weapon's
        // own skill 2.
        Transform bead = GameObject.Find("SightBead(Clone)").transform;
        EngineLoop.Run(0.3f);
        Press(Touch + "ShootBtn", false);
        Assert.Equal(bead.position, Object.FindObjectOfType<FlashAttackScript>().transform.position);
        Assert.Equal(2, Object.FindObjectOfType<FlashAttackScript>().Skill);

        Arm("7");
        Press(Touch + "ShootBtn", true);
        Press(Touch + "ShootBtn", false);
        // One press of weapon 7 gives 7 bullets within 40 frames.
        Assert.Equal(7, Shots(40).Count);
        EngineLoop.Run(2);

        Arm("5");
        player.GetComponent<PlayerWeapon>().Weapon.Skill = 1;
        Press(Touch + "ShootBtn", true);
        Press(Touch + "ShootBtn", false);
        // Weapon 5 fires 5 bullets at once, each carrying the weapon's skill 1.
        Assert.Equal(5, Bullets());
        Assert.All(Object.FindObjectsOfType<SciFiProjectileScript>(), b => Assert.Equal(1, b.skill));
        EngineLoop.Run(2);

        Arm("20");
        Press(Touch + "ShootBtn", true);
        Press(Touch + "ShootBtn", false);
        // Weapon 20 fires a bullet that explodes late.
        Assert.Contains(Object.FindObjectsOfType<SciFiProjectileScript>(), b => b.IsDelayExp);
    }

    [Fact]
    public void SwordSwingHitsEachEnemyInReachOnce()
    {
        EnterLevel();
        Guard();
        SmallClose room = EnterFight();
        Arm("2");
        EnemyCon enemy = (EnemyCon)room.enemyClasses[0];
        int hp = enemy.HP;
        // 2.5 units behind the enemy along z, facing +z toward it.
        player.transform.position = enemy.transform.position - new Vector3(0, 0, 2.5f);
        player.transform.eulerAngles = Vector3.zero;
        Press(Touch + "ShootBtn", true);
        Press(Touch + "ShootBtn", false);
        EngineLoop.Run(0.3f);
        // one swing's 60 off (down to 0), or "无效" / the shield's "装甲伤害" where the enemy shrugs hits off
        Assert.True(enemy.HP <= Mathf.Max(0, hp - 60) && enemy.HP > hp - 120 || Popup().Contains("无效") || Popup().Contains("装甲"), hp + " -> " + enemy.HP);
        Assert.NotNull(player.transform.Find("SwordSlash(Clone)"));
    }

    [Fact]
    public void RollSpendsStaminaTurnsIntoTheBallBouncesEnemiesAndEnds()
    {
        EnterLevel();
        Guard();
        GameObject model = player.transform.Find("PlayerModel").gameObject;
        Click(Touch + "SkillBtn");
        // free while no room fight is on
        Assert.Equal(player.GetComponent<PlayerController>().NoneEnemy ? 100 : 70, gm.PlayerMp);
        Assert.True(player.transform.Find("BlockModel").gameObject.activeSelf);
        Assert.False(model.activeSelf);
        // Rolling sets the speed to 60 and hides the model behind the ball. After a second the
        // model returns at speed 15.
        Assert.Equal(60, player.GetComponent<PlayerController>().speed);
        EngineLoop.Run(1);
        Assert.True(model.activeSelf);
        Assert.Equal(15, player.GetComponent<PlayerController>().speed);

        SmallClose room = EnterFight();
        // Ordering by the negative distance picks the farthest idle enemy.
        EnemyClass enemy = room.enemyClasses.Where(e => e.Estatus == EnemyStatus.Null).OrderBy(e => -Vector3.Distance(e.transform.position, player.transform.position)).First();
        int hp = enemy.HP;
        gm.PlayerMp = 100;
        Click(Touch + "SkillBtn");
        // In a fight a roll costs 30 stamina.
        Assert.Equal(70, gm.PlayerMp);
        player.transform.position = enemy.transform.position;
        EngineLoop.Run(0.1f);
        // bounced off with 100 damage (a heavier one stuns the player instead; a shield takes it)
        Assert.True(enemy.Estatus == EnemyStatus.Bounce || enemy.HP <= hp - 100 || Popup().Contains("装甲"), enemy.Estatus + " " + hp + " -> " + enemy.HP);
        EngineLoop.Run(1);
        // 5 stamina is too little for a roll, which shows a popup.
        gm.PlayerMp = 5;
        Click(Touch + "SkillBtn");
        Assert.Contains("耐力不足,请等待恢复", Popup());
        // With perk 2 the roll costs 15.
        player.GetComponent<PlayerSkill>().SetSkill("2");
        gm.PlayerMp = 100;
        Click(Touch + "SkillBtn");
        Assert.Equal(85, gm.PlayerMp);
    }

    [Fact]
    public void Skill2HalvesTheFireIntervalForFiveSecondsWithItsCooldownShown()
    {
        EnterLevel();
        Guard();
        PlayerController pc = player.GetComponent<PlayerController>();
        Image fill = Find(Touch + "Skill2Btn/FillImage").GetComponent<Image>();
        Click(Touch + "Skill2Btn");
        // Skill 2 halves ShootDis from 1 to 0.5.
        Assert.Equal(0.5f, pc.ShootDis);
        EngineLoop.Run(2);
        // A fill of 0.8 after 2 s and 0 after 10.1 s fits a ten-second cooldown that empties
        // linearly.
        Assert.Equal(0.8f, fill.fillAmount, 1);
        EngineLoop.Run(3.1f);
        // After 5.1 s the interval is back to 1.
        Assert.Equal(1, pc.ShootDis);
        Click(Touch + "Skill2Btn");
        // A second click during the cooldown changes nothing.
        Assert.Equal(1, pc.ShootDis);
        EngineLoop.Run(5);
        Assert.Equal(0, fill.fillAmount);
    }

    [Fact]
    public void WeaponPropsAreTakenOrSwappedAndTheSlotsFollowTheButton()
    {
        EnterLevel();
        PlayerWeapon w = player.GetComponent<PlayerWeapon>();
        Click(Touch + "ChangeWeaponBtn");
        // With no back weapon, switching keeps weapon 1.
        Assert.Equal("1", w.WeaponId);

        Drop("Weapons", "3");
        // Picking up weapon 3 arms it and moves 1 to the back slot. Both HUD slots and the hand
        // model follow.
        Assert.Equal("3", w.WeaponId);
        Assert.Equal("1", w.BackWeaponId);
        Assert.Equal("LaserGun", Find(Ui + "Weapon1").GetComponent<Image>().sprite.name);
        Assert.Equal("Pistol", Find(Ui + "Weapon2").GetComponent<Image>().sprite.name);
        Assert.Equal("LaserGun(Clone)", player.transform.Find("PlayerModel/GunEneity").GetChild(0).name);
        Click(Touch + "ChangeWeaponBtn");
        Assert.Equal("1", w.WeaponId);
        Assert.Equal("3", w.BackWeaponId);
        Assert.Equal("LaserGun", Find(Ui + "Weapon2").GetComponent<Image>().sprite.name);

        GameObject prop = Drop("Weapons", "2");
        // With both slots full, standing on a weapon prop turns the switch button's icon red.
        Assert.Equal(Color.red, Find(Touch + "ChangeWeaponBtn").transform.GetChild(1).GetComponent<Image>().color);
        Click(Touch + "ChangeWeaponBtn");
        Assert.Equal("2", w.WeaponId);
        // The swap leaves the old weapon 1 in the prop and puts the sword in the right hand.
        Assert.Equal("1", prop.GetComponent<PropScript>().PropId);
        Assert.Equal("Sword(Clone)", player.transform.Find("PlayerModel/Hips/mixamorig:RightHand").GetChild(0).name);
        player.transform.position += new Vector3(5, 0, 0);
        EngineLoop.Run(0.1f);
        // Five units away the icon dims to alpha 0.4.
        Assert.Equal(0.4f, Find(Touch + "ChangeWeaponBtn").transform.GetChild(1).GetComponent<Image>().color.a, 3);
    }

    [Fact]
    public void SuppliesFillUpToTheMaxAndTheTalentPointFlagsPause()
    {
        EnterLevel();
        gm.PlayerHp = 50;
        Drop("Supplies", "1");
        // Supply 1 heals 20, 50 to 70. Supply 3 stops at the maximum of 100.
        Assert.Equal(70, gm.PlayerHp);
        Drop("Supplies", "3");
        Assert.Equal(100, gm.PlayerHp);
        gm.PlayerMp = 10;
        Drop("Supplies", "4");
        Assert.True(gm.PlayerMp >= 30);
        gm.PlayerEnergy = 180;
        Drop("Supplies", "7");
        // Supply 7 fills energy from 180 to the maximum of 200.
        Assert.Equal(200, gm.PlayerEnergy);
        Drop("Supplies", "10");
        // Supply 10 gives a talent point. It shows a world text and lights the pause button's
        // outline.
        Assert.Equal(1, player.GetComponent<PlayerGift>().AddValue);
        Assert.Contains(Object.FindObjectsOfType<WorldTxt>(), t => t.ThisText.text == "加点可用");
        EngineLoop.Run(0.4f);
        Assert.Equal(1, Find(Ui + "StopBtn").GetComponent<Outline>().effectColor.a, 2);
        // Every prop used here is gone from the player's feet.
        Assert.DoesNotContain(Object.FindObjectsOfType<PropScript>(), p => p.transform.position == player.transform.position);
    }

    [Fact]
    public void DamageGoesThroughGameManagerWithInvincibilityAndStatusesWearOff()
    {
        EnterLevel();
        PlayerController pc = player.GetComponent<PlayerController>();
        PlayerState st = player.GetComponent<PlayerState>();
        pc.ToBeAttack(10, true);
        // A direct hit of 10 goes through GameManager and shows "10".
        Assert.Equal(90, gm.PlayerHp);
        Assert.Contains("10", Popup());
        st.AddStruck(player.transform);
        Assert.True(pc.BeStruck);
        // While struck the player takes no damage. Within 0.6 s the struck state ends and the next
        // 10 land.
        pc.ToBeAttack(10, true);
        Assert.Equal(90, gm.PlayerHp);
        EngineLoop.Run(0.6f);
        Assert.False(pc.BeStruck);
        pc.ToBeAttack(10, true);
        Assert.Equal(80, gm.PlayerHp);

        st.AddBurn();
        st.AddFrozen();
        st.AddSlow();
        Assert.True(pc.IsFrozen);
        Assert.True(player.transform.Find("FrozenModel").gameObject.activeSelf);
        // The slow halves the speed from 15 to 7.5 while frozen. After 4.5 s both are gone and the
        // burn has taken 15 to 20 HP.
        Assert.Equal(7.5f, pc.speed);
        EngineLoop.Run(4.5f);
        Assert.False(pc.IsFrozen);
        Assert.Equal(15, pc.speed);
        Assert.InRange(gm.PlayerHp, 60, 65);
        Assert.Equal("火焰元素", gm.Enemyhit);

        // a stop with a slow and a second stop inside it gives the speed back as it was
        st.AddStop(1);
        st.AddSlow();
        st.AddStop(1);
        // Two stops and a slow hold the speed at 0. Three seconds later it is back at exactly 15.
        Assert.Equal(0, pc.speed);
        EngineLoop.Run(3);
        Assert.Equal(15, pc.speed);
        // damage that reaches GameManager during a roll (a burn tick, a turret's bullet) counts
        int hp = gm.PlayerHp;
        Click(Touch + "SkillBtn");
        gm.PlayerHp -= 10;
        Assert.Equal(hp - 10, gm.PlayerHp);
    }

    [Fact]
    public void AnEnemyBulletHurtsThePlayerThroughGameManager()
    {
        EnterLevel();
        // Taken from the pool far below the floor and moved onto the player only after SetData, so
        // the hit uses the row's data.
        GameObject b = ObjectPool.instance.Get("QXPrefab/PistolsBullet", new Vector3(0, -50, 0), Quaternion.identity);
        BulletCon bullet = b.GetComponent<BulletCon>();
        bullet.SetData(Singleton<CfgController>.Instance.ReadEBullet("1"));
        b.transform.position = player.transform.position + Vector3.up;
        EngineLoop.Run(0.1f);
        // The player loses exactly the bullet's ATK, which also shows as a popup.
        Assert.Equal(100 - bullet.EBullet.ATK, gm.PlayerHp);
        Assert.Contains(bullet.EBullet.ATK.ToString(), Popup());
    }

    [Fact]
    public void BulletDamageSumsAttackTalentCritAndPerksAndPoisonRollsAlone()
    {
        EnterLevel();
        Guard();
        player.GetComponent<PlayerGift>().AddAttackCount = 1;
        PlayerSkill skill = player.GetComponent<PlayerSkill>();
        skill.SetSkill("8");
        skill.SetSkill("12");
        skill.SetSkill("3");
        skill.SetSkill("9");
        Press(Touch + "ShootBtn", true);
        // Holding the button for 1500 frames fires more than 90 bullets while energy stays at 200.
        HashSet<SciFiProjectileScript> shots = Shots(1500);
        Assert.Equal(200, gm.PlayerEnergy);
        Assert.True(shots.Count > 90);
        Assert.Contains(shots, s => s.skill == 3);
        // The only element that rolls is skill 3; every other bullet has skill 0.
        Assert.All(shots, s => Assert.True(s.skill == 0 || s.skill == 3));
        // 60 × 1.4 gives 84 and 60 × 1.9 gives 114. With ±25 that makes 59 to 109 for a normal
        // bullet and 89 to 139 for a crit.
        Assert.All(shots, s => Assert.InRange(s.attack, s.Crit ? 60 * 1.9f - 25 : 60 * 1.4f - 25, s.Crit ? 60 * 1.9f + 25 : 60 * 1.4f + 25));
    }

    [Fact]
    public void ShotgunNeedsFiveShotsOfEnergyAndInfiniteEnergyLocksTheRollButFreesShots()
    {
        EnterLevel();
        Arm("5");
        // Four energy is below the shotgun's five, so nothing fires and a popup shows.
        gm.PlayerEnergy = 4;
        Press(Touch + "ShootBtn", true);
        Press(Touch + "ShootBtn", false);
        Assert.Equal(0, Bullets());
        Assert.Contains("能量不足!", Popup());
        player.GetComponent<PlayerSkill>().SetSkill("3");
        player.GetComponent<PlayerSkill>().SetSkill("3");
        // Perk 3 taken twice cuts MaxHp to 40 and removes the roll button.
        Assert.Equal(40, gm.MaxHp);
        Assert.Null(GameObject.Find(Touch + "SkillBtn"));
        EngineLoop.Run(1);
        Press(Touch + "ShootBtn", true);
        Press(Touch + "ShootBtn", false);
        // Five bullets now fire and energy stays at 4.
        Assert.Equal(5, Bullets());
        Assert.Equal(4, gm.PlayerEnergy);
        // dropped (once too often), the perk gives the roll and the health back once
        player.GetComponent<PlayerSkill>().SetSkill("3", false);
        player.GetComponent<PlayerSkill>().SetSkill("3", false);
        // MaxHp returns to 100 and the roll button returns.
        Assert.Equal(100, gm.MaxHp);
        Find(Touch + "SkillBtn");
    }
}
