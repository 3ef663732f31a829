/*
 * Starts a level through the start button and tests its enemies against the live engine.
 * EnterLevel records the player, the START room and a flat unit direction pointing away from the
 * other rooms. Spawn uses that direction to place and wake one enemy of a given row. EnterFight
 * and Enter instead move the player into a room and let the room's trigger wake its enemies. Each
 * fact then advances EngineLoop by frames or seconds and asserts on status, HP, status slots,
 * pools and popups. Every helper reads the fields that EnterLevel sets, so EnterLevel runs first
 * in each test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// The enemies of a level built from StartBtn — rooms filled, waking, moving, attacks, summons, ailments,
// taking damage, death and drops, boss stages — and the rules these rest on.
public class EnemyTests : GameTest
{
    GameObject player;
    SmallClose start;
    /// <summary>
    /// Starts at zero for each test instance and is filled by EnterLevel. A Spawn made before
    /// EnterLevel would land on the player.
    /// </summary>
    Vector3 away;

    void EnterLevel()
    {
        StartGame();
        Click("MainCanvas(Clone)/Normal/StartUi(Clone)/StartBtn");
        // Five seconds of engine time lets the start click load through to the level scene, which
        // LevelTests sees active after 1.5 s.
        EngineLoop.Run(5);
        player = Find("Player");
        start = Room("START");
        // Enemy bullets that fly into a room not yet entered are taken back by its trigger, so test enemies stand on
        // the START room's side away from the other rooms.
        foreach (SmallClose room in Object.FindObjectsOfType<SmallClose>())
        {
            // Only the flat part of the offset counts, so rooms at different heights do not tilt
            // the direction.
            Vector3 d = start.transform.position - room.transform.position;
            // Each other room adds one unit vector pointing from it toward START, and START adds
            // zero. For example, START at the origin with rooms at (10,0,0) and (0,0,10) sums to
            // (-1,0,-1).
            away += room == start ? Vector3.zero : new Vector3(d.x, 0, d.z).normalized;
        }
        // The sum is normalised, so (-1,0,-1) becomes about (-0.71,0,-0.71). A sum near zero
        // normalises to zero, which would place spawns on the player.
        away = away.normalized;
    }

    static SmallClose Room(string type)
    {
        // First throws when no room has that type, so a missing room type fails the test here.
        return Object.FindObjectsOfType<SmallClose>().First(r => r.Mdatas.CloseType == type);
    }

    // An enemy of the row, placed for the START room (no elites there) as MapInsEnemy places a room's enemies, and woken.
    EnemyCon Spawn(string id, float distance)
    {
        MapInsEnemy ins = new MapInsEnemy();
        // A one-row map asking for a single enemy of the given id.
        ins.Setmap = new Map { Enemy = id, EnemyNumber = 1 };
        // Placed along away from the player. A negative distance puts the enemy on the side toward
        // the other rooms.
        EnemyCon e = ins.InsEnemy(player.transform.position + away * distance, start).GetComponent<EnemyCon>();
        // Fight wakes the enemy at once rather than waiting for a room trigger.
        e.Fight();
        return e;
    }

    // Walks into a fight room (the boss room when the level has none) and waits for its enemies to wake.
    SmallClose EnterFight()
    {
        // OrderBy on a bool sorts false first, so FIGHT rooms lead; the sort is stable and First
        // takes the first room that has enemies.
        SmallClose room = Object.FindObjectsOfType<SmallClose>().OrderBy(r => r.Mdatas.CloseType != "FIGHT").First(r => r.enemyClasses.Count > 0);
        return Enter(room);
    }

    SmallClose Enter(SmallClose room)
    {
        // One unit beside the room's centre along x, inside the trigger.
        player.transform.position = room.transform.position + new Vector3(1, 0, 0);
        // 1.5 s lets the room trigger fire and its enemies wake.
        EngineLoop.Run(1.5f);
        return room;
    }

    void Invincible()
    {
        player.GetComponent<PlayerController>().IsInvincible = true;
    }

    void Kill(EnemyCon e)
    {
        // 99999 is far above any HP these tests meet (the boss has 1500), so one call kills.
        e.Hit(99999, player.transform, AttackType.Gun, Color.white, Color.blue);
    }

    static float Distance(EnemyCon e, GameObject to)
    {
        Vector3 d = e.transform.position - to.transform.position;
        // Horizontal distance only, so a jump, a throw or a fall does not change it.
        return new Vector3(d.x, 0, d.z).magnitude;
    }

    // The attacks (steps out of Null) an enemy starts over that many frames.
    static int Attacks(EnemyCon e, int frames)
    {
        // Counts rising edges out of Null. The statuses Null, Action, Action, Null, Action give 2.
        int attacks = 0;
        // was starts at Null, so an enemy already attacking in the first frame counts once.
        EnemyStatus was = EnemyStatus.Null;
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Frame();
            if (was == EnemyStatus.Null && e.Estatus != EnemyStatus.Null)
            {
                attacks++;
            }
            was = e.Estatus;
        }
        return attacks;
    }

    static string Popups()
    {
        // Joins the text of every floating popup with '|', so Contains matches a part and Split
        // matches a whole text.
        return string.Join("|", Object.FindObjectsOfType<WorldTxTUp>().Select(t => t.GetText.text));
    }

    [Fact]
    public void RoomsAreFilledAndSetUpFromTheirRows()
    {
        EnterLevel();
        foreach (SmallClose room in Object.FindObjectsOfType<SmallClose>().Where(r => r.Mdatas.EnemyNumber > 0))
        {
            // Each room whose row asks for enemies holds between 1 and EnemyNumber non-boss
            // enemies.
            Assert.InRange(room.enemyClasses.Count(e => !e.IsBoss), 1, room.Mdatas.EnemyNumber);
        }
        foreach (EnemyCon e in Object.FindObjectsOfType<SmallClose>().SelectMany(r => r.enemyClasses).Where(e => !e.IsBoss))
        {
            EnemyCfg row = CfgController.Instance.ReadEdata(e.basicData.ID);
            // The expected HP is the row's HP times the difficulty factor, rounded. For example,
            // HP 40 with factor 1.25 gives 50.
            int hp = Mathf.RoundToInt(row.HP * GlobalDatas.Instance.AllProblem_Str.HPfactor_mod);
            // asleep until the room's trigger meets the player
            Assert.Equal(e.onSmallClose.GetComponent<BoxCollider>().enabled, !e.gameObject.activeSelf);
            // An enemy with a nonzero ExVal has twice that, so 100 in the example above.
            Assert.Equal(e.ExVal == 0 ? hp : hp * 2, e.HP);
            // The HP bar's maximum starts at the full HP.
            Assert.Equal(e.HP, e.MyHPslider.ThisSlider.maxValue);
            Assert.NotNull(e.transform.Find("Defeat_Mod(Clone)"));
        }
        EnemyCon boss = Room("BOSS").enemyClasses.Single(e => e.IsBoss);
        // The boss is checked against fixed numbers rather than its row: a maximum of 1500 and
        // three times the scale.
        Assert.Equal(1500, boss.MyHPslider.ThisSlider.maxValue);
        Assert.Equal(3, boss.transform.localScale.x);
        // the boss is outlined: outlining again keeps the one outline, switching it off leaves the skin
        ModelDatas model = boss.GetComponentInChildren<ModelDatas>(true);
        Material skin = model.meshRenderers[0].sharedMaterial;
        model.ModleStroke(true);
        // The skin stays first and the stroke material is added after it, once.
        Assert.Equal(new[] { skin, model.Stroke }, model.meshRenderers[0].sharedMaterials);
        model.ModleStroke(false);
        Assert.Equal(new[] { skin }, model.meshRenderers[0].sharedMaterials);
    }

    [Fact]
    public void EnteringAFightRoomWakesItsEnemies()
    {
        EnterLevel();
        SmallClose fight = EnterFight();
        foreach (EnemyCon e in fight.enemyClasses)
        {
            // Each woken enemy is active and targets the player. It is in GameManager's list,
            // shows its HP bar, and its EnemyAction points back at it.
            Assert.True(e.gameObject.activeSelf);
            Assert.Same(player.transform, e.Target);
            Assert.Contains(e.transform, GameManager.Instance.EnemyList);
            Assert.True(e.MyHPslider.gameObject.activeSelf);
            Assert.Same(e, e.GetComponent<EnemyAction>().enemyClass);
        }
    }

    [Fact]
    public void AScriptedOpeningMovesAlongSceneObjThenFiresForward()
    {
        EnterLevel();
        // Without the preload (the game's IsReData switch) the forward shot makes the gun, the path that left it ownerless.
        GlobalDatas.Instance.IsReData = false;
        // The finally block puts the switch back even when an assertion throws.
        try
        {
            EnemyCon e = Spawn("4", 2);
            Vector3 from = e.transform.position;
            // One frame is enough for the scripted opening to enter Action.
            EngineLoop.Frame();
            Assert.Equal(EnemyStatus.Action, e.Estatus);
            // Waits at most 300 frames for the scripted move to end.
            for (int i = 0; i < 300 && e.Estatus == EnemyStatus.Action; i++)
            {
                EngineLoop.Frame();
            }
            // The walk covers 2.5 to 4.5 units along world z, whatever the spawn direction.
            Assert.InRange(e.transform.position.z - from.z, 2.5f, 4.5f);
            EngineLoop.Run(0.1f);
            Assert.NotEmpty(Object.FindObjectsOfType<BulletCon>());
            // The gun made on the fly must name this enemy as its owner.
            Assert.Same(e, e.Guns[WeaponType.EightGun].GetComponent<WeaponCon>().ToTheEnemy);
            // The shot's back-swing lasts its clip's time (frameRate / 50 s), then the enemy moves on.
            Assert.Equal(EnemyStatus.BackSwking, e.Estatus);
            // 0.65 s outlasts the back-swing, after which the status returns to Null.
            EngineLoop.Run(0.65f);
            Assert.Equal(EnemyStatus.Null, e.Estatus);
        }
        finally
        {
            GlobalDatas.Instance.IsReData = true;
        }
    }

    [Fact]
    public void SwordEnemiesCloseInGunEnemiesBackOffAndBothFaceThePlayer()
    {
        EnterLevel();
        Invincible();
        // The sword starts 8 units out and the gun 2 units, so one must close in and the other
        // back off.
        EnemyCon sword = Spawn("11", 8);
        EnemyCon gun = Spawn("1", 2);
        float swordFrom = Distance(sword, player);
        float gunFrom = Distance(gun, player);
        // The sword's first CD ends on its way, beyond its reach: it walks on instead of swinging there.
        Assert.Equal(0, Attacks(sword, 100));
        // Runs frames until the gun's CD falls to 0.5 s, then checks that it faces the player
        // during the countdown.
        while (gun.CD > 0.5f)
        {
            EngineLoop.Frame();
        }
        Vector3 look = player.transform.position - gun.transform.position;
        // A dot product above 0.9 means within about 26 degrees of the flat line to the player.
        Assert.True(Vector3.Dot(gun.transform.forward, new Vector3(look.x, 0, look.z).normalized) > 0.9f);
        EngineLoop.Run(3);
        // After three more seconds the sword is more than 2 units nearer and the gun more than 1
        // unit farther.
        Assert.True(Distance(sword, player) < swordFrom - 2);
        Assert.True(Distance(gun, player) > gunFrom + 1);
    }

    [Theory]
    [InlineData("1", 2)]
    [InlineData("3", 2)]
    [InlineData("5", 2)]
    [InlineData("6", 2)]
    [InlineData("10", 2)]
    [InlineData("11", 2)]
    [InlineData("13", 2)]
    [InlineData("14", 2)]
    [InlineData("18", 2)]
    [InlineData("19", 2)]
    [InlineData("24", 2)]
    public void EachWeaponHurtsThePlayerAndAttacksAgainAfterItsCD(string id, int times)
    {
        EnterLevel();
        EnemyCon e = Spawn(id, 4);
        // 14 s: the flame thrower's blast lasts 3.6 s, its CD 4 s, and where its path ends at the floor's edge it first
        // walks a random step.
        int attacks = Attacks(e, 700);
        // Each weapon must both hurt the player and start at least times attacks.
        Assert.True(GameManager.Instance.PlayerHp < 100, "player not hurt");
        Assert.True(attacks >= times, "attacks " + attacks);
    }

    // The shield bearer's attack ends in its back-swing, so it walks on and attacks again.
    [Fact]
    public void AShieldBearerAttacksAgainAfterItsCD()
    {
        EnterLevel();
        EnemyCon e = Spawn("17", 4);
        // Five hundred frames must hold at least two attack starts.
        int attacks = Attacks(e, 500);
        Assert.True(attacks >= 2, "attacks " + attacks);
    }

    // A charge that hits the player throws the charger back (BouncePower, outside a roll): it falls to the floor,
    // walks again and attacks again. The player stands near the room's edge so that the throw stays in the room.
    [Fact]
    public void AThrownChargerLandsAndAttacksAgain()
    {
        EnterLevel();
        player.transform.position += away * 3;
        // Minus 4 places the charger on the side of the other rooms, so it charges toward the
        // player, who stands nearer the edge.
        EnemyCon e = Spawn("8", -4);
        Rigidbody body = e.GetComponent<Rigidbody>();
        bool thrown = false;
        int hpAtLanding = 0;
        for (int i = 0; i < 600; i++)
        {
            EngineLoop.Frame();
            // The body turns non-kinematic while thrown. The |= keeps that fact after it lands.
            thrown |= !body.isKinematic;
            // The landing is the first frame after a throw with the body kinematic again and below
            // y 1.5. HP is sampled there once, as hpAtLanding is then nonzero.
            if (thrown && hpAtLanding == 0 && body.isKinematic && e.transform.position.y < 1.5f)
            {
                hpAtLanding = GameManager.Instance.PlayerHp;
            }
        }
        // Zero means the frame never came, since the player's HP is still above 0 while landing.
        Assert.True(hpAtLanding > 0, "never landed");
        Assert.True(hpAtLanding < 100);
        // HP lower than at landing means the charger hit again after getting up.
        Assert.True(GameManager.Instance.PlayerHp < hpAtLanding);
        Assert.NotEqual(EnemyStatus.DeadBody, e.Estatus);
    }

    [Fact]
    public void ExplodingEnemiesBlowUpBesideThePlayer()
    {
        EnterLevel();
        EnemyCon e = Spawn("15", 2);
        // Spawned 2 units off, the enemy is exploding within 0.5 s and is a dead body 1 s later,
        // with the player hurt.
        EngineLoop.Run(0.5f);
        Assert.Equal(EnemyStatus.Oexplode, e.Estatus);
        EngineLoop.Run(1);
        Assert.Equal(EnemyStatus.DeadBody, e.Estatus);
        Assert.True(GameManager.Instance.PlayerHp < 100);
    }

    [Fact]
    public void ASummonerCallsOnlyWhileNoneOfItsEarlierCallsLive()
    {
        EnterLevel();
        Invincible();
        EnemyCon caller = Spawn("19", 3);
        EnemyBreeding breeding = caller.GetComponent<EnemyBreeding>();
        // 6.5 s covers the first call, which brings two enemies of row 11.
        EngineLoop.Run(6.5f);
        List<EnemyCon> first = breeding.Litbrother.ToList();
        Assert.Equal(2, first.Count);
        Assert.All(first, c => Assert.Equal("11", c.basicData.ID));
        // A call may walk or fall off the room, but none is added while one of the first lives.
        EngineLoop.Run(13);
        Assert.NotEmpty(breeding.Litbrother);
        // Except is empty only if every member now is one of the first two.
        Assert.Empty(breeding.Litbrother.Except(first));
        // Killing a copy of the list avoids changing Litbrother while iterating it.
        breeding.Litbrother.ToList().ForEach(Kill);
        EngineLoop.Run(3);
        Assert.Equal(2, breeding.Litbrother.Count);
        // Three seconds after the kills, two fresh calls stand and none of them is an old one.
        Assert.Empty(breeding.Litbrother.Intersect(first));
        // Once these are gone too, the next call comes one CD (6 s) after the last.
        List<EnemyCon> second = breeding.Litbrother.ToList();
        second.ForEach(Kill);
        // Six seconds after the second pair dies, a third pair has been called.
        EngineLoop.Run(6);
        Assert.Equal(2, breeding.Litbrother.Count);
        Assert.Empty(breeding.Litbrother.Intersect(second));
    }

    [Fact]
    public void ADyingEnemyLeavesItsDeathSummonsInTheRoom()
    {
        EnterLevel();
        Invincible();
        EnemyCon e = Spawn("20", 6);
        EngineLoop.Run(0.5f);
        Kill(e);
        EngineLoop.Run(0.5f);
        // START holds no other enemies in this test, so every other entry is a death summon.
        List<EnemyCon> called = start.enemyClasses.Where(c => c != e).ToList();
        Assert.Equal(3, called.Count);
        Assert.All(called, c => Assert.True(c.gameObject.activeSelf && c.basicData.ID == "11" && c.Estatus != EnemyStatus.DeadBody));
    }

    [Fact]
    public void AilmentsActForTheirTimesAndARollShattersTheFrozen()
    {
        EnterLevel();
        Invincible();
        EnemyCon e = Spawn("11", 10);
        EngineLoop.Run(0.5f);
        e.AddExStatus(ExceptionStatus.Slow, 2);
        EngineLoop.Frame();
        // Slow halves the row's speed.
        Assert.Equal(e.basicData.Speed / 2, e.Speed);
        Assert.NotNull(e.transform.Find("Slow(Clone)"));
        int hp = e.HP;
        e.AddExStatus(ExceptionStatus.Poison, 3, 1, 5);
        EngineLoop.Run(3.2f);
        // Losing 15 over about three seconds matches one 5-point tick per second.
        Assert.Equal(hp - 15, e.HP);
        // Every status slot is back to Null once the slow and the poison have run out.
        Assert.DoesNotContain(e.statusDatas, s => s.exceptionStatus != ExceptionStatus.Null);

        e.AddExStatus(ExceptionStatus.Frozen, 1);
        EngineLoop.Frame();
        // A frozen enemy stops and its NavMeshAgent is off. After 1.1 s both return.
        Assert.Equal(EnemyStatus.Stop, e.Estatus);
        Assert.False(e.GetComponent<NavMeshAgent>().enabled);
        Assert.NotNull(e.statusDatas.Last().IceObj);
        EngineLoop.Run(1.1f);
        Assert.Equal(EnemyStatus.Null, e.Estatus);
        Assert.True(e.GetComponent<NavMeshAgent>().enabled);

        e.AddExStatus(ExceptionStatus.Frozen, 3);
        EngineLoop.Frame();
        // A roll hit on the frozen enemy shatters it.
        e.Bounce(player.transform, Color.white, Color.red, 5);
        EngineLoop.Frame();
        // Unity's == reports a destroyed object as null, which Assert.Null would not see.
        Assert.True(e == null);
        Assert.DoesNotContain(e, start.enemyClasses);
    }

    [Fact]
    public void AilmentsTakeFreeSlotsFrozenTheLastAndBossesNone()
    {
        EnterLevel();
        Invincible();
        EnemyCon e = Spawn("11", 10);
        EnemyCon boss = Spawn("24", 16);
        EngineLoop.Run(0.5f);
        e.AddExStatus(ExceptionStatus.Poison, 5, 1, 1);
        e.AddExStatus(ExceptionStatus.Burns, 5, 1, 1);
        // A second poison takes no new slot.
        e.AddExStatus(ExceptionStatus.Poison, 5, 1, 1);
        e.AddExStatus(ExceptionStatus.Frozen, 5);
        // The array lists every slot.
        ExceptionStatus[] slots = e.statusDatas.Select(s => s.exceptionStatus).ToArray();
        Assert.Equal(new[] { ExceptionStatus.Poison, ExceptionStatus.Burns }, slots.Take(2));
        // Frozen goes in the last slot.
        Assert.Equal(ExceptionStatus.Frozen, slots.Last());
        // Only three slots end up used: poison, burns and frozen.
        Assert.Equal(3, slots.Count(s => s != ExceptionStatus.Null));
        boss.AddExStatus(ExceptionStatus.Frozen, 5);
        boss.AddExStatus(ExceptionStatus.Poison, 5, 1, 1);
        // The boss takes no ailment into any slot and shows a popup instead.
        Assert.All(boss.statusDatas, s => Assert.Equal(ExceptionStatus.Null, s.exceptionStatus));
        Assert.Contains("免疫异常状态", Popups());
    }

    [Fact]
    public void HitsLowerHpWithANumberAndAFlashAndARollJugglesALightEnemy()
    {
        EnterLevel();
        Invincible();
        EnemyCon e = Spawn("11", 10);
        EngineLoop.Run(0.5f);
        int hp = e.HP;
        SkinnedMeshRenderer body = e.GetComponentInChildren<SkinnedMeshRenderer>();
        Material skin = body.sharedMaterial;
        // The hit lowers HP and the bar by 7, shows "7" as a whole popup and flashes the body
        // white. The skin comes back within 0.2 s.
        e.Hit(7, player.transform, AttackType.Gun, Color.white, Color.blue);
        Assert.Equal(hp - 7, e.HP);
        Assert.Equal(hp - 7, e.MyHPslider.ThisSlider.value);
        Assert.Contains("7", Popups().Split('|'));
        Assert.Equal("White", body.sharedMaterial.name);
        EngineLoop.Run(0.2f);
        Assert.Same(skin, body.sharedMaterial);

        e.Bounce(player.transform, Color.white, Color.red, 5);
        // A bounce of power 5 takes 5 more, so 7 + 5 = 12 below the start.
        Assert.Equal(hp - 12, e.HP);
        Assert.Equal(EnemyStatus.Bounce, e.Estatus);
        Vector3 at = e.transform.position;
        // After 0.6 s the enemy stalls farther from the player. Three seconds later it has left
        // every bounce status.
        EngineLoop.Run(0.6f);
        Assert.Equal(EnemyStatus.Stalling, e.Estatus);
        Assert.True(Distance(e, player) > (at - player.transform.position).magnitude);
        EngineLoop.Run(3);
        Assert.DoesNotContain(e.Estatus, new[] { EnemyStatus.Bounce, EnemyStatus.Stalling, EnemyStatus.StallingEnd });
    }

    [Fact]
    public void AShieldTakesTheDamageFirst()
    {
        EnterLevel();
        Invincible();
        EnemyCon e = Spawn("17", 10);
        EngineLoop.Run(0.5f);
        int hp = e.HP;
        e.Hit(30, player.transform, AttackType.Gun, Color.white, Color.blue);
        // While the armour holds, HP stays and the armour slider drops by the 30.
        Assert.Equal(hp, e.HP);
        Assert.True(e.MyHPslider.Armor.activeSelf);
        Assert.Equal(hp - 30, e.MyHPslider.Armor.GetComponentInChildren<Slider>().value);
        // A hit the size of the HP breaks the armour. After one frame the next 30 reach HP.
        e.Hit(hp, player.transform, AttackType.Gun, Color.white, Color.blue);
        EngineLoop.Frame();
        e.Hit(30, player.transform, AttackType.Gun, Color.white, Color.blue);
        Assert.Equal(hp - 30, e.HP);
    }

    [Fact]
    public void DamageIsRefusedWhileDashingJustSpawnedOrBehindAStopBuff()
    {
        EnterLevel();
        Invincible();
        EnemyCon fresh = Spawn("11", 10);
        // One frame after spawning, the enemy still refuses damage.
        EngineLoop.Frame();
        int hp = fresh.HP;
        fresh.Hit(10, player.transform, AttackType.Gun, Color.white, Color.blue);
        Assert.Equal(hp, fresh.HP);

        EnemyCon dasher = Spawn("8", 16);
        EngineLoop.Run(0.5f);
        // Dash is set directly, so the refusal does not wait for an attack to start.
        dasher.SetStatus(EnemyStatus.Dash);
        hp = dasher.HP;
        dasher.Hit(10, player.transform, AttackType.Gun, Color.white, Color.blue);
        Assert.Equal(hp, dasher.HP);
        Assert.Contains("无效", Popups());

        EnemyCon wall = Spawn("23", 22);
        EngineLoop.Run(0.5f);
        // Setting CD directly picks the case: at 2 the stop buff refuses the hit, at 0.5 the hit
        // lands.
        wall.CD = 2;
        hp = wall.HP;
        wall.Hit(10, player.transform, AttackType.Gun, Color.white, Color.blue);
        Assert.Equal(hp, wall.HP);
        wall.CD = 0.5f;
        wall.Hit(10, player.transform, AttackType.Gun, Color.white, Color.blue);
        Assert.Equal(hp - 10, wall.HP);
    }

    [Fact]
    public void DeathDropsGoldThatFliesToThePlayerAndTheLastOneOpensTheRoom()
    {
        EnterLevel();
        Invincible();
        SmallClose fight = EnterFight();
        // Four more units away, so the player stands apart from the falling enemies.
        player.transform.position += away * 4;
        // Each Kill must remove the enemy from enemyClasses, or index 0 never changes and the loop
        // never ends.
        while (fight.enemyClasses.Count > 0)
        {
            EnemyCon e = fight.enemyClasses[0];
            Kill(e);
            Assert.Equal(EnemyStatus.DeadBody, e.Estatus);
            Assert.DoesNotContain(e.transform, GameManager.Instance.EnemyList);
        }
        Assert.Empty(fight.enemyClasses);
        // With the room empty, the player's NoneEnemy flag is set.
        Assert.True(player.GetComponent<PlayerController>().NoneEnemy);
        // The number of gold pieces before they fly. Five seconds later none remain and Gold is at
        // least that number.
        int gold = Object.FindObjectsOfType<EnemyMoney>().Length;
        EngineLoop.Run(5);
        Assert.Empty(Object.FindObjectsOfType<EnemyMoney>());
        Assert.True(GameManager.Instance.Gold >= gold);
        // The HUD shows Gold as its plain number.
        Assert.Equal(GameManager.Instance.Gold.ToString(), TextAt("MainCanvas(Clone)/Normal/PlayerUi(Clone)/GoldText"));
    }

    [Fact]
    public void TheBossDropsAllItsGoldThePerkAndThePortal()
    {
        EnterLevel();
        Invincible();
        SmallClose room = Enter(Room("BOSS"));
        EnemyCon boss = room.enemyClasses.Single(e => e.IsBoss);
        _ = GameManager.Instance.Coin; // reading takes the coins counted so far
        Kill(boss);
        // The boss drops 20 gold pieces and adds 5 coins.
        Assert.Equal(20, Object.FindObjectsOfType<EnemyMoney>().Length);
        Assert.Equal(5, GameManager.Instance.Coin);
        Vector3 portal = Find("SendPoint(Clone)").transform.position;
        // Prop 11 stands exactly at the portal, above the floor.
        Assert.Contains(Object.FindObjectsOfType<PropScript>(), p => p.PropId == "11" && p.transform.position == portal);
        Assert.True(portal.y > 0);
    }

    [Fact]
    public void BelowEachStageTheBossTakesItsNextWeaponOneStageAHit()
    {
        EnterLevel();
        Invincible();
        EnemyCon boss = Spawn("24", 10);
        EngineLoop.Run(0.5f);
        // 1400 of the boss's 1500 leaves 100 and crosses a stage. Its attack becomes Mixed with a
        // CD of 1.25.
        boss.Hit(1400, player.transform, AttackType.Gun, Color.white, Color.blue);
        Assert.Equal(AttackType.Mixed, boss.attackType);
        Assert.Equal(1.25f, boss.basicData.CD);
        boss.Hit(1, player.transform, AttackType.Gun, Color.white, Color.blue);
        // The next hit takes the next stage and halves the CD to 0.625. A third hit leaves it
        // there, one stage per hit.
        Assert.Equal(0.625f, boss.basicData.CD);
        boss.Hit(1, player.transform, AttackType.Gun, Color.white, Color.blue);
        Assert.Equal(0.625f, boss.basicData.CD);
    }
}
