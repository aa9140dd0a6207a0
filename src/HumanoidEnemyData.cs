/*
 * Holds a humanoid enemy's tuning data as an asset: sprite frames and timings for the idle,
 * movement and attack animations, damage and hit-box sizes, movement timing and ground-check
 * offsets. The class carries no logic.
 */
using UnityEngine;

public class HumanoidEnemyData : ScriptableObject {


    public Sprite[] idleSprites;
    public Sprite[] movementSprites;
    public Sprite[] attackSprites;

    public float idleAnimationTime;
    public float movementAnimationTime;


    [Header( "Animations" )]
    public int lvl = 1;

    [Header( "Attack animation values" )]
    public int waitFrame;

    public float attAnimFirstTime;
    public float attAnimWaitTime;
    public float attAnimSecondTime;

    [Header( "Attack values" )]
    public int attackDamage;
    public int touchDamage;
    public int attackFrame;
    public float attackHalfHeight = 2f;
    public float attackHalfWidth = 2f;

    [Header( "Movement values" )]
    public float movementSpeed;
    public float movementTime = 1f;
    public float idleTime = 1f;
    /// <summary>
    /// The Range attribute limits inspector input to 0 to 1, unlike the 0 to 100 percentage fields
    /// in BossPhaseData.
    /// </summary>
    [Range( 0, 1 )]
    public float goToPlayerPercentaje;

    [Header("Ground Variables")]
    public LayerMask groundedMask;
    public Vector3 groundCheckLeft;
    public Vector3 groundCheckRight;
    public Vector3 leftSideCheck;
    public Vector3 rightSideCheck;
    public float groundCheckRadius;
}
