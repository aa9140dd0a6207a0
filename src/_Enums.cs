/*
 * Declares shared data shapes: serializable pool descriptors for GameObjects, floating texts,
 * particle systems and audio sources, a record for enemy placement, and the enumerations for game
 * state, menus, combat, bosses, audio, stats and missions. Most enums are numbered implicitly from
 * 0, so their integers follow declaration order.
 */
using UnityEngine;

/// <summary>
/// This is a struct, so reading it from an array or field copies it, and advancing cont on a copy
/// leaves the stored cursor unchanged.
/// </summary>
[System.Serializable]
public struct ObjectForPool
{
    public string name;

    public GameObject[] pool;
    public GameObject prefab;
    public int poolSize;
    public int cont;  //Se usa para saber por donde me quedé mirando en el pool
}
[System.Serializable]
public struct EffectForPool
{
    public string name;

    public TMPro.TextMeshPro[] pool;
    public GameObject prefab;
    public int poolSize;
    public int cont;  //Se usa para saber por donde me quedé mirando en el pool
}

[System.Serializable]
public struct PS_EffectForPool
{
    public string name;

    public ParticleSystem[] pool;
    public GameObject prefab;
    public int poolSize;
    public int cont;  //Se usa para saber por donde me quedé mirando en el pool
}


/// <summary>
/// Same shape as the other pool descriptors, plus a randomPitch flag.
/// </summary>
[System.Serializable]
public struct AudioForPool
{
    public string name;
    public AudioSource[] pool;
    public bool randomPitch;
    public GameObject prefab;
    public int poolSize;
    public int cont;
}

/// <summary>
/// It lacks [System.Serializable], so Unity neither shows nor saves it in the Inspector, unlike the
/// pool structs.
/// </summary>
public struct VirtualEnemies
{
    public int[] stage;
    public int[] variante;
    public NestedType type;
    public Vector3 position;
}

public enum GridLayer { Enemy, Destructible, Miscellanea, Wall, MiscellaneaBackground }
/// <summary>
/// Top is 0, so an unset Direction is Top rather than None; the Action enum below works the same
/// way.
/// </summary>
public enum Direction { Top, Bottom, Left, Right, None }
public enum MissionType { Kill, Explore, Destroy, GetPower, GetGold, OpenChest }
public enum LevelMedal { None, Medal ,Dead ,BossMedal}
public enum MedalType { None, Bronze, Silver, Gold }
public enum State { None, Menu, Tutorial, LoadingMap, EnterDungeon, Game, EndGame, LevelCompleted };
public enum StoreItem { Treasurer, Visionary, BookOfPower, Apprentice, Squire, Explorer, Knight, Guardian, Legend, PotionsSmall, PotionsMedium, PotionsBig }
/// <summary>
/// Values are powers of two and can be combined with |, for example Easy | Hard = 5. Without
/// [Flags], such a combination prints as the number.
/// </summary>
public enum Stage { Easy = 0x0001, Medium = 0x0002, Hard = 0x0004 }
public enum EnemyState { Idle, Move, Attack };
/// <summary>
/// Declared in the global namespace, so in files that import System at the top an unqualified
/// Action names this enum, while Action&lt;T&gt; still means the generic delegate.
/// </summary>
public enum Action { Up, Left, Right, Swipe, None };
public enum TypeControl { Movement, Action};
public enum CustomButton { MoveLeft, MoveRight, Jump, Sword,Spell, Swipe};
public enum CollectableType { Coin, CoinBag, HealthPotion, ManaPotion}
public enum PauseTab {Spells, Talents, Map, Stats}
public enum DoorStates {MustHaveDoor, CanHaveDoor, ForforbiddenHaveDoor, UsedDoor, GeneralDoor }
public enum TypeProjectile { Canon, Ghost, Arrow, BossSmall, BossBig }
public enum TypeDestructible { Barril, Box, Jail, Chest, Wood }

public enum MenuState { Main, Options, Credits, Upgrades, Store, MyHero, InfoUpgrade, HeroName, Controls, Language, EditControls }

public enum LayerType { Enemy, MiscellaniaFront, MiscellaniaBackground, Destructible }

public enum BossState { Laughing, Attacking, Waiting, ChangingPhase };
public enum HandState { Idle, GoingToTop, MovingHorizontal, Crushing, Returning, GroundFireAttack, InvokeBigFire, SpawnCanons, BroFist, Laughing, Waiting };
public enum HandType { Punyo, PunyoArriba, Casteo, Agarre, BroFist, Risa }
public enum SpawnCanonsState { GoingToTopCanon, SpawningTopCanon, GoingToBottomCanon, SpawningBottomCanon };
public enum BroFistState { GoingToSide, FollowingPlayer, Waiting, Attacking };
public enum SpawnType {Circle, Spiral, CircleInverse};

/// <summary>
/// Implicitly numbered, so inserting a member shifts every later value and changes the meaning of
/// any stored integers.
/// </summary>
public enum NestedType {Plat_EdgeLeft1, Plat_EdgeLeft2, plat_EdgeRight1, plat_EdgeRight2, plat_General, plat_Ground, plat_Left, plat_middleOneWay, plat_middleTwoWay, plat_Right, plat_Roof,
ChestBig, ChestBigPhysics, ChestMedium, ChestMediumPhysics, ChestSmall, ChestSmallPhysics,
Barrel_DestPhysics, Barrel_Destructible, Box_DestPhysics, Box_Destructible, Cage_DestPhysics, Cage_Destructible};

public enum PowerType {Fireball, Healing, ManaTransfusion, MidasGreed, FireballArc, LuckyShot, WarriorStrength, WizardsIntelligence, Vampirism, DarkSacrifice, GrailsPower, ForcedAmbition,
 AdvancedMedicine, ArcaneRecovery, Tank, TwoHandedMaster, ArcaneSacrifice, LightSword, AsLightAsAFeather, TheRunner, Sangreal, DivineBlessing, BullyWizard, Bloodsucker, Soulsucker, GodsVision, Ghostfire};

public enum EnumMusic { MenuMusic, GameMusic}
public enum EnumAudios { A_Hit, A_Swing, A_Spell, A_Coin, A_GoldBag, A_ChestOpened, A_ChestHit, A_Destructible, A_EnemyHit, A_Steps, A_ManaPotion, A_LifePotion, A_Jump,
        A_ReceiveDamage, A_Projectile, A_Fireball, A_Explosion, A_HiddenSpikes, A_UI_Click, A_UI_Reward, A_HitBoss, A_sonidoGrieta2, A_HitLancer, A_HitKnight,
        A_HitBerserker, A_HitSkeleton,A_HitZombie, A_HitCanyon, A_grounded,A_KillLancer,A_KillKnight, A_KillBerserker, A_KillSkeleton,A_KillZombie, A_KillCanyon,A_DestroyBarril, A_DestroyBox,
    A_DestroyJail, A_DestroyChest, A_DestroyWood, A_preSwing};

/// <summary>
/// All is 1|2|4|8 = 15, and a direction is contained in a value when ANDing the two gives a
/// non-zero result.
/// </summary>
public enum SwipeDirection { None = 0x0000, Left = 0x0001, Right = 0x0002, Up = 0x0004, Down = 0x0008, All = Left | Right | Up | Down }



public enum TutorialType { Main, Camp, InGame, SecondSpell, SelectPower }
public enum MissionInfo { None, Knight, RetardKnight, Archer, Spearman, Zombie, Canon};

public enum ShootType{ Canon, Ghost }
/// <summary>
/// Shares the names Vampirism and DarkSacrifice with PowerType but not their values: Vampirism is 0
/// here and 8 there, so casting between the two by integer mismatches.
/// </summary>
public enum TalentType {Vampirism, DarkSacrifice}
public enum TalentValueColor {Red, Green, Yellow}
public enum Operation {LessThan, Equal, GreaterThan}
public enum AttackType {MouthFireBall, LeftSmash, RightSmash, LeftGroundFire, RightGroundFire, DoubleGroundFire, BigFireBall, SpawnCanons, BroFist}
public enum AttackPhase {Prepare, Wait, Attack}
public enum AttackSource {LeftHand, RightHand, BothHands, Mouth}

public enum Hand {LEFT, RIGHT}
public enum MissionPanelLocation {MainMenu, Game}
public enum RewardType {Coins, Gems}
/// <summary>
/// Explicit values 0 to 15 keep each stat's number fixed regardless of member order.
/// </summary>
public enum StatType {Life = 0, Mana = 1, Resistance = 2, SpellPower = 3, AttackDamage = 4, AttackSpeed = 5, CriticalChance = 6, CriticalDamage = 7, GoldEarnings = 8, PotionsUpgrade = 9, InvulnerabilityTime = 10, SpellCost = 11, EntryCost = 12, ResurrectionChance = 13, DropChance = 14, MovementSpeed = 15}
public enum AchievementType { Incremental, Numerical, Boolean };
/// <summary>
/// Later members count up from 1, so SILVER is 2 and INFERNAL is 5, and 0 has no name.
/// </summary>
public enum PrestigeDifficulty {BRONZE = 1, SILVER, GOLD, DIAMOND, INFERNAL}
