/*
 * Drives the hero name canvas, the camp's name line, and the title and prestige reward canvases
 * from a booted menu, then reads back both the save written to disk and the texts each screen
 * shows. BootHeroName adds the name canvas's component during BootMenu's wiring, so it wakes with
 * the rest of the menu; OpenPrestige builds the prestige canvas on its own.
 */
using TMPro;
using UnityEngine;
using Xunit;

/// The hero's name, the royal title and the prestige reward screens.
public class HeroTests : MenuSceneTest
{
    HeroNameUI hero;

    void BootHeroName()
    {
        BootMenu(m =>
        {
            // Added inside the wiring callback, before the menu root is activated.
            hero = Wire(m.cnvHeroName.AddComponent<HeroNameUI>());
            hero.input = Child<TMP_InputField>(hero.transform);
        });
    }

    /// The boss scene's prestige reward canvas, opened as InGameBossUI.OpenRewardPrestige does.
    static RewardPrestigeUI OpenPrestige()
    {
        GameObject canvas = new GameObject("cnvRewardPrestige");
        canvas.SetActive(false);
        RewardPrestigeUI prestige = Wire(canvas.AddComponent<RewardPrestigeUI>());
        prestige.spritesPrestiges = new Sprite[5];
        // Only index 1 is white and index 4 green, so the colour in each asserted text shows which
        // entry was read.
        prestige.prestigesColors = new[] { Color.red, Color.white, Color.red, Color.red, Color.green };
        canvas.SetActive(true);
        return prestige;
    }

    [Fact]
    public void TheNameIsSavedUpperCasedAndTheTitleAndPrestigeScreensShowTheSave()
    {
        BootHeroName();
        CampUI camp = menu.cnvCamp.GetComponent<CampUI>();
        // Opening the camp from upgrades makes upgrades the screen its back button returns to.
        menu.OpenUpgrades();
        menu.OpenCamp();
        EngineLoop.Step();
        camp.OpenEditName();
        EngineLoop.Step();
        // btDone, wired as an inactive panel, stays hidden until the name changes.
        Assert.False(hero.btDone.activeSelf);
        hero.input.text = "Arthur";
        hero.OnValueChange();
        Assert.True(hero.btDone.activeSelf);
        // Toggles the hero from sir to lady, which is saved as isSir false.
        hero.ChangeSelected();
        hero.OnNameDone();

        Assert.Equal("ARTHUR", Saved.HeroName);
        Assert.False(Saved.isSir);
        Assert.True(menu.cnvCamp.activeSelf && !menu.cnvHeroName.activeSelf);
        Assert.StartsWith("LADY ARTHUR\n<color=#", camp.txtName.text);
        Assert.EndsWith(">Peasant I</color>", camp.txtName.text);

        Save.statsPermanents.level = 5;
        menu.OpenRewardTitle();
        RewardTitleUI title = menu.cnvRewardTitle.GetComponent<RewardTitleUI>();
        Assert.StartsWith("LADY ARTHUR <color=#", title.txtNameLevel.text);
        Assert.EndsWith(">Peasant II</color>!", title.txtNameLevel.text);
        Assert.Equal("You have reached level 5", title.txtReached.text);

        Save.Prestige = (int)PrestigeDifficulty.SILVER;
        RewardPrestigeUI prestige = OpenPrestige();
        Assert.Equal("<color=#FFFFFF>Silver Dungeons</color> unlocked!", prestige.txtPrestige.text);
        Assert.Equal("<sprite=0 tint><sprite=0 tint> Difficulty", prestige.txtDifficulty.text);
        EngineLoop.Run(2f);
        NoExceptions();
    }

    [Fact]
    public void AnEmptyNameIsIgnoredAndAChoiceNotConfirmedIsForgotten()
    {
        BootHeroName();
        menu.OpenHeroName();
        EngineLoop.Step();
        hero.ChangeSelected();
        Assert.True(hero.lightLady.activeSelf);
        // With an empty name, OnNameDone keeps the canvas open and writes nothing; reopening shows
        // the unconfirmed lady choice reset to sir.
        hero.OnNameDone();
        Assert.True(menu.cnvHeroName.activeSelf);
        Assert.Equal(string.Empty, Saved.HeroName);
        Assert.True(Saved.isSir);

        menu.OpenMain();
        menu.OpenHeroName();
        Assert.True(hero.lightSir.activeSelf && !hero.lightLady.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void APrestigeBeyondInfernalShowsInfernal()
    {
        Boot();
        Save.Prestige = 7;
        RewardPrestigeUI prestige = OpenPrestige();
        Assert.Equal("<color=#00FF00>Infernal Dungeons</color> unlocked!", prestige.txtPrestige.text);
        // Counts the loot sprite tags: prestige 7 shows five.
        Assert.Equal(5, prestige.txtLoot.text.Split("<sprite=0 tint>").Length - 1);
        NoExceptions();
    }
}
