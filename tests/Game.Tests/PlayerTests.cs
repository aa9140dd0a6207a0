using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// The player in play: moving and jumping, the sword, the equipped spell, the talents and
/// the touch screen's swipes.
public class PlayerTests : DungeonScene
{
    [Fact]
    public void ThePlayerJumpsRunsSlashesAnEnemyAndCastsItsSpellUntilManaIsShort()
    {
        BuildScene();
        InventoryManager.Instance.acquiredTalents = new[] { Resources.Load<Talent>("GameData/Powers/TheRunner") };
        while (GameManager.Instance.GetState() != State.Game) EngineLoop.Step();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();

        // The first jump sets the vertical speed to jumpHeight.
        Jump();
        Assert.Equal(player.jumpHeight, body.velocity.y);
        Input.SetKey(KeyCode.D, true);
        EngineLoop.Run(0.1f);
        // The Runner's 20% on the hero's 5.5.
        Assert.Equal(6.6f, body.velocity.x, 3);
        // Physics finds no ground here, so the player is still in the air: the second jump.
        Jump();
        Assert.Equal(player.doubleJumpHeight, body.velocity.y);

        EnemyManager enemy = Enemy();
        // The enemy enters the sword's trigger, so the K attack hits it.
        EngineLoop.Send(player.sword.gameObject, "OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
        Input.SetKey(KeyCode.K, true);
        EngineLoop.Run(0.6f);
        // 50 damage on the default 100 life leaves the bar at half.
        Assert.Equal(0.5f, enemy.sldLife.value);

        Input.SetKey(KeyCode.L, true);
        EngineLoop.Run(0.5f);
        // The L spell costs 20 of the 30 mana, and attack damage rises to 55.
        Assert.Equal(10, player.GetMana());
        Assert.Equal(55, player.statsTemp.attackDamage);
        Input.SetKey(KeyCode.L, false);
        EngineLoop.Run(2f);
        Input.SetKey(KeyCode.L, true);
        EngineLoop.Step();
        // With 10 mana left, a second cast after release is refused, mana is unchanged and the
        // mana bar's fill turns red.
        Assert.Equal(10, player.GetMana());
        Color bar = ui.manaBar.transform.GetChild(0).GetComponent<Image>().color;
        Assert.Equal((1f, 0f, 0f), (bar.r, bar.g, bar.b));
        NoExceptions();
    }

    [Fact]
    public void ACriticalSlashHitsOnlyWhatIsInRangeAndVampirismHealsFromEnemiesOnly()
    {
        BuildScene();
        InventoryManager.Instance.acquiredTalents = new[] { Resources.Load<Talent>("GameData/Powers/Vampirism") };
        // Eight seconds bring the scene into play.
        EngineLoop.Run(8f);
        // A critical chance of 1 makes every hit critical.
        player.statsTemp.criticalChance = 1;
        player.SubstractLife(50);
        // The decoy is off the enemies' layer.
        EnemyManager zombie = Enemy(300), fled = Enemy(300), decoy = Enemy(300);
        zombie.gameObject.layer = fled.gameObject.layer = LayerMask.NameToLayer("Enemigos");
        foreach (EnemyManager target in new[] { zombie, fled, decoy })
            EngineLoop.Send(player.sword.gameObject, "OnTriggerEnter2D", target.GetComponent<Collider2D>());
        // The fled enemy leaves the sword's range before the swing, so its bar never shows.
        EngineLoop.Send(player.sword.gameObject, "OnTriggerExit2D", fled.GetComponent<Collider2D>());

        Input.SetKey(KeyCode.K, true);
        EngineLoop.Run(0.6f);
        // 50 damage doubled by the critical hit, on 300 life.
        Assert.Equal(2f / 3f, zombie.sldLife.value, 3);
        Assert.Equal(2f / 3f, decoy.sldLife.value, 3);
        Assert.False(fled.sldLife.gameObject.activeSelf);
        // 10% of the 100 damage, from the zombie alone.
        Assert.Equal(60, player.GetLife());
        // One swing that hits two enemies counts as one successful slash.
        Assert.Equal(1, StatsManager.Instance.GetSuccessfulSlashes());
        NoExceptions();
    }

    [Fact]
    public void ArcaneSacrificeTradesSpellManaForLifeAndArcaneRecoveryRefillsManaInTime()
    {
        BuildScene();
        InventoryManager.Instance.acquiredTalents = new[] { "ArcaneSacrifice", "ArcaneRecovery" }
            .Select(name => Resources.Load<Talent>("GameData/Powers/" + name)).ToArray();
        EngineLoop.Run(8f);
        // Warrior's Strength costs 20 mana: 30% less, and 10 life with 25% more.
        Assert.Equal("14 <sprite=5>  12 <sprite=6>", ui.btSpellEquiped.GetComponentInChildren<TextMeshProUGUI>().text);

        Input.SetKey(KeyCode.L, true);
        EngineLoop.Run(0.5f);
        // The spell takes 14 of 30 mana and 12 of 100 life.
        Assert.Equal(16, player.GetMana());
        Assert.Equal(88, player.GetLife());
        // 10% of the 30 mana, ten seconds into the game.
        EngineLoop.Run(10f);
        // 16 + 3 = 19 mana.
        Assert.Equal(19, player.GetMana());
        // 15 mana pays the 14 that is charged, though not the spell's 20.
        Input.SetKey(KeyCode.L, false);
        // 19 − 4 = 15 mana, just above the charged cost.
        player.SubstractMana(4);
        EngineLoop.Step();
        Input.SetKey(KeyCode.L, true);
        EngineLoop.Run(0.5f);
        // 15 − 14 leaves 1.
        Assert.Equal(1, player.GetMana());
        NoExceptions();
    }

    [Fact]
    public void DivineBlessingAddsAWholeTenthOfLifeAndATenthToSpellPowerAndItsManaCost()
    {
        BuildScene();
        InventoryManager.Instance.acquiredTalents = new[] { Resources.Load<Talent>("GameData/Powers/DivineBlessing") };
        EngineLoop.Run(8f);
        // 100 max life plus a tenth, and a spell power of 1.1.
        Assert.Equal(110, player.statsTemp.maxLife);
        Assert.Equal(1.1f, player.statsTemp.spellPower, 3);
        // Warrior's Strength's 20 mana, 10% dearer.
        Assert.StartsWith("22 <sprite=5>", ui.btSpellEquiped.GetComponentInChildren<TextMeshProUGUI>().text);
        NoExceptions();
    }

    [Fact]
    public void ASwipeUpOpensTheLevelDoorButNotWhileThePauseHasTheTouchScreenOff()
    {
        EnterDungeon();
        // Every Image field of the pause gets a tab child with a Label text, as the pause's tabs
        // need.
        PauseUI pause = ui.cnvPause.AddComponent<PauseUI>();
        Fill(pause);
        pause.pnlPausa.AddComponent<CanvasGroup>();
        foreach (FieldInfo f in typeof(PauseUI).GetFields().Where(f => f.FieldType == typeof(Image)))
        {
            Image tab = Child<Image>(pause.gameObject, f.Name);
            Child<TextMeshProUGUI>(tab.gameObject, "Label");
            f.SetValue(pause, tab);
        }
        ui.fadeImage.AddComponent<Image>();
        EndLevelDoor door = new GameObject("End Door", typeof(AudioSource)).AddComponent<EndLevelDoor>();
        // The door and the hand-up sprite share one object.
        door.sprDoor = door.sprHandUp = new GameObject("Door");
        // The player stands in the door's trigger, so an upward swipe can open it.
        EngineLoop.Send(door.gameObject, "OnTriggerEnter2D", player.GetComponent<Collider2D>());

        ui.OpenPause();
        // A mostly upward swipe is given while the pause is open; the state stays Game.
        Input.SetTouches(new Touch { deltaPosition = new Vector2(5, 40) });
        EngineLoop.Run(0.5f);
        Assert.Equal(State.Game, GameManager.Instance.GetState());
        ui.ClosePause();
        EngineLoop.Run(0.5f);
        // Once the pause closes, the swipe completes the level.
        Assert.Equal(State.LevelCompleted, GameManager.Instance.GetState());
        NoExceptions();
    }

    /// The jump button of the touch controls.
    void Jump()
    {
        // Presses the touch controls at positions[2].
        controls.OnPointerDown(new PointerEventData { position = controls.positions[2] });
    }

    /// An enemy with its life bar, which shows once it is hurt.
    EnemyManager Enemy(float life = 100)
    {
        // Built inactive so maxLife and the life slider are set before the enemy enables.
        GameObject go = Inactive("Enemy");
        go.AddComponent<BoxCollider2D>();
        EnemyManager enemy = go.AddComponent<EnemyManager>();
        enemy.maxLife = life;
        enemy.sldLife = Child<Slider>(go, "Life");
        go.SetActive(true);
        return enemy;
    }
}
