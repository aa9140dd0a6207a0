/*
 * Drives the menu scene's upgrades screen: each test builds Stat assets in code, opens the screen
 * with chosen gold and gems, clicks a stat's button to select it, then presses the coin or gem
 * upgrade button. The asserted amounts trace back to NewStat's costs: at player level 2 a stat's
 * first level costs its initial cost plus 10, and each gem price shown equals the coin price
 * divided by 100 and rounded up. Results are checked in the saved data, in the buttons'
 * interactable state and in which canvases are open. The upgrades field is set inside
 * OpenUpgrades, so each test must call that first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Upgrading stats with coins or gems on the upgrades screen.
public class UpgradeTests : MenuSceneTest
{
    /// <summary>
    /// Set inside OpenUpgrades' BootMenu callback; each test reads it only after OpenUpgrades
    /// returns.
    /// </summary>
    UpgradesUI upgrades;

    /// A stat asset priced as the fresh save's stats are: 50 + 50 a level + 10 a player level past
    /// the first; named by a key that the language file has, as the detail panel tells stats by name.
    static Stat NewStat(StatType type, string nameKey, int initialCost, float skill, float initialStat, params Stat[] unlocks)
    {
        // The asset is named after its StatType, and OpenUpgrades names each button object after
        // it.
        Stat stat = ScriptableObject.CreateInstance<Stat>();
        stat.name = type.ToString();
        stat.statType = type;
        stat.nameKey = nameKey;
        stat.maxLevels = 5;
        stat.initialCost = initialCost;
        stat.costPerLevel = 50;
        stat.costPerPlayerLevel = 10;
        stat.skillUpgrade = skill;
        stat.initialStat = initialStat;
        // maxStat is fixed here for five levels, so lowering maxLevels afterwards, as the
        // last-level test does, leaves it at initialStat + 5 × skill (Life: 100 + 50 = 150).
        stat.maxStat = initialStat + 5 * skill;
        stat.statsToUnlock = unlocks;
        return stat;
    }

    /// The menu with the upgrades screen open: a button per stat, the detail panel, the info window.
    UpgradeStat[] OpenUpgrades(int gold, int gems, params Stat[] stats)
    {
        UpgradeStat[] buttons = new UpgradeStat[stats.Length];
        // The callback runs during BootMenu, so gold, gems and the screen's objects exist before
        // the menu starts.
        BootMenu(m =>
        {
            Save.Gold = gold;
            Save.Gems = gems;
            upgrades = Wire(m.cnvUpgrades.AddComponent<UpgradesUI>());
            for (int i = 0; i < stats.Length; i++)
            {
                // Each button is placed under the UpgradesUI and given its stat and a reference
                // back to the screen.
                GameObject button = new GameObject(stats[i].name, typeof(Button));
                button.transform.SetParent(upgrades.transform, false);
                buttons[i] = Wire(button.AddComponent<UpgradeStat>());
                buttons[i].statData = stats[i];
                buttons[i]._upgradesUI = upgrades;
            }
            upgrades.statsButtons = buttons;
            upgrades.pnlUpgradeData.AddComponent<CanvasGroup>();
            // Five Image children for the data panel; the gem test checks the fifth by index 4.
            for (int i = 0; i < 5; i++) Child<Image>(upgrades.pnlUpgradeData.transform);
            Child<Image>(upgrades.pnlDetails);
            Child<TextMeshProUGUI>(upgrades.pnlDetails);
            // Each upgrade button gets an Image holding a TextMeshProUGUI, which is where the gem
            // test reads the price text.
            foreach (Button bt in new[] { upgrades.btUpgradeCoins, upgrades.btUpgradeGems })
                Child<TextMeshProUGUI>(Child<Image>(bt.transform).transform);
            upgrades.infoUI = Wire(m.cnvInfoUpgrade.AddComponent<InfoUpgradeUI>());
            Wire(m.cnvInfoUpgrade.AddComponent<RewardAnimation>());
            // The info window shares the title screen's scroll bar.
            upgrades.infoUI.scrollBar = m.cnvRewardTitle.GetComponent<RewardTitleUI>().scrollBar;
        });
        // One frame after opening lets the screen's Start fill in the buttons.
        menu.OpenUpgrades();
        EngineLoop.Step();
        return buttons;
    }

    static Stat Life() { return NewStat(StatType.Life, "level", 50, 10, 100); }

    static Stat Mana(params Stat[] unlocks) { return NewStat(StatType.Mana, "spell", 50, 10, 30, unlocks); }

    /// Locked in a fresh save, 160 coins at player level 2.
    static Stat Critical() { return NewStat(StatType.CriticalChance, "max", 140, 0.05f, 0); }

    [Fact]
    public void AStatBoughtWithCoinsAndOneWithGemsRaiseTheStatsUnlockAndAreSaved()
    {
        Stat critical = Critical();
        // 60 gold pays exactly for Mana's first level: 50 + 10 at player level 2, leaving 0.
        // Mana's unlock list holds Critical, so buying Mana unlocks Critical.
        UpgradeStat[] buttons = OpenUpgrades(60, 2, Mana(critical), critical);

        buttons[0].OnClick();
        upgrades.btUpgradeCoins.onClick.Invoke();
        SaveData saved = Saved;
        Assert.Equal(0, saved.Gold);
        // 30 + 10 skill = 40; the upgrade also raises the player level by one, from 2 to 3.
        Assert.Equal(40, saved.statsPermanents.maxMana);
        Assert.Equal(3, saved.statsPermanents.level);
        Assert.True(saved.statsData[(int)StatType.CriticalChance].unlocked);
        // Every price follows the stat's and the player's level: Mana 50 + 50 + 20, Critical 140 + 20.
        Assert.Equal(120, saved.statsData[(int)StatType.Mana].actualCost);
        Assert.Equal(160, saved.statsData[(int)StatType.CriticalChance].actualCost);
        Assert.True(menu.cnvInfoUpgrade.activeSelf);
        upgrades.infoUI.CloseInfo();

        buttons[1].OnClick();
        // With 0 gold, Critical's 160 coins can't be paid; its gem price is 160 / 100 rounded up =
        // 2, exactly the gems held.
        Assert.False(upgrades.btUpgradeCoins.interactable);
        upgrades.btUpgradeGems.onClick.Invoke();
        saved = Saved;
        Assert.Equal(0, saved.Gems);
        Assert.Equal(0.05f, saved.statsPermanents.criticalChance);
        Assert.Equal(4, saved.statsPermanents.level);
        // Six seconds of frames let the info window's animations run to their end without
        // exceptions.
        EngineLoop.Run(6f);
        NoExceptions();
    }

    [Fact]
    public void AGemPriceIsTheCoinPriceRoundedUpAndWhatNeitherCanPayChangesNothing()
    {
        // GoldEarnings costs 1000 + 10 = 1010 coins, one more than the 1009 held, and 11 gems
        // (1010 / 100 = 10.1, rounded up), one more than the 10 held.
        UpgradeStat[] buttons = OpenUpgrades(1009, 10, Life(), NewStat(StatType.GoldEarnings, "gold", 1000, 0.1f, 1));
        Assert.True(buttons[1].front.activeSelf);

        buttons[1].OnClick();
        Assert.Equal("11<sprite=1>", upgrades.btUpgradeGems.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.False(upgrades.btUpgradeCoins.interactable);
        Assert.False(upgrades.btUpgradeGems.interactable);
        // With neither price payable, the fifth Image under the data panel is shown.
        Assert.True(upgrades.pnlUpgradeData.transform.GetChild(4).gameObject.activeSelf);

        Save.Gems = 11;
        // Selecting another stat and then this one again refreshes the panel with the new gem
        // count, so the gem button can be used.
        buttons[0].OnClick();
        buttons[1].OnClick();
        Assert.False(upgrades.btUpgradeCoins.interactable);
        upgrades.btUpgradeGems.onClick.Invoke();
        Assert.Equal(0, Saved.Gems);
        Assert.Equal(1009, Saved.Gold);
        // Paying in gems leaves gold untouched; the stat rises from 1 by its 0.1 skill.
        Assert.Equal(1.1f, Saved.statsPermanents.goldEarnings);
        NoExceptions();
    }

    [Fact]
    public void AStatAtItsLastLevelShowsMaximumAndRisesNoMore()
    {
        Stat life = Life();
        life.maxLevels = 2;
        // 110 gold covers one level at 60, after which Life is at its last level, 2.
        UpgradeStat[] buttons = OpenUpgrades(110, 0, life);

        buttons[0].OnClick();
        Assert.False(menu.cnvInfoUpgrade.GetComponent<RewardAnimation>().showParticles);
        upgrades.btUpgradeCoins.onClick.Invoke();
        Assert.True(menu.cnvInfoUpgrade.activeSelf);
        // Particles play on the upgrade that reaches the last level; they were off before it.
        Assert.True(menu.cnvInfoUpgrade.GetComponent<RewardAnimation>().showParticles);
        Assert.True(upgrades.pnlMaximum.activeSelf && !upgrades.pnlUpgradeButtons.activeSelf);
        // The maximum panel replaces the upgrade buttons and shows the stat's value, 100 + 10 =
        // 110.
        Assert.Equal("110", upgrades.txtMaxLevel.text);
        Assert.Equal("MAX", buttons[0].text.text);

        // A direct Upgrade at the last level changes neither the stat's level nor the player
        // level.
        life.Upgrade();
        Assert.Equal(2, Save.statsData[(int)StatType.Life].actualLevel);
        Assert.Equal(3, Save.statsPermanents.level);
        NoExceptions();
    }

    [Fact]
    public void ReachingANewTitleOpensTheTitleScreenAfterTheInfoWindowOfAFirstLevel()
    {
        UpgradeStat[] buttons = OpenUpgrades(1000, 0, Life(), Mana());
        // From player level 4 this upgrade reaches 5, and the title screen opens at once.
        Save.statsPermanents.level = 4;
        buttons[0].OnClick();
        upgrades.btUpgradeCoins.onClick.Invoke();
        Assert.True(menu.cnvRewardTitle.activeSelf);
        menu.cnvRewardTitle.GetComponent<RewardTitleUI>().CloseInfo();

        // From 9 the upgrade reaches 10; Mana's first level shows the info window first, and the
        // title screen opens only once that window is closed.
        Save.statsPermanents.level = 9;
        buttons[1].OnClick();
        upgrades.btUpgradeCoins.onClick.Invoke();
        Assert.True(menu.cnvInfoUpgrade.activeSelf && !menu.cnvRewardTitle.activeSelf);
        upgrades.infoUI.CloseInfo();
        Assert.True(menu.cnvRewardTitle.activeSelf);
        NoExceptions();
    }
}
