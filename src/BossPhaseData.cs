/*
 * Holds one boss phase's tuning values as an asset: timings, speeds and damage for the mouth and
 * hand attacks, plus the list of attacks. The class has no logic of its own, only serialized
 * fields.
 */
using UnityEngine;

public class BossPhaseData : ScriptableObject{
    #region Mouth Variables

    [Header("Mouth Variables")]
    public float timeBetweenShoots;
    public float timeBetweenRounds;
    public float timeBetweenInverseRounds;
    public int shootsInCircle;
    public float projectileSpeed;
    public int damageMouthProjectile;

    #endregion

    #region Hand Variables

    [Header( "Hand Variables" )]
    [Space( 20 )]

    [Header("Movement")]
    public float timeRandomMovement;
    public float speedGoingToTop;
    public float speedHorizontal;
    public float minTimeMovingHorizontal;
    public float maxTimeMovingHorizontal;

    [Header("Crushing")]
    public int repetitions;
    public float timeBeforeCrushing;
    public float distanceGoingUp;
    public float speedGoingDown;
    public float timeAfterCrushing;
    public float speedReturning;

    [Header("Groung fire")]
    public float speedGroundAttack;

    [Header("Invoke big fire")]
    public int bigFireDamage;
    public float timeCasting;
    public float timeWaitingAfterCast;
    public float speedBigFire;
    public float distanceCasting;
    public float bigFireSize;

    [Header("Create Spawners - Canons")]
    public float speedGoingToCanons;
    public float timeInCanons;
    public int damageCanons;
    public float speedBulletCanon;
    public float fireSpawnerSize;
    /// <summary>
    /// These names match the BossCanon fields that set how many shots a canon fires and its
    /// starting scale.
    /// </summary>
    public int numberOfShoots;
    public float timeBetweenShootsSpawners;


    [Header("Brofist")]
    public float timeGoingToSide;
    public float timeFollowingPlayer;
    public float speedFollowingPlayer;
    public float timeWaitingBroFist;
    public float speedBroFist;

    [Header( "General Variables" )]
    [Space(20)]
    public float waitTime;
    public float timeLaughing;

    #endregion
    [Header( "Attack Values" )]
    [Space( 20 )]
    [Range(0, 100)]
    public float percentajeDamage = 100;
    [Range( 0, 100 )]
    public int percentajeLaugh = 50;
    /// <summary>
    /// Each entry's weight and cooldown are stored in its BossAttack asset.
    /// </summary>
    public BossAttack[] attacks;
}
