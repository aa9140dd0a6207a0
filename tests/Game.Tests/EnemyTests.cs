/*
 * Builds a playable level on a booted engine and checks sword damage, kills, drops, and the final
 * boss's phases, canons and rewards. Level wires the player, HUD, pools and managers, many of them
 * made inactive so their fields are set before they wake, then enters the game; Enemy, Boss and
 * Hand add foes the same way. Tests hit the foes through Swing or CollidedWithSword and read the
 * results from StatsManager, MissionManager, the pools and the written save. Every foe shares one
 * EnemyLevelsData whose fields are all 1, so life stays as set unless a test raises a field.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// A level as the game scene holds it for fights and pickups: the camera, the player with its sword,
/// inventory and animations, the HUD, the sound, effect and object pools and the managers, with
/// the run entered (the dungeon's entry ends in GameManager.InvokeOnGame) and the day's missions
/// set to kill enemies, destroy objects and collect gold.
public abstract class LevelTest : GameTest
{
    /// <summary>
    /// Set by Level; Swing acts through this player's sword.
    /// </summary>
    protected PlayerManager player;
    /// <summary>
    /// The scene's object pool after LoadPool; Items and Active read its entries by name.
    /// </summary>
    protected ObjectPoolManager pool;
    /// <summary>
    /// Shared by every enemy, boss and hand made here. Level sets each of its fields to 1, so life
    /// is scaled only where a test raises a field, as lifeLevel_3_2 is raised to 2.
    /// </summary>
    protected EnemyLevelsData levels;

    /// <summary>
    /// boss selects the boss UI and sets isBoosLvl; save edits the booted save before the level is
    /// built; roomObject, when given, adds one more pool entry after the fixed five.
    /// </summary>
    protected void Level(bool boss = false, System.Action<SaveData> save = null, System.Func<ObjectForPool> roomObject = null)
    {
        Boot();
        // The main menu's state, from which the play button enters the dungeon.
        GameManager.Instance.SetState(State.Menu);
        // Set before the save callback runs, so a test can still override it.
        SaveManager.Instance.saveData.HasPlayTutorial = true;
        save?.Invoke(SaveManager.Instance.saveData);
        // Slots 0, 1 and 2 get missions 0, 1 and 3; the kill tests read slot 0, which rises by one
        // per kill.
        for (int i = 0; i < 3; i++) MissionManager.Instance.ReloadMissionSelected(i, new[] { 0, 1, 3 }[i]);
        Make<GamePlayManager>().isBoosLvl = boss;
        levels = ScriptableObject.CreateInstance<EnemyLevelsData>();
        // Every public field of the levels asset becomes 1, a neutral factor for life and level
        // scaling.
        foreach (FieldInfo f in typeof(EnemyLevelsData).GetFields()) f.SetValue(levels, 1f);

        GameObject cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        GameObject p = new GameObject("Player", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(BoxCollider2D),
            typeof(PushForce), typeof(InvulnerableAnimation), typeof(SpellManager)) { tag = "Player" };
        cam.AddComponent<CameraController>().player = p.transform;
        player = p.AddComponent<PlayerManager>();
        // The sword is a child object, so Swing sends trigger messages to its own GameObject.
        player.sword = Child<Sword>(p, "Sword");
        player.customControls = Inactive("Controls").AddComponent<CustomControls>();
        p.AddComponent<InventoryManager>().equippedSpell = Resources.Load<Spell>("GameData/Powers/Fireball");
        PlayerAnimations animations = p.AddComponent<PlayerAnimations>();
        // Both looks share one data asset, so filling its sprite arrays once covers either choice
        // of hero.
        animations.animationsDataSir = animations.animationsDataLady = ScriptableObject.CreateInstance<PlayerAnimationsData>();
        // Every Sprite[] field gets three empty slots; fields of other types keep their defaults.
        foreach (FieldInfo f in typeof(PlayerAnimationsData).GetFields().Where(f => f.FieldType == typeof(Sprite[])))
            f.SetValue(animations.animationsDataLady, new Sprite[3]);
        animations.statMovementSpeed = ScriptableObject.CreateInstance<Stat_Special>();

        // The HUD's spell button: a cost label with its text, and the icon.
        GameObject spell = new GameObject("Spell");
        Child<RectTransform>(spell, "Cost").gameObject.AddComponent<TextMeshProUGUI>();
        // Cost was the button's first child, so GetChild(0) puts this Text under it.
        Child<TextMeshProUGUI>(spell.transform.GetChild(0).gameObject, "Text");
        Child<Image>(spell, "Icon");
        Controls controls = Resources.Load<Controls>("Controls");
        // The boss UI needs its victory canvas; the other UI needs its camera, minimap and loading
        // canvases.
        if (boss)
        {
            InGameBossUI ui = Make<InGameBossUI>();
            ui.btSpellEquiped = spell;
            ui.selectedControls = controls;
            ui.cnvGame = new GameObject("Game");
            // Victory starts inactive; the boss test expects it active, and Game inactive, once
            // the exit animation has run.
            ui.cnvVictory = Inactive("Victory");
        }
        else
        {
            InGameUI ui = Make<InGameUI>();
            ui.btSpellEquiped = spell;
            ui.selectedControls = controls;
            ui.cameraInGame = cam.GetComponent<Camera>();
            ui.cnvGame = new GameObject("Game");
            ui.cnvMinimap = new GameObject("Minimap");
            ui.cnvLoading = new GameObject("Loading");
        }

        Make<StatsManager>();
        Make<DropCollectablesManager>();
        GameObject sound = Inactive("Sound", typeof(AudioSource)), text = Inactive("Popup", typeof(TextMeshPro)),
            particles = Inactive("Particles", typeof(ParticleSystem));
        // One audio pool of size 1 per EnumAudios name, all sharing one prefab; Set fills the
        // private pools field before LoadPool builds them.
        Set(AudioPoolManager.Instance, "pools", Enum.GetNames(typeof(EnumAudios)).Select(n => new AudioForPool { name = n, prefab = sound, poolSize = 1 }).ToArray());
        AudioPoolManager.Instance.LoadPool();
        // Five text popup pools and 31 particle pools, one object each, written the same way.
        Set(PopUpEffectManager.Instance, "pools", Enumerable.Range(0, 5).Select(i => new EffectForPool { prefab = text, poolSize = 1 }).ToArray());
        Set(PopUpEffectManager.Instance, "ps_pools", Enumerable.Range(0, 31).Select(i => new PS_EffectForPool { prefab = particles, poolSize = 1 }).ToArray());
        PopUpEffectManager.Instance.LoadPool();
        // The boss canons' shots come from this pool entry; the canon test expects six of its ten
        // copies active.
        GameObject fireball = Inactive("Fireball", typeof(Rigidbody2D));
        fireball.AddComponent<FireProjectile>();
        pool = ObjectPoolManager.Instance;
        // Coins give 5 each, bags 20, and potions restore 20 health or 10 mana; a room object
        // passed to Level is appended as the sixth entry.
        Set(pool, "pools", new[]
        {
            new ObjectForPool { name = "COIN", poolSize = 20, prefab = Pickup<Coin>(c => c.amoutOfCoins = 5) },
            new ObjectForPool { name = "COIN_BAG", poolSize = 5, prefab = Pickup<Bag>(c => c.amoutOfCoins = 20) },
            new ObjectForPool { name = "HEALTH_POTION", poolSize = 5, prefab = Pickup<HealthPotion>(c => c.restoreHealth = 20) },
            new ObjectForPool { name = "MANA_POTION", poolSize = 5, prefab = Pickup<ManaPotion>(c => c.restoreMana = 10) },
            new ObjectForPool { name = "BOSS_LITTLE_FIREBALL", poolSize = 10, prefab = fireball },
        }.Concat(roomObject == null ? new ObjectForPool[0] : new[] { roomObject() }).ToArray());
        pool.LoadPool();

        // One frame lets the components added above start before the game is entered.
        EngineLoop.Step();
        GameManager.Instance.InvokeOnGame();
        // A second frame runs the game state's first update before the test acts.
        EngineLoop.Step();
    }

    /// <summary>
    /// Returns the copies of the pool entry with this name; First throws when no entry has it.
    /// </summary>
    protected GameObject[] Items(string name)
    {
        return Get<ObjectForPool[]>(pool, "pools").First(p => p.name == name).pool;
    }

    /// Active objects of a pool, such as the coins on the ground.
    protected int Active(string name)
    {
        return Items(name).Count(o => o.activeSelf);
    }

    /// The sword's trigger meets the targets, then it swings once, as the attack button does.
    protected void Swing(params Component[] targets)
    {
        // The sword learns of each target through the trigger message physics would send. Called
        // with no targets, it still hits what it already holds, as the first test's second swing
        // shows.
        foreach (Component target in targets) EngineLoop.Send(player.sword.gameObject, "OnTriggerEnter2D", target.GetComponent<Collider2D>());
        player.sword.Swing();
        // Half a second lets the swing finish before the next one.
        EngineLoop.Run(0.5f);
    }

    /// <summary>
    /// Components added while the object is inactive don't wake until it is activated, so callers
    /// can set their fields first.
    /// </summary>
    protected static GameObject Inactive(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    protected static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    protected static void Set(object target, string field, object value)
    {
        // Finds only private fields declared on the target's own type, whereas Get walks the base
        // types.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Pickup<T>(System.Action<T> set) where T : Collectable
    {
        // Body, collider and a child trigger collider, left inactive so the object can serve as a
        // pool prefab.
        GameObject go = Inactive(typeof(T).Name, typeof(Rigidbody2D), typeof(BoxCollider2D));
        Child<BoxCollider2D>(go, "Trigger");
        T item = go.AddComponent<T>();
        if (item is Potion potion) potion.flashImage = Child<SpriteRenderer>(go, "Flash").gameObject;
        set(item);
        return go;
    }
}

/// Enemies take the sword's damage and die, counting stats and missions; the boss's phases
/// and death complete the level with its rewards.
public class EnemyTests : LevelTest
{
    /// <summary>
    /// Makes an enemy of kind T with the given objID and life. It stays inactive until set has run,
    /// then is activated so it wakes fully wired.
    /// </summary>
    T Enemy<T>(string id, float life = 100f, System.Action<T> set = null) where T : EnemyManager
    {
        GameObject go = Inactive(id, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(PushForce));
        go.layer = LayerMask.NameToLayer("Enemigos");
        // Placed 20 units from the origin, where the player is made.
        go.transform.position = new Vector3(20f, 0f, 0f);
        T enemy = go.AddComponent<T>();
        enemy.maxLife = life;
        // For a Knight the objID picks the stat: with KNIGHT it counts as a knight, while the
        // second test counts no knight for its RETARD_KNIGHT and SPEARMAN_KNIGHT ones.
        enemy.itemData = new ItemData { objID = id };
        enemy.levelValues = levels;
        enemy.values = ScriptableObject.CreateInstance<DestructibleValues>();
        // The main drop and one coin are certain and potions never drop, so each kill leaves
        // exactly one active coin.
        enemy.values.probabilityMainDrop = enemy.values.probabilityOneCoin = 1f;
        enemy.values.probabilityPotion = 0f;
        // Humanoid kinds need sprite data and a sword trigger child; static ones need damage data
        // and two frames.
        if (enemy is HumanoidEnemy humanoid)
        {
            humanoid.data = ScriptableObject.CreateInstance<HumanoidEnemyData>();
            humanoid.data.idleSprites = humanoid.data.movementSprites = humanoid.data.attackSprites = new Sprite[4];
            humanoid.swordTrigger = Child<EnemySwordTrigger>(go, "Sword");
        }
        if (enemy is StaticEnemy canon)
        {
            canon.damageData = ScriptableObject.CreateInstance<EnemyDamageData>();
            canon.animationSprites = new Sprite[2];
        }
        // Runs before activation, so fields such as sldLife or invincible are in place when the
        // enemy wakes.
        set?.Invoke(enemy);
        go.SetActive(true);
        return enemy;
    }

    [Fact]
    public void TheSwordKillsAKnightThatCountsForStatsAndMissionsAndDrops()
    {
        Level();
        Knight knight = Enemy<Knight>("KNIGHT", 80f);
        EngineLoop.Step();

        // The second swing sends no trigger, yet the knight still takes it: two successful slashes
        // are counted.
        Swing(knight);
        Assert.True(knight.gameObject.activeSelf);
        Swing();

        Assert.False(knight.gameObject.activeSelf);
        Assert.True(knight.isDeath && knight.itemData.destroyed);
        Assert.Equal(1, StatsManager.Instance.GetKnightKilled());
        Assert.Equal(1, StatsManager.Instance.GetEnemiesKilled());
        Assert.Equal(2, StatsManager.Instance.GetSuccessfulSlashes());
        Assert.Equal(1, MissionManager.Instance.missionData[0].currentValue);
        Assert.Equal(1, Active("COIN"));
        NoExceptions();
    }

    [Fact]
    public void EachKindOfEnemyCountsItsOwnKillAndAKillForEveryKillMission()
    {
        Level();
        EnemyManager[] enemies =
        {
            Enemy<Zombie>("ZOMBIE"), Enemy<RetardArcher>("ARCHER"), Enemy<RetardKnight>("RETARD"),
            Enemy<Knight>("RETARD_KNIGHT"), Enemy<Knight>("SPEARMAN_KNIGHT"), Enemy<StaticEnemy>("CANON"),
        };
        EngineLoop.Step();

        // 1000 exceeds every life of 100, so each call returns true for a kill.
        foreach (EnemyManager enemy in enemies) Assert.True(enemy.CollidedWithSword(1000, 1, false));

        StatsManager stats = StatsManager.Instance;
        // Six kills spread over the kinds. No plain knight is counted even though two Knights
        // died, because their ids decide the stat.
        Assert.Equal(new[] { 1, 1, 2, 1, 0, 1, 6 }, new[] { stats.GetZombiesKilled(), stats.GetArcherKilled(),
            stats.GetRetardKnightKilled(), stats.GetSpearmanKilled(), stats.GetKnightKilled(), stats.GetCanonKilled(), stats.GetEnemiesKilled() });
        Assert.Equal(6, stats.GetLevelEnemiesKilled());
        Assert.Equal(6, MissionManager.Instance.missionData[0].currentValue);
        Assert.Equal(6, Active("COIN"));
        NoExceptions();
    }

    [Fact]
    public void AHitThatLeavesLifeShowsTheLifeBarAndPushesAndAnInvincibleEnemyTakesNothing()
    {
        Level();
        Zombie zombie = Enemy<Zombie>("ZOMBIE", set: z => z.sldLife = Child<Slider>(z.gameObject, "Life"));
        StaticEnemy canon = Enemy<StaticEnemy>("CANON", set: c => c.invincible = true);
        EngineLoop.Step();
        Assert.False(zombie.sldLife.gameObject.activeSelf);

        // 25 of 100 leaves 75, so the call returns false and the bar reads 0.75.
        Assert.False(zombie.CollidedWithSword(25, 1, false));
        Assert.True(zombie.sldLife.gameObject.activeSelf);
        Assert.Equal(0.75f, zombie.sldLife.value);
        Assert.True(zombie.GetComponent<PushForce>().GetIsPushed());

        Assert.False(canon.CollidedWithSword(1000, 1, false));
        Assert.True(canon.gameObject.activeSelf);
        Assert.Equal(0, StatsManager.Instance.GetEnemiesKilled());
        NoExceptions();
    }

    [Fact]
    public void EnemyLifeGrowsWithTheLevelTheStageAndThePrestige()
    {
        Level(save: s => s.Prestige = 1);
        GameManager.Instance.newGamePlusData = ScriptableObject.CreateInstance<NewGamePlusData>();
        GameManager.Instance.newGamePlusData.NGEnemyLifeMultiplier = 1.5f;
        GamePlayManager.Instance.SetStage(2);
        GamePlayManager.Instance.SetLvl(3);
        levels.lifeLevel_3_2 = 2f;
        Knight knight = Enemy<Knight>("KNIGHT", 100f);
        EngineLoop.Step();

        // Life 100 times lifeLevel_3_2 at 2 times the new game plus factor 1.5 is 300: a 299 hit
        // leaves the knight alive, and one more kills it.
        Assert.False(knight.CollidedWithSword(299, 1, false));
        Assert.True(knight.CollidedWithSword(1, 1, false));
        NoExceptions();
    }

    // The boss of the last level, as the boss scene holds it: the body under its entry/exit
    // animation, the mouth, two hands, two canons, the life panel and both phases' data.
    FinalBoss Boss(BossPhaseData first, BossPhaseData second)
    {
        // The room carries the entry/exit animation; the body and both hands hang under it.
        GameObject room = new GameObject("BossRoom", typeof(BossEnterAnim));
        GameObject body = Inactive("FinalBoss", typeof(SpriteRenderer));
        body.transform.parent = room.transform;
        FinalBoss boss = body.AddComponent<FinalBoss>();
        boss.levelValues = levels;
        boss.firstPhaseData = first;
        boss.secondPhaseData = second;
        // The phase changes once life falls to half, as the 50 hit in the boss test does.
        boss.percentajeChangePhase = 0.5f;
        boss.sldLife = new GameObject("BossLife", typeof(Slider)).GetComponent<Slider>();
        boss.pnlBossLife = boss.sldLife.gameObject;
        boss.mouth = new GameObject("Mouth", typeof(Animator), typeof(MouthSpawner));
        boss.glow = new GameObject("Glow", typeof(SpriteRenderer));
        boss.fadePhase2 = (RectTransform)new GameObject("Fade", typeof(RectTransform), typeof(Image)).transform;
        boss.ps_ChangePhase = new GameObject("ChangePhase", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        boss.objectsToActivate = new[] { Inactive("SecondPhaseFire") };
        BossCanon top = Inactive("CanonTop").AddComponent<BossCanon>(), bottom = Inactive("CanonBottom").AddComponent<BossCanon>();
        boss.canons = new[] { top, bottom };
        boss.leftHand = Hand(boss, global::Hand.LEFT, top, bottom);
        boss.rightHand = Hand(boss, global::Hand.RIGHT, top, bottom);
        body.SetActive(true);
        return boss;
    }

    /// <summary>
    /// Parented under the boss's room, next to the body, and activated once wired.
    /// </summary>
    GameObject Hand(FinalBoss boss, Hand side, BossCanon top, BossCanon bottom)
    {
        GameObject go = Inactive(side.ToString(), typeof(Animator), typeof(SpriteRenderer));
        Child<SpriteRenderer>(go, "Glow");
        go.transform.parent = boss.transform.parent;
        HandManager hand = go.AddComponent<HandManager>();
        hand.handSide = side;
        hand.finalBoss = boss;
        hand.levelValues = levels;
        hand.handSprites = new Sprite[6];
        hand.enemyTouchTriger = new GameObject("Touch").AddComponent<EnemyTouchTrigger>();
        hand.bigFire = new GameObject("BigFire").transform;
        hand.topLeftPosition = hand.bottomPosition = new GameObject("Mark").transform;
        hand.bossCanonTop = top;
        hand.bossCanonBottom = bottom;
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Builds a phase whose damagePercent scales the damage taken and whose attacks each have
    /// weight 1 and a 3 second cooldown.
    /// </summary>
    static BossPhaseData Phase(float damagePercent, params AttackType[] attacks)
    {
        BossPhaseData phase = ScriptableObject.CreateInstance<BossPhaseData>();
        phase.percentajeDamage = damagePercent;
        phase.attacks = attacks.Select(type =>
        {
            BossAttack attack = ScriptableObject.CreateInstance<BossAttack>();
            attack.type = type;
            attack.weight = 1;
            attack.timeCooldown = 3f;
            return attack;
        }).ToArray();
        // The horizontal speed reuses damagePercent, so a hand's speedHorizontal shows which phase
        // it took: 50 after the change in the boss test.
        phase.speedHorizontal = damagePercent;
        phase.waitTime = 10f;
        phase.timeLaughing = phase.timeInCanons = 0.5f;
        phase.speedGoingToCanons = phase.speedReturning = 50f;
        phase.fireSpawnerSize = 1f;
        // Three shots per canon, so two canons give the six fireballs the canon test expects.
        phase.numberOfShoots = 3;
        phase.timeBetweenShootsSpawners = 0.2f;
        return phase;
    }

    [Fact]
    public void TheBossChangesPhaseAndItsDeathCompletesTheLevelWithTheBossRewards()
    {
        Level(boss: true);
        // The first phase takes 100% of the damage, the second 50%.
        BossPhaseData first = Phase(100f, AttackType.MouthFireBall), second = Phase(50f, AttackType.MouthFireBall);
        FinalBoss boss = Boss(first, second);
        EngineLoop.Step();
        // Gold before the kill, so the reward shows as 10000 on top of these 120.
        player.AddGold(120);
        int gems = SaveManager.Instance.saveData.Gems;

        Assert.False(boss.CollidedWithSword(50, 1, false));
        // 50 of 100 at full damage leaves half, the phase-change threshold.
        Assert.Equal(0.5f, boss.sldLife.value);
        // The attack's animation ends; the second phase begins with its fade.
        boss.EndAttack();
        Assert.True(boss.IsChangingPhase());
        Assert.Equal(50f, boss.leftHand.GetComponent<HandManager>().speedHorizontal);
        EngineLoop.Run(0.5f);
        Assert.False(boss.IsChangingPhase());
        Assert.True(boss.objectsToActivate[0].activeSelf);

        // The second phase halves the damage taken.
        Assert.False(boss.CollidedWithSword(60, 1, false));
        // 60 at half damage takes 30, leaving 20 of 100; the next 40 takes exactly those 20.
        Assert.Equal(0.2f, boss.sldLife.value, 4);
        Assert.True(boss.CollidedWithSword(40, 1, false));
        Assert.Equal(State.LevelCompleted, GameManager.Instance.GetState());
        Assert.False(player.sword.gameObject.activeSelf);
        Assert.Equal(1, StatsManager.Instance.GetEnemiesKilled());

        // The exit animation ends and the rewards are given.
        EngineLoop.Run(4.5f);
        Assert.False(boss.gameObject.activeSelf || boss.leftHand.activeSelf || boss.rightHand.activeSelf);
        Assert.True(InGameBossUI.Instance.cnvVictory.activeSelf);
        Assert.False(InGameBossUI.Instance.cnvGame.activeSelf);
        // The rewards are read from the save file, so they must have been written by now.
        SaveData saved = JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(dataPath, "save.json")));
        Assert.Equal(120 + 10000, player.GetNGold());
        Assert.Equal(gems + 80, saved.Gems);
        Assert.Equal(1, saved.Prestige);
        Assert.Equal(1, saved.NumNewGames);
        Assert.Equal(1, saved.globalStats.BossTrophies);
        Assert.Equal(80, saved.globalStats.GemsCollected);
        NoExceptions();
    }

    [Fact]
    public void AHandPassesItsShareOfTheDamageToTheBoss()
    {
        Level(boss: true);
        FinalBoss boss = Boss(Phase(100f, AttackType.MouthFireBall), Phase(100f, AttackType.MouthFireBall));
        EngineLoop.Step();
        HandManager hand = boss.leftHand.GetComponent<HandManager>();

        // 41 on the hand lowers the boss's bar from 1 to 0.8, while the hand's own call returns
        // false.
        Assert.False(hand.CollidedWithSword(41, 1, false));
        Assert.Equal(0.8f, boss.sldLife.value, 4);
        NoExceptions();
    }

    [Fact]
    public void TheCanonAttackGrowsTwoCanonsThatFireTheirShotsAndGoOut()
    {
        Level(boss: true);
        FinalBoss boss = Boss(Phase(100f, AttackType.SpawnCanons), Phase(100f, AttackType.SpawnCanons));
        EngineLoop.Step();
        // Both hands' laugh animations end, and the boss attacks.
        EngineLoop.Run(3.5f);
        boss.leftHand.GetComponent<HandManager>().EndLaughing();
        boss.rightHand.GetComponent<HandManager>().EndLaughing();
        // As soon as the attack starts, it is on its 3 second cooldown.
        Assert.False(boss.firstPhaseData.attacks[0].available);

        // 2.2 s later the canons have grown to full size and are active.
        EngineLoop.Run(2.2f);
        Assert.Equal(1f, boss.canons[0].transform.localScale.x);
        Assert.True(boss.canons[0].active && boss.canons[1].active);
        // After 1 s more they have gone out with 3 shots each, 6 in all; 3.2 s after the attack,
        // its cooldown is over.
        EngineLoop.Run(1f);
        Assert.False(boss.canons[0].gameObject.activeSelf || boss.canons[1].gameObject.activeSelf);
        Assert.Equal(6, Active("BOSS_LITTLE_FIREBALL"));
        // The attack's cooldown has passed.
        Assert.True(boss.firstPhaseData.attacks[0].available);
        NoExceptions();
    }
}
