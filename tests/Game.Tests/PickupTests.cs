/*
 * Tests for pickups, chests, breakable objects, hidden spikes, the epic potion and the Sangreal
 * talent's coin drops. Each test builds a level, sets up the objects, and then hits, touches or
 * damages them through the engine loop. It then checks the pool's active counts, the player's
 * gold, life and mana, the stats and missions, and the save file. Collect waits out the pickup
 * delay before touching the items, and Breakable and Chest make pool-free targets and chest
 * settings.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Coins, bags and potions are picked up, chests open and drop, destructibles and statues
/// break and drop, hidden spikes hurt; the epic potion and the Sangreal talent's coins. The level is
/// built by LevelTest (EnemyTests.cs).
public class PickupTests : LevelTest
{
    /// <summary>
    /// Read again on each access, so it always gives the current player's collider.
    /// </summary>
    Collider2D PlayerCollider { get { return player.GetComponent<Collider2D>(); } }

    /// <summary>
    /// Makes an active, unpooled target with a sprite and a box collider. The ItemData carrying the
    /// id is assigned after AddComponent, so it is not yet there while Unity runs the component's
    /// Awake and OnEnable on this active object.
    /// </summary>
    T Breakable<T>(string id) where T : Activable
    {
        GameObject go = new GameObject(id, typeof(SpriteRenderer), typeof(BoxCollider2D));
        T item = go.AddComponent<T>();
        item.itemData = new ItemData { objID = id };
        return item;
    }

    /// <summary>
    /// Chest settings with the given hit count and the chance of each outcome. The fixed counts
    /// give 2 coins and 1 bag for the first outcome and 3 coins for the third, which the chest
    /// tests expect.
    /// </summary>
    static ChestValues Chest(int hits, float one, float two, float three)
    {
        ChestValues values = ScriptableObject.CreateInstance<ChestValues>();
        values.hitsToOpen = hits;
        values.probabilityOne = one;
        values.probabilityTwo = two;
        values.probabilityThree = three;
        values.coinsProbOne = 2;
        values.bagsProbOne = 1;
        values.coinsProbThree = 3;
        return values;
    }

    /// The player touches every active item of a pool, once pickup is allowed.
    void Collect(string poolName)
    {
        // Picking up is not allowed right after a spawn (see the gold test, where an early touch
        // does nothing), so 0.4 s pass before any item is touched.
        EngineLoop.Run(0.4f);
        foreach (GameObject item in Items(poolName))
            if (item.activeSelf) EngineLoop.Send(item, "OnTriggerEnter2D", PlayerCollider);
    }

    [Fact]
    public void TheSwordOpensAChestWhoseGoldThePlayerPicksUpAndTheRoomShowsItOpenAfter()
    {
        // The chest prefab gets a pool of one; with Chest(2, 1, 0, 0) it needs two hits and always
        // lands on the first outcome.
        Level(roomObject: () =>
        {
            GameObject prefab = Inactive("CHEST_SMALL", typeof(SpriteRenderer), typeof(BoxCollider2D));
            prefab.AddComponent<Chest>().values = Chest(2, 1f, 0f, 0f);
            return new ObjectForPool { name = "CHEST_SMALL", poolSize = 1, prefab = prefab };
        });
        // A room holding a chest, as the map generation fills it.
        GameObject room = Inactive("Room");
        // The chest's variantID of 1 matches the only Variant given, for the easy stage.
        room.AddComponent<VariantsData>().SaveData(new ItemData[0], new ItemData[0], new ItemData[0],
            new[] { new ItemData { objID = "CHEST_SMALL", variantID = 1 } }, null, null, null, new[] { new Variant(1, Stage.Easy) });
        room.SetActive(true);
        // One step lets the active room place the chest from its pool; finding it adds one to the
        // chests found.
        EngineLoop.Step();
        Chest chest = Items("CHEST_SMALL")[0].GetComponent<Chest>();
        Assert.True(chest.gameObject.activeSelf);
        Assert.Equal(1, StatsManager.Instance.GetChestsFound());

        // With hitsToOpen at 2, the first hit drops nothing.
        Swing(chest);
        Assert.Equal(0, Active("COIN"));
        Swing();
        Assert.True(chest.isDeath && chest.itemData.destroyed);
        Assert.Equal(1, StatsManager.Instance.GetChestsOpened());
        Assert.Equal(2, Active("COIN"));
        Assert.Equal(1, Active("COIN_BAG"));

        Collect("COIN");
        Collect("COIN_BAG");
        // Two coins at 5 and one bag at 20 make 30 gold, and mission 2 moves by the same 30.
        Assert.Equal(2 * 5 + 20, player.GetNGold());
        Assert.Equal(0, Active("COIN") + Active("COIN_BAG"));
        Assert.Equal(30, MissionManager.Instance.missionData[2].currentValue);

        // The player leaves the room and comes back: the chest is there, open, and takes no hits.
        room.SetActive(false);
        // The chest's itemData stays destroyed, so on re-entry it comes back open and further hits
        // neither drop coins nor count again.
        room.SetActive(true);
        Assert.True(chest.gameObject.activeSelf && chest.isDeath);
        Swing(chest);
        Assert.Equal(0, Active("COIN"));
        Assert.Equal(1, StatsManager.Instance.GetChestsOpened());
        NoExceptions();
    }

    [Fact]
    public void ChestsDropWhatTheirRollLandsOnAndAChestSpawnedAgainStartsUnhit()
    {
        Level();
        Chest third = Breakable<Chest>("CHEST_BIG"), empty = Breakable<Chest>("CHEST_MEDIUM");
        // The third outcome is certain and needs two hits; the other chest has every chance at
        // zero and opens at one hit.
        third.values = Chest(2, 0f, 0f, 1f);
        empty.values = Chest(1, 0f, 0f, 0f);
        // A hit chest that the pool spawns again elsewhere starts unhit.
        Assert.False(third.CollidedWithSword(50, 1, false));
        third.gameObject.SetActive(false);
        // Disabling and enabling resets the hit count, so the next hit is again a first hit and
        // only the one after opens it.
        third.gameObject.SetActive(true);
        Assert.False(third.CollidedWithSword(50, 1, false));
        Assert.True(third.CollidedWithSword(50, 1, false));
        // The third outcome drops coinsProbThree, which is 3 coins.
        Assert.Equal(3, Active("COIN"));
        // A chest with no outcome opens and counts as opened, but drops nothing.
        Assert.True(empty.CollidedWithSword(50, 1, false));
        Assert.Equal(3, Active("COIN"));
        Assert.Equal(0, Active("COIN_BAG"));
        Assert.Equal(2, StatsManager.Instance.GetChestsOpened());
        NoExceptions();
    }

    [Fact]
    public void GoldIsScaledByGoldEarningsAndDoubledByTheTreasurerOnlyOncePickupIsAllowed()
    {
        // Gold is multiplied by 1.5 and then doubled by the bought treasurer.
        Level(save: s => { s.statsPermanents.goldEarnings = 1.5f; s.TreasurerItemBought = true; });
        GameObject coin = pool.ActivateCollectable(CollectableType.Coin, Vector3.zero);
        pool.ActivateCollectable(CollectableType.CoinBag, Vector3.zero);

        // This touch comes before the pickup delay, so the coin stays and no gold is added.
        EngineLoop.Send(coin, "OnTriggerEnter2D", PlayerCollider);
        Assert.True(coin.activeSelf);
        Assert.Equal(0, player.GetNGold());

        Collect("COIN");
        Collect("COIN_BAG");
        // A coin: 5 × 1.5 = 7, doubled 14; a bag: 20 × 1.5 = 30, doubled 60.
        Assert.Equal(74, player.GetNGold());
        NoExceptions();
    }

    [Fact]
    public void PotionsRestoreScaledByTheUpgradeUpToTheMaximum()
    {
        // Potions restore 1.5 times their amount.
        Level(save: s => s.statsPermanents.potionsUpgrade = 1.5f);
        // Life drops from 100 to 40; mana ends at 5, so the maximum mana here is 30.
        player.SubstractLife(60);
        player.SubstractMana(25);
        pool.ActivateCollectable(CollectableType.HealthPotion, Vector3.zero);
        pool.ActivateCollectable(CollectableType.ManaPotion, Vector3.zero);

        Collect("HEALTH_POTION");
        Collect("MANA_POTION");
        // Each potion is scaled: 40 + 30 life and 5 + 15 mana.
        Assert.Equal(40 + 30, player.GetLife());
        Assert.Equal(5 + 15, player.GetMana());

        pool.ActivateCollectable(CollectableType.HealthPotion, Vector3.zero);
        pool.ActivateCollectable(CollectableType.HealthPotion, Vector3.zero);
        Collect("HEALTH_POTION");
        // Two more health potions would add 60 to 70, but life stops at 100.
        Assert.Equal(100, player.GetLife());
        NoExceptions();
    }

    [Fact]
    public void ADestructibleBreaksAtOneBlowDropsAndCountsForTheDestroyMission()
    {
        // Drops are certain, never potions and always a single coin, so the barrel yields exactly
        // one coin.
        Level(save: s => s.statsPermanents.dropChance = 1f);
        DropCollectablesManager.Instance.probability_potion = 0f;
        DropCollectablesManager.Instance.probability_OneCoin = 1f;
        Destructible barrel = Breakable<Destructible>("BARREL");

        // One blow is enough: the barrel is deactivated and marked destroyed.
        Swing(barrel);

        Assert.False(barrel.gameObject.activeSelf);
        Assert.True(barrel.itemData.destroyed);
        Assert.Equal(1, Active("COIN"));
        Assert.Equal(1, StatsManager.Instance.GetDestructibleKilled());
        // Mission 1 counts broken destructibles.
        Assert.Equal(1, MissionManager.Instance.missionData[1].currentValue);
        NoExceptions();
    }

    [Fact]
    public void DropsGrowWithTheStageAndThePrestigeAndPotionsFollowTheirChances()
    {
        Level();
        // At stage 2 the second multiplier of each list is used: 3 coins and 2 potions.
        GamePlayManager.Instance.SetStage(2);
        DropCollectablesManager drops = DropCollectablesManager.Instance;
        // Something always drops; gold, one coin; coins x1, x3, x7 and potions x1, x2, x3 by stage.
        drops.TryToDropWithValues(Vector3.zero, 1f, 0f, 0f, 1f, 0f, 0f, 1f, 3f, 7f, 1f, 2f, 3f);
        Assert.Equal(3, Active("COIN"));
        // A potion, never a health one.
        drops.TryToDropWithValues(Vector3.zero, 1f, 1f, 0f, 1f, 0f, 0f, 1f, 3f, 7f, 1f, 2f, 3f);
        Assert.Equal(2, Active("MANA_POTION"));

        // With prestige 1, the new-game-plus gold multiplier of 2 turns the stage's 3 coins into
        // 6.
        SaveManager.Instance.saveData.Prestige = 1;
        GameManager.Instance.newGamePlusData = ScriptableObject.CreateInstance<NewGamePlusData>();
        GameManager.Instance.newGamePlusData.NGGoldMultiplier = 2f;
        drops.TryToDropWithValues(Vector3.zero, 1f, 0f, 0f, 1f, 0f, 0f, 1f, 3f, 7f, 1f, 2f, 3f);
        Assert.Equal(3 + 6, Active("COIN"));
        NoExceptions();
    }

    [Fact]
    public void EachStatueDropsItsOwnPotionsAndCoinsAboveItself()
    {
        Level();
        Statue ghalandar = Breakable<Statue>("STATUE_HEALTH_MANA"), razor = Breakable<Statue>("STATUE_COINS_COINS");
        ghalandar.type = StatueType.Ghalandar;
        razor.type = StatueType.Razor;
        // Only this statue is moved, so the potion position checked below is its own.
        ghalandar.transform.position = new Vector3(3f, 2f, 0f);

        Swing(ghalandar, razor);

        // The two statues together drop one health potion, one mana potion, one bag and five
        // coins.
        Assert.Equal(new[] { 1, 1, 1, 5 }, new[] { Active("HEALTH_POTION"), Active("MANA_POTION"), Active("COIN_BAG"), Active("COIN") });
        // The potion appears one unit above the statue at (3, 2).
        Assert.Equal(new Vector3(3f, 3f, 0f), Items("HEALTH_POTION")[0].transform.position);
        Assert.Equal(2, StatsManager.Instance.GetDestructibleKilled());
        NoExceptions();
    }

    [Fact]
    public void AHiddenSpikeRisesUnderThePlayerHurtsAndLowersAfterButNotForAFeatherLightPlayer()
    {
        Level();
        // The trap's collider senses the player; the child spike starts inactive with its collider
        // off and deals 15 damage. The animation gets four empty frames.
        GameObject trap = new GameObject("SpikeHidden", typeof(BoxCollider2D));
        GameObject spike = new GameObject("Spike", typeof(SpriteRenderer), typeof(BoxCollider2D));
        spike.transform.parent = trap.transform;
        spike.GetComponent<Collider2D>().enabled = false;
        spike.AddComponent<Spike>().damage = 15;
        spike.SetActive(false);
        trap.AddComponent<SpikeHidden>().spritesAnimation = new Sprite[4];
        // One step lets the components start before the first trigger.
        EngineLoop.Step();

        EngineLoop.Send(trap, "OnTriggerEnter2D", PlayerCollider);
        EngineLoop.Run(1.5f);
        // After 1.5 s the spike has risen and its collider is on.
        Assert.True(spike.activeSelf && spike.GetComponent<Collider2D>().enabled);
        // The armed spike's trigger meets the player.
        EngineLoop.Send(spike, "OnTriggerEnter2D", PlayerCollider);
        // 100 life less the spike's 15.
        Assert.Equal(85, player.GetLife());

        EngineLoop.Send(trap, "OnTriggerExit2D", PlayerCollider);
        EngineLoop.Run(2f);
        // Once the player leaves, 2 s lower the spike and turn its collider off again.
        Assert.False(spike.activeSelf || spike.GetComponent<Collider2D>().enabled);

        InventoryManager.Instance.SetAsLightAsAFeatherActive(true);
        // With Light as a Feather active, stepping on the trap does not raise the spike.
        EngineLoop.Send(trap, "OnTriggerEnter2D", PlayerCollider);
        EngineLoop.Run(2f);
        Assert.False(spike.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void TheEpicPotionRestoresLifeAndManaSpendingOneOfTheSavedStockButNotAtFullHealth()
    {
        Level();
        // Created inactive so its text and slider are wired before it enables.
        EpicPotion potion = Inactive("EpicPotion").AddComponent<EpicPotion>();
        potion.txtPotions = Child<TextMeshProUGUI>(potion.gameObject, "Uses");
        potion.slider = Child<Slider>(potion.gameObject, "Bar");
        potion.gameObject.SetActive(true);
        EngineLoop.Step();
        // A run starts with three uses; the test expects 2 potions on camp.
        Assert.Equal("3/3", potion.txtPotions.text);
        Assert.Equal(2, potion.GetPotionsOnCamp());

        // At full life and mana the use is refused, and the saved stock stays at 5.
        potion.UsePotion();
        Assert.Equal(5, SaveManager.Instance.saveData.EpicPotions);

        player.SubstractLife(70);
        // From 30 life the potion restores to 100, spends one of the run's uses and one of the
        // saved stock, and writes the save file.
        potion.UsePotion();
        Assert.Equal(100, player.GetLife());
        Assert.Equal("2/3", potion.txtPotions.text);
        SaveData saved = JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(dataPath, "save.json")));
        Assert.Equal(4, saved.EpicPotions);
        Assert.Equal(1, saved.globalStats.EpicPotionsUsed);

        // The run's last use hides the potion.
        for (int i = 0; i < 2; i++) { player.SubstractMana(10); potion.UsePotion(); }
        Assert.False(potion.gameObject.activeSelf);
        Assert.Equal(2, SaveManager.Instance.saveData.EpicPotions);
        NoExceptions();
    }

    [Fact]
    public void SangrealDropsMoreCoinsTheMoreDamageFromItsMinimumToItsMaximum()
    {
        Level();
        // Coins scale linearly with the damage taken. 10 damage is below the minimum of 20, so 2
        // coins; 60 gives 2 + (60 − 20) / (100 − 20) × (10 − 2) = 6; 150 is above the maximum of
        // 100, so 10.
        Talent_Sangreal sangreal = ScriptableObject.CreateInstance<Talent_Sangreal>();
        sangreal.minCoinsToSpawn = 2;
        sangreal.maxCoinsToSpawn = 10;
        sangreal.minDamageToSpawn = 20;
        sangreal.maxDamageToSpawn = 100;
        sangreal.ActivateTalent();
        // 1000 life keeps the player alive through 220 damage.
        player.SetLife(1000);

        player.ReceiveDamage(10, 1);
        Assert.Equal(2, Active("COIN"));
        player.ReceiveDamage(60, 1);
        Assert.Equal(2 + 6, Active("COIN"));
        player.ReceiveDamage(150, 1);
        Assert.Equal(2 + 6 + 10, Active("COIN"));
        NoExceptions();
    }
}
