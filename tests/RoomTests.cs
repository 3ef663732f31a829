using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SciFiArsenal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Perk effects, talent points, shop and the room's objects, in a running level.
public class RoomTests : GameTest
{
    const string Ui = "MainCanvas(Clone)/Normal/PlayerUi(Clone)/";
    GameObject player;

    // As a user starts a run: StartBtn, then the level builds with the player in its START room.
    void StartLevel()
    {
        StartGame();
        Click("MainCanvas(Clone)/Normal/StartUi(Clone)/StartBtn");
        EngineLoop.Run(5);
        player = Find("Player");
    }

    // A piece placed in the level as the map code places it, a step away from the player.
    GameObject Put(string prefab, float x = 0, float z = 0)
    {
        return Object.Instantiate(Resources.Load<GameObject>("GamePrefabs/" + prefab), player.transform.position + new Vector3(x, 0, z), Quaternion.identity);
    }

    static GameObject Prop(GameObject prop, string id, bool goods = false)
    {
        prop.GetComponent<PropScript>().PropId = id;
        prop.GetComponent<PropScript>().IsGoods = goods;
        return prop;
    }

    static void ClickOn(GameObject go)
    {
        go.GetComponent<Button>().OnPointerClick(new PointerEventData(null));
        EngineLoop.Frame();
    }

    static SmallClose Room(string type)
    {
        foreach (SmallClose r in Object.FindObjectOfType<MapCon>().smallcloseDic.Values)
        {
            if (r.Mdatas.CloseType == type)
            {
                return r;
            }
        }
        return null;
    }

    // The bool "Dis" of a bridge piece's Animator (the stand-in keeps it without a getter).
    static bool Dis(GameObject bridge)
    {
        object values = typeof(Animator).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bridge.GetComponent<Animator>());
        return ((Dictionary<string, float>)values)["Dis"] == 1;
    }

    // Inside a room's turned box, as its trigger spans it.
    static bool Inside(SmallClose room, GameObject who)
    {
        Vector3 p = room.transform.InverseTransformPoint(who.transform.position);
        Vector3 half = room.GetComponent<BoxCollider>().size * 0.5f;
        return Mathf.Abs(p.x) < half.x && Mathf.Abs(p.z) < half.z;
    }

    // As the joystick moves the player: toward a point for a while, then let go.
    void Walk(Vector3 toward, float seconds)
    {
        Vector3 d = toward - player.transform.position;
        d = new Vector3(d.x, 0, d.z).normalized;
        ETCInput.SetAxis("Horizontal", d.x);
        ETCInput.SetAxis("Vertical", d.z);
        EngineLoop.Run(seconds);
        ETCInput.SetAxis("Horizontal", 0);
        ETCInput.SetAxis("Vertical", 0);
    }

    static PartSend BridgeInto(SmallClose room)
    {
        return Object.FindObjectOfType<MapCon>()._Parsendes.OrderBy(s => (s.transform.position - room.transform.position).sqrMagnitude).First();
    }

    static int Hp
    {
        get { return GameManager.Instance.PlayerHp; }
        set { GameManager.Instance.PlayerHp = value; }
    }

    static bool Burning(GameObject who)
    {
        return who.transform.Find("ElementObj/Burns").GetComponent<ParticleSystem>().isPlaying;
    }

    static List<string> Popups()
    {
        List<string> texts = new List<string>();
        foreach (WorldTxTUp t in Object.FindObjectsOfType<WorldTxTUp>())
        {
            texts.Add(t.GetText.text);
        }
        return texts;
    }

    // The KeyMappingCfg rows place the room pieces: level 1's REWARDS room holds each kind.
    [Fact]
    public void LevelOneRewardsRoomHoldsTheRoomPieces()
    {
        MapClass map = LevelOneMap();
        map.GetMapData(new[] { 3 });
        Transform room = map.smallcloseDic[1].transform;
        Assert.Equal(4, room.GetComponentsInChildren<ElementBottleScript>().Length);
        Assert.Single(room.GetComponentsInChildren<BlindBoxes>());
        Assert.Single(room.GetComponentsInChildren<LandmineScript>());
        Assert.Single(room.GetComponentsInChildren<SpikeTrapScript>());
        Assert.Single(room.GetComponentsInChildren<NewSpikeTrapScript>());
        Assert.Single(room.GetComponentsInChildren<ObstacleScript>());
    }

    // Perks change what the player's code computes.
    [Fact]
    public void PerksChangeWhatTheirReadersCompute()
    {
        StartLevel();
        PlayerSkill skill = player.GetComponent<PlayerSkill>();
        PlayerController pc = player.GetComponent<PlayerController>();
        PlayerState state = player.GetComponent<PlayerState>();

        skill.SetSkill("3");
        Assert.Equal(40, GameManager.Instance.MaxHp);
        Assert.Null(GameObject.Find("EasyTouchControlsCanvas/SkillBtn"));
        skill.SetSkill("12");
        skill.SetSkill("16");
        skill.SetSkill("7");
        Assert.Equal(14, pc.speed);
        Assert.Equal(7, pc.Skill2MaxTime);
        Assert.Equal(new Vector3(2, 1, 2), player.transform.Find("SwordAttack").localScale);

        // A shotgun volley at low HP: six bullets, all instant-kill, berserk damage, half the spread, no energy spent.
        foreach (string id in new[] { "1", "5", "13", "22" })
        {
            skill.SetSkill(id);
        }
        Hp = 10;
        player.GetComponent<PlayerWeapon>().WeaponId = "5";
        player.GetComponent<PlayerWeapon>().InitWeapon();
        Press("EasyTouchControlsCanvas/ShootBtn", true);
        Press("EasyTouchControlsCanvas/ShootBtn", false);
        SciFiProjectileScript[] shots = Object.FindObjectsOfType<SciFiProjectileScript>();
        Assert.Equal(6, shots.Length);
        Assert.All(shots, b => Assert.True(b.Seckill && b.attack >= 95));
        Assert.All(shots, b => Assert.InRange((b.transform.eulerAngles.y - player.transform.eulerAngles.y + 540) % 360 - 180, -5.01f, 5.01f));
        Assert.Equal(200, GameManager.Instance.PlayerEnergy);

        // taken a second time, the perk stays and keeps healing
        skill.SetSkill("4");
        skill.SetSkill("4");
        for (int i = 0; i < 200; i++)
        {
            SendMessageCenter.SendMessage(E_MessageType.BloodSuckingListener);
        }
        Assert.True(Hp > 10);
        Assert.Contains("4", skill.skillList);
        skill.SetSkill("4", false);

        int hp = Hp;
        foreach (string id in new[] { "17", "18", "19", "20" })
        {
            skill.SetSkill(id);
        }
        state.AddFrozen();
        state.AddBurn();
        state.AddPoisoning();
        Put("ObjectMap/Landmine");
        EngineLoop.Run(1.5f);
        Assert.False(pc.IsFrozen);
        Assert.Equal(hp, Hp);

        pc.ToBeAttack(1, true);
        EngineLoop.Run(3.5f);
        Assert.NotNull(Object.FindObjectOfType<GameOverUi>());
    }

    // A talent point picked up is spent in the pause panel; rows and HUD refresh.
    [Fact]
    public void TalentPointIsSpentInThePausePanel()
    {
        StartLevel();
        Prop(Put("ObjectMap/Supplies"), "10");
        EngineLoop.Run(0.5f);
        PlayerGift gift = player.GetComponent<PlayerGift>();
        Assert.Equal(1, gift.AddValue);

        Click(Ui + "StopBtn");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("可使用技能点:1", TextAt(Ui + "StopPanel/AddValueText"));
        Transform rows = Find(Ui + "StopPanel/Bg/Main").transform;
        Assert.Equal(8, rows.childCount);
        Assert.Equal("生命", rows.GetChild(0).Find("ItemName").GetComponent<Text>().text);
        ClickOn(rows.GetChild(0).Find("AddBtn").gameObject);

        Assert.Equal(1, gift.AddHpCount);
        Assert.Equal("110", rows.GetChild(0).Find("NowValue").GetComponent<Text>().text);
        Assert.Equal("110", TextAt(Ui + "HpValue/MaxText"));
        Assert.Equal("可使用技能点:0", TextAt(Ui + "StopPanel/AddValueText"));
        for (int i = 0; i < 8; i++)
        {
            Assert.False(rows.GetChild(i).Find("AddBtn").gameObject.activeSelf);
        }
        Click(Ui + "StopPanel/GoonBtn");
        Assert.Equal(1, Time.timeScale);
    }

    // The talent rule: one point per click, five clicks at most a stat, the stat as PlayerGift computes it.
    [Fact]
    public void TalentRowsCostAPointAndStopAtFive()
    {
        StartLevel();
        PlayerGift gift = player.GetComponent<PlayerGift>();
        gift.AddValue = 8;
        Click(Ui + "StopBtn");
        Transform rows = Find(Ui + "StopPanel/Bg/Main").transform;
        GameObject shootDis = rows.GetChild(4).Find("AddBtn").gameObject;
        for (int i = 0; i < 5; i++)
        {
            ClickOn(shootDis);
        }
        Assert.False(shootDis.activeSelf);
        Assert.Equal(5, gift.AddShootDisCount);
        Assert.Equal(0.75f, player.GetComponent<PlayerController>().ShootDis, 3);
        Assert.Equal("+25", rows.GetChild(4).Find("NowValue").GetComponent<Text>().text);
        ClickOn(rows.GetChild(5).Find("AddBtn").gameObject);
        Assert.Equal(5, gift.AddSpeed);
        Assert.Equal(2, gift.AddValue);
        Assert.True(rows.GetChild(5).Find("AddBtn").gameObject.activeSelf);
    }

    // Goods show their name and price; BuyBtn buys with enough gold, and the prop is then picked up.
    [Fact]
    public void GoodsAreBoughtWithEnoughGold()
    {
        StartLevel();
        GameObject goods = Prop(Put("ObjectMap/Weapons"), "3", true);
        EngineLoop.Run(0.5f);
        Assert.Equal("激光枪", TextAt(Ui + "ShopTips/GoodsName"));
        Assert.Equal("60金币", TextAt(Ui + "ShopTips/BuyBtn/PriceText"));

        GameManager.Instance.Gold = 59;
        Click(Ui + "ShopTips/BuyBtn");
        Assert.Contains("金币不足!", Popups());
        Assert.Equal(59, GameManager.Instance.Gold);

        GameManager.Instance.Gold = 60;
        Click(Ui + "ShopTips/BuyBtn");
        Assert.Equal(0, GameManager.Instance.Gold);
        Assert.Null(GameObject.Find(Ui + "ShopTips"));
        EngineLoop.Run(0.5f);
        Assert.Equal("3", player.GetComponent<PlayerWeapon>().WeaponId);
        Assert.True(goods == null);
    }

    // The price rule: later levels add 20 gold a level.
    [Fact]
    public void PricesRiseTwentyALevel()
    {
        StartLevel();
        PlayerPrefs.SetInt("Close", 3);
        Prop(Put("ObjectMap/Supplies"), "10", true);
        EngineLoop.Run(0.5f);
        Assert.Equal("天赋点", TextAt(Ui + "ShopTips/GoodsName"));
        Assert.Equal("120金币", TextAt(Ui + "ShopTips/BuyBtn/PriceText"));
    }

    // Entering a room with enemies locks it; its last death opens it again.
    [Fact]
    public void ARoomLocksUntilItsLastEnemyDies()
    {
        StartLevel();
        MapCon map = Object.FindObjectOfType<MapCon>();
        SmallClose boss = Room("BOSS");
        player.transform.position = boss.transform.position + Vector3.up * 2;
        EngineLoop.Run(1.5f);

        GameObject bridge = map.smallcloseDic[2].Bridges[0];
        Assert.True(Dis(bridge));
        Assert.NotNull(GameObject.Find("CloseAirwall_Door"));
        Assert.Equal("Fight", Find("UnitySingletonObj").GetComponent<AudioSource>().clip.name);
        Assert.All(boss.enemyClasses, e => Assert.True(e.gameObject.activeInHierarchy));
        Assert.All(boss.ABGunScript, g => Assert.True(g.Open));
        Assert.All(map._Parsendes, s => Assert.False(s.gameObject.activeSelf));
        Assert.True(boss.MiniMap_obj.activeSelf);
        Walk(BridgeInto(boss).transform.position, 2);
        Assert.True(Inside(boss, player));
        for (int d = 0; d < 4; d++)
        {
            for (int n = 0; n < map.Dires.GetLength(1); n++)
            {
                if (map.Dires[d, n] == boss && n > 0)
                {
                    Assert.True(map.Dires[d, n - 1].MiniMap_obj.activeSelf);
                }
            }
        }

        foreach (EnemyCon e in boss.enemyClasses.ToArray())
        {
            e.Hit(99999, player.transform, AttackType.Gun, Color.white, Color.white);
        }
        EngineLoop.Run(3);
        Assert.Empty(boss.enemyClasses);
        Assert.Null(GameObject.Find("CloseAirwall_Door"));
        Assert.Equal("other", Find("UnitySingletonObj").GetComponent<AudioSource>().clip.name);
        Assert.All(boss.ABGunScript, g => Assert.False(g.Open));
        Assert.All(map._Parsendes, s => Assert.True(s.gameObject.activeSelf));
        Assert.False(Dis(bridge));
    }

    // Standing on a bridge's teleporter for its countdown sends the player to the start point.
    [Fact]
    public void TheBridgeTeleporterSendsThePlayerBack()
    {
        StartLevel();
        Vector3 start = player.transform.position;
        PartSend send = Object.FindObjectOfType<MapCon>()._Parsendes[0];
        Assert.Equal(start, send.SendPoint);
        player.transform.position = send.transform.position;
        EngineLoop.Run(5);
        Assert.Equal(start, player.transform.position);
    }

    // Walking down the middle of a bridge into a fight room, the player passes its teleporter and stays in the room,
    // whose door then holds it.
    [Fact]
    public void WalkingOverABridgeIntoAFightRoomStaysThere()
    {
        StartLevel();
        SmallClose fight = Room("FIGHT");
        Vector3 send = BridgeInto(fight).transform.position;
        Vector3 back = send - fight.transform.position;
        player.transform.position = send + new Vector3(back.x, 0, back.z).normalized * 2;
        Walk(fight.transform.position, 1);
        EngineLoop.Run(4);
        Assert.True(Inside(fight, player));
        Walk(send, 1);
        Assert.True(Inside(fight, player));
    }

    // A woken fight room's enemies walk on its own floor only: one sent toward a bridge stops at the room's edge.
    [Fact]
    public void AFightRoomsEnemiesStayInside()
    {
        StartLevel();
        SmallClose fight = Room("FIGHT");
        Vector3 send = BridgeInto(fight).transform.position;
        player.transform.position = fight.transform.position + Vector3.up * 2;
        EngineLoop.Run(2);
        EnemyCon enemy = fight.enemyClasses[0];
        Vector3 at = fight.transform.position + new Vector3(send.x - fight.transform.position.x, 0, send.z - fight.transform.position.z).normalized * 5;
        enemy.transform.position = new Vector3(at.x, enemy.transform.position.y, at.z);
        enemy.Nav_SetDestination(send, 5);
        EngineLoop.Run(3);
        Assert.All(fight.enemyClasses, e => Assert.True(Inside(fight, e.gameObject)));
    }

    // A roll or a bullet opens a blind box: a weapon, a supply or coins.
    [Fact]
    public void ABlindBoxOpensOnARollOrAShot()
    {
        StartLevel();
        int loot = Object.FindObjectsOfType<PropScript>().Length;
        Click("EasyTouchControlsCanvas/SkillBtn");
        GameObject box = Put("ObjectMap/BlindBox");
        EngineLoop.Frame();
        Assert.True(box == null);
        Assert.True(Object.FindObjectsOfType<PropScript>().Length + Object.FindObjectsOfType<EnemyMoney>().Length > loot);

        box = Put("ObjectMap/BlindBox", -6);
        Object.Instantiate(Resources.Load<GameObject>("GamePrefabs/PlayerBullet/RedLaserSmallOBJ"), box.transform.position, Quaternion.identity);
        EngineLoop.Run(0.2f);
        Assert.True(box == null);
    }

    // A player bullet fired at the object, as a shot that reaches it.
    static SciFiProjectileScript Shoot(GameObject at, int attack = 1)
    {
        GameObject b = Object.Instantiate(Resources.Load<GameObject>("GamePrefabs/PlayerBullet/RedLaserSmallOBJ"), at.transform.position + Vector3.up, Quaternion.identity);
        b.GetComponent<SciFiProjectileScript>().attack = attack;
        return b.GetComponent<SciFiProjectileScript>();
    }

    EnemyCon Enemy(string id, float x, float z)
    {
        MapInsEnemy m = new MapInsEnemy();
        m.Setmap = new Map { Enemy = id, EnemyNumber = 1 };
        EnemyCon e = m.InsEnemy(player.transform.position + new Vector3(x, 0, z), Room("START")).GetComponent<EnemyCon>();
        e.Fight();
        return e;
    }

    static List<ElementScript> Areas(ElementType type)
    {
        return new List<ElementScript>(Object.FindObjectsOfType<ElementScript>()).FindAll(a => a.type == type);
    }

    // A shot bottle leaves its area and four element bullets; the area burns the player and enemies, then fades.
    [Fact]
    public void AShotBottleLeavesItsAreaAndBullets()
    {
        StartLevel();
        GameObject bottle = Put("ObjectMap/FireBottle", -8);
        Shoot(bottle);
        EngineLoop.Frame();
        Assert.True(bottle == null);
        ElementScript area = Areas(ElementType.Fire)[0];
        Assert.True(area.fire.activeSelf);
        Assert.Equal(4, new List<SciFiProjectileScript>(Object.FindObjectsOfType<SciFiProjectileScript>()).FindAll(b => b.skill == 1 && b.IsBarbetteBullet).Count);

        EngineLoop.Run(1);
        player.transform.position = area.transform.position;
        EnemyCon e = Enemy("1", 1, 0);
        EngineLoop.Run(1.5f);
        Assert.True(Burning(player));
        Assert.True(Hp < 100);
        Assert.NotNull(e.transform.Find("Burns(Clone)"));
        EngineLoop.Run(29);
        Assert.True(area == null);

        // A player immune to fire stands in the area unburnt; an enemy that comes in still burns.
        player.GetComponent<PlayerSkill>().SetSkill("18");
        Shoot(Put("ObjectMap/FireBottle", 8));
        EngineLoop.Run(1);
        player.transform.position = Areas(ElementType.Fire)[0].transform.position;
        EngineLoop.Frame();
        EnemyCon other = Enemy("11", 1, 0);
        EngineLoop.Run(0.5f);
        Assert.False(Burning(player));
        Assert.NotNull(other.transform.Find("Burns(Clone)"));
    }

    // The element rules: fire sets oil alight (the oil becomes fire), fire and frozen put each other out.
    [Fact]
    public void FireLightsOilAndMeetsFrozen()
    {
        StartLevel();
        GameObject oil = Put("ObjectMap/OilBottle", -8);
        Shoot(oil);
        EngineLoop.Run(0.1f);
        Vector3 oilAt = Areas(ElementType.Oil)[0].transform.position;
        Assert.Empty(new List<SciFiProjectileScript>(Object.FindObjectsOfType<SciFiProjectileScript>()).FindAll(b => b.IsBarbetteBullet));

        Shoot(Put("ObjectMap/FireBottle", -8, 3));
        EngineLoop.Run(0.1f);
        Assert.Empty(Areas(ElementType.Oil));
        Assert.Contains(Areas(ElementType.Fire), a => a.transform.position == oilAt);
        Assert.NotNull(GameObject.Find("OilToFireExp(Clone)"));

        Shoot(Put("ObjectMap/FrozenBottle", -8, 2));
        EngineLoop.Run(1.5f);
        Assert.Empty(Object.FindObjectsOfType<ElementScript>());
    }

    // The landmine and both spike traps hurt the player, not with ImmuneTrap, and hurt enemies.
    [Fact]
    public void TrapsHurtThePlayerAndEnemies()
    {
        StartLevel();
        GameObject mine = Put("ObjectMap/Landmine");
        EngineLoop.Run(1.5f);
        Assert.True(mine == null);
        Assert.Equal(90, Hp);
        Put("ObjectMap/SpikeTrap");
        EngineLoop.Run(3.5f);
        Assert.Equal(80, Hp);
        player.GetComponent<PlayerSkill>().SetSkill("21");
        Put("ObjectMap/NewSpikeTrap_1");
        EngineLoop.Run(6);
        Assert.Equal(80, Hp);

        EnemyCon e = Enemy("1", -4, 0);
        e.AddExStatus(ExceptionStatus.Frozen, 10, 0, 0);
        int hp = e.HP;
        GameObject.Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/SpikeTrap"), e.transform.position, Quaternion.identity);
        EngineLoop.Run(3.5f);
        Assert.Equal(hp - 20, e.HP);
    }

    // A turret fires while open and dies at 0 HP; an obstacle breaks; a healing area heals enemies in it.
    [Fact]
    public void TurretsObstaclesAndBuffAreas()
    {
        StartLevel();
        AutoBarbetteScript gun = Put("ObjectMap/AutoBarbette", -6).GetComponent<AutoBarbetteScript>();
        EngineLoop.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType<SciFiProjectileScript>());
        gun.Open = true;
        EngineLoop.Run(0.5f);
        Assert.NotEmpty(Object.FindObjectsOfType<SciFiProjectileScript>());
        Shoot(gun.gameObject, 20);
        EngineLoop.Frame();
        Assert.True(gun == null);

        GameObject crate = Put("ObjectMap/Obstacle", 0, -6);
        Shoot(crate, 200);
        EngineLoop.Frame();
        Assert.True(crate != null);
        Shoot(crate, 200);
        EngineLoop.Frame();
        Assert.True(crate == null);

        EnemyCon healer = Enemy("17", -10, -10);
        EnemyCon hurt = Enemy("1", -11, -10);
        healer.AddExStatus(ExceptionStatus.Frozen, 10, 0, 0);
        hurt.AddExStatus(ExceptionStatus.Frozen, 10, 0, 0);
        hurt.HP = 50;
        EngineLoop.Run(3);
        Assert.True(hurt.HP > 50);
    }

    // The buff-area rules: the attack aura of enemy 2 and the speed aura of enemy 12 raise the attack or speed of
    // another enemy inside them, and leaving restores them.
    [Fact]
    public void BuffAreasRaiseAttackAndSpeedInside()
    {
        StartLevel();
        EnemyCon e = Enemy("1", -4, 0);
        e.AddExStatus(ExceptionStatus.Frozen, 10, 0, 0);
        float atk = e.ATK;
        float speed = e.Speed;
        EnemyCon up = Enemy("2", -4, 1);
        EnemyCon fast = Enemy("12", -4, -1);
        Assert.Equal("攻击光环", up.MyHPslider.ThisText.text);
        EngineLoop.Frame();
        Assert.Equal((int)(atk * 1.5f), e.ATK);
        Assert.Equal(speed * 1.5f, e.Speed, 3);
        up.AreaObj.transform.position = fast.AreaObj.transform.position += Vector3.up * 100;
        EngineLoop.Frame();
        Assert.Equal(atk, e.ATK);
        Assert.Equal(speed, e.Speed);
    }

    // The protected object (in a fight room of level 1) shows its HP bar, loses HP to the room's enemies and ends
    // the run at 0.
    [Fact]
    public void TheEscortEndsTheRunAtZero()
    {
        StartLevel();
        PlayerCon escort = Object.FindObjectOfType<PlayerCon>();
        SmallClose room = escort.GetComponentInParent<SmallClose>();
        Assert.Equal("FIGHT", room.Mdatas.CloseType);
        Assert.Contains(Object.FindObjectsOfType<SliderCon>(), s => s.ThisText.text == "『 保护对象 』");
        int hp = escort.HP;
        player.transform.position = room.transform.position + new Vector3(0, 1, 3);
        EngineLoop.Run(8);
        Assert.All(room.enemyClasses, e => Assert.True(e.gameObject.activeInHierarchy));
        Assert.True(escort.HP < hp);
        escort.Hit(escort.HP, player.transform, AttackType.Gun, Color.white, Color.white);
        EngineLoop.Run(3.5f);
        Assert.NotNull(Object.FindObjectOfType<GameOverUi>());
    }
}
