/*
 * Runs the shared idle, move and attack state machine for humanoid enemies, driven frame by frame
 * from sprite arrays in data. Start scales life, derives per-frame timings and adds ±20% random
 * variation to speed and durations. Update then dispatches to the current state's update method,
 * and each Init method switches state, resets the animation counters and sets velocity.
 * FixedUpdate samples ground and wall circles into flags that the movement methods read.
 * FixedUpdate also clears the hit flag on landing, which lets movement resume after knockback.
 * Subclasses override Attack, LookAtPlayer and the state methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class HumanoidEnemy : EnemyManager
{
    //Contains all the sprites and variables related to humanoid enemies: berserk, knight, spearman, archer and ghost
    public HumanoidEnemyData data;



    //movement
    [SerializeField] protected EnemyState _state;
    /// <summary>
    /// Idle and move frame times are seconds per sprite. For example, 0.8 s over 4 idle sprites
    /// gives 0.2 s per frame.
    /// </summary>
    protected float _idleFrameTime;
    protected int _totalFramesIdle;
    protected float _movementFrameTime;
    protected int _totalFramesMovement;


    //attack
    protected AttackPhase _attackPhase;
    /// <summary>
    /// The attack plays in three phases. Prepare frames 1..waitFrame each last
    /// _attackFirstFrameTime. Wait holds waitFrame for attAnimWaitTime. The remaining frames each
    /// last _attackSecondFrameTime.
    /// </summary>
    protected float _attackFirstFrameTime;
    protected float _attackSecondFrameTime;
    protected int _totalFramesAttack;



    //auxiliar
    protected float _timeAnimation;
    /// <summary>
    /// This one frame index is shared by all three animations, which is why every Init method
    /// resets it to 0.
    /// </summary>
    protected int _currentAnimationFrame;

    //GROUNDED
    protected Rigidbody2D _rb;
    /// <summary>
    /// This is a landing edge flag. FixedUpdate runs its landing logic only on the step it changes
    /// from false to true.
    /// </summary>
    protected bool _isGrounded;
    protected bool _groundedLeft;
    protected bool _groundedRight;

    //enemy cant move forward, to avoid falling from platforms
    protected bool _leftSideCheck;
    /// <summary>
    /// These wall flags are set only for the side stored in _useRight. The other flag is always
    /// forced false.
    /// </summary>
    protected bool _rightSideCheck;

    //helps to determine the sidesCheck
    protected bool _useRight;


    // Movement values
    [Header("Movement values")]
    protected float _movementSpeed;
    protected float _movementTime;
    protected float _currentMovementTime;

    protected float _idleTime;
    protected float _currentIdleTime;

    /// <summary>
    /// This field is not read or written by this class.
    /// </summary>
    protected Vector3 _lastPos;


    [Header("Triggers")]
    public EnemyTouchTrigger touchTrigger;
    public EnemySwordTrigger swordTrigger;


    /// <summary>
    /// Stays false until Start finishes, so OnEnable does not touch _rb or sprites before they are
    /// set up.
    /// </summary>
    protected bool _init;
    protected bool _goingToPlayer = true;

    // Start is called before the first frame update
    protected void Start()
    {
        // Runs the base setup first; the calls below use levelValues and _spriteRenderer from the
        // base class.
        base.Start();

        _rb = GetComponent<Rigidbody2D>();

        //base values

        maxLife = levelValues.CalculateLife((int)maxLife);
        // The life is scaled once per Start, so re-enabling the enemy does not scale it again.
        actualLife = maxLife;

        //frames of the animations

        _totalFramesIdle = data.idleSprites.Length;
        _totalFramesMovement = data.movementSprites.Length;
        _totalFramesAttack = data.attackSprites.Length;

        //frame time
        _idleFrameTime = (data.idleAnimationTime / _totalFramesIdle);
        _movementFrameTime = (data.movementAnimationTime / _totalFramesMovement);
        _attackFirstFrameTime = (data.attAnimFirstTime / data.waitFrame);
        // The frames after the wait frame share attAnimSecondTime. For example, 8 sprites with
        // waitFrame 3 gives 8 - 4 = 4 frames, so 0.8 s gives 0.2 s each. waitFrame must be
        // positive and lower than the sprite count minus one, or these divisions give infinite or
        // negative times.
        _attackSecondFrameTime = (data.attAnimSecondTime / (_totalFramesAttack - (data.waitFrame + 1f)));


        if (touchTrigger)
        {
            touchTrigger.touchDamage = data.touchDamage;

        }

        if (swordTrigger)
        {
            swordTrigger.damage = data.attackDamage;
        }
        
        //movement tiempo y velocidad & idle
        _movementSpeed = UnityEngine.Random.Range(data.movementSpeed * 0.8f, data.movementSpeed * 1.2f);
        _movementTime = UnityEngine.Random.Range(data.movementTime * 0.8f, data.movementTime * 1.2f);
        _idleTime = UnityEngine.Random.Range(data.idleTime * 0.8f, data.idleTime * 1.2f);


        //state
        InitIdle();

        _init = true;
    }
    protected void OnEnable()
    {
        base.OnEnable();
        if (_init)
        {
            _currentAnimationFrame = 0;
            _goingToPlayer = true;
            _currentMovementTime = 0;
            _currentIdleTime = 0;
            // On re-activation, InitIdle only resets the animation if the state was not already
            // Idle, which is why the counters are also reset here.
            InitIdle();
        }
    }

    // Update is called once per frame
    protected void Update()
    {
        // Outside the Game state nothing runs, and velocity is left as it is.
        if (Singleton<GameManager>.Instance.GetState() != State.Game)
        {
            return;
        }

        if (SemiSingleton<PlayerManager>.Instance.GetIsDead())
        {
            _rb.velocity = new Vector2(0, 0);
            return;
        }

        // While knockback is active the state logic is skipped, so it cannot overwrite the push
        // velocity.
        if (_hit)
        {
            if (_pushForce.GetIsPushed())
            {
                return;
            }
        }

        switch (_state)
        {
            case EnemyState.Idle:
                UpdateIdle();
                break;

            case EnemyState.Move:
                UpdateMovement();
                break;

            case EnemyState.Attack:
                UpdateAttack();
                break;
        }
    }

    /// <summary>
    /// Uses an axis-aligned box centred on the enemy. For example, with half width 1.5 and half
    /// height 1, an offset of (1.2, 0.3) starts an attack, but (1.6, 0) does not. The method has a
    /// side effect: it also starts the attack when it returns true.
    /// </summary>
    protected virtual bool CheckAttack()
    {
        Vector3 dist = transform.position - _playerTransform.position;

        if (Mathf.Abs(dist.x) < data.attackHalfWidth && Mathf.Abs(dist.y) < data.attackHalfHeight)
        {
            InitAttack();
            return true;
        }

        return false;
    }
    /// <summary>
    /// The state guard makes repeated calls harmless while an attack is playing, so it does not
    /// restart from frame 0.
    /// </summary>
    protected virtual void InitAttack()
    {
        //starts with the prepare attack
        if (_state != EnemyState.Attack)
        {
            _state = EnemyState.Attack;
            _attackPhase = AttackPhase.Prepare;

            _rb.velocity = new Vector2(0, 0);

            _spriteRenderer.sprite = data.attackSprites[0];
            _currentAnimationFrame = 0;
            _timeAnimation = 0;
        }
    }
    protected virtual void UpdateAttack()
    {
        _timeAnimation += Time.deltaTime;



        // Attack() may fire in any phase, on the step where the frame index first equals
        // data.attackFrame.
        if (_attackPhase == AttackPhase.Prepare)
        {
            if (_timeAnimation >= _attackFirstFrameTime)
            {
                _currentAnimationFrame++;
                // Reaching waitFrame switches to Wait. The sprite for that frame is still shown
                // below.
                if (_currentAnimationFrame >= data.waitFrame)
                {
                    _attackPhase = AttackPhase.Wait;
                }
                _spriteRenderer.sprite = data.attackSprites[_currentAnimationFrame];
                _timeAnimation = 0;

                //attack first frame
                if (_currentAnimationFrame == data.attackFrame)
                {
                    Attack();
                }
            }
        }
        else if (_attackPhase == AttackPhase.Wait)
        {
            if (_timeAnimation >= data.attAnimWaitTime)
            {
                _currentAnimationFrame++;
                _attackPhase = AttackPhase.Attack;

                // When attAnimSecondTime is 0, the attack ends right after the wait and the
                // remaining attack sprites are never shown.
                if (data.attAnimSecondTime == 0)
                {
                    EndAttack();
                    InitIdle();
                }
                else
                {
                    _spriteRenderer.sprite = data.attackSprites[_currentAnimationFrame];
                }
                _timeAnimation = 0;

                //attack first frame
                if (_currentAnimationFrame == data.attackFrame)
                {
                    Attack();
                }
            }
        }
        else
        {
            if (_timeAnimation >= _attackSecondFrameTime)
            {
                _currentAnimationFrame++;

                // Passing the last sprite returns to idle. The sprite index is not written here,
                // so the array is never read out of range.
                if (_currentAnimationFrame >= _totalFramesAttack)
                {
                    EndAttack();
                    InitIdle();
                }
                else
                {
                    _spriteRenderer.sprite = data.attackSprites[_currentAnimationFrame];
                    _timeAnimation = 0;
                }
                //attack first frame
                if (_currentAnimationFrame == data.attackFrame)
                {
                    Attack();
                }
            }
        }


    }
    protected virtual void EndAttack()
    {
        _attackPhase = AttackPhase.Prepare;
    }

    protected virtual void Attack()
    {
    }


    /// <summary>
    /// Moves left when walking toward a player on the left, or fleeing a player on the right;
    /// otherwise it moves right. If that side has no ground or has a wall, the enemy attacks if in
    /// range, or else stays idle, so it never walks off a ledge.
    /// </summary>
    protected virtual void InitMovement()
    {
        if ((_goingToPlayer && _playerTransform.position.x < transform.position.x) ||
            (!_goingToPlayer && _playerTransform.position.x > transform.position.x))
        {

            if (!_groundedLeft || _leftSideCheck)
            {
                //Let the enemy with the last action for a longer time, 
                //after that, it can do another movement or attack
                if (!CheckAttack())
                {
                    InitIdle();
                }
                return;
            }
            _rb.velocity = new Vector2(-_movementSpeed, 0);
            // _useRight tells FixedUpdate which side to wall-check on the next physics step.
            _useRight = false;
        }
        else
        {
            if (!_groundedRight || _rightSideCheck)
            {
                if (!CheckAttack())
                {
                    InitIdle();
                }
                return;
            }
            _rb.velocity = new Vector2(_movementSpeed, 0);
            _useRight = true;
        }

        // Velocity is always updated, but the animation is reset only when entering Move.
        // Re-issuing a move while already moving keeps the walk cycle running.
        if (_state != EnemyState.Move)
        {
            _state = EnemyState.Move;
            _spriteRenderer.sprite = data.movementSprites[0];
            _currentMovementTime = 0;
            _currentAnimationFrame = 0;
            _timeAnimation = 0;
        }
    }
    protected virtual void UpdateMovement()
    {
        //when it is going to fall (not grounded)
        if ((!_groundedLeft && (_rb.velocity.x < 0)) || (!_groundedRight && (_rb.velocity.x > 0)))
        {
            EndMovement();
            InitIdle();
        }
        else if ((_rb.velocity.x > 0 && _rightSideCheck) || (_rb.velocity.x < 0 && _leftSideCheck))
        { //when the enemy is in some edge
            EndMovement();
            InitIdle();
        }


        _timeAnimation += Time.deltaTime;
        if (_timeAnimation >= _movementFrameTime)
        {
            // When fleeing, the walk cycle runs backwards and wraps from frame 0 to the last
            // frame.
            if (_goingToPlayer)
            {
                _currentAnimationFrame++;
                if (_currentAnimationFrame >= _totalFramesMovement)
                {
                    _currentAnimationFrame = 0;
                }
            }
            else
            {
                _currentAnimationFrame--;
                if (_currentAnimationFrame < 0)
                {
                    _currentAnimationFrame = _totalFramesMovement - 1;
                }
            }

            _spriteRenderer.sprite = data.movementSprites[_currentAnimationFrame];
            _timeAnimation = 0;
        }

        _currentMovementTime += Time.deltaTime;
        // At the end of each walk period the enemy attacks if the player is in range. Otherwise it
        // idles, or, if its idle time is zero, turns and walks again right away.
        if (_currentMovementTime > _movementTime)
        {
            _currentMovementTime = 0;

            //attack if the player is near
            if (!CheckAttack())
            {
                if (_idleTime > 0)
                {
                    EndMovement();
                    InitIdle();
                }
                else //continue walking
                {
                    LookAtPlayer();

                    if (!_hit)
                    {
                        InitMovement();
                    }
                }
            }

        }
    }

    protected virtual void EndMovement()
    {

    }

    /// <summary>
    /// The reset runs only on entering Idle, so calling this repeatedly does not restart the idle
    /// animation or timer.
    /// </summary>
    protected virtual void InitIdle()
    {
        if (_state != EnemyState.Idle)
        {
            _state = EnemyState.Idle;
            _spriteRenderer.sprite = data.idleSprites[0];
            _currentAnimationFrame = 0;
            _timeAnimation = 0;

            _rb.velocity = new Vector2(0, 0);
        }
    }
    /// <summary>
    /// Faces the player every frame, even while idling.
    /// </summary>
    protected virtual void UpdateIdle()
    {

        LookAtPlayer();

        _currentIdleTime += Time.deltaTime;

        _timeAnimation += Time.deltaTime;
        //Init IDLE ANIMATION
        if (_timeAnimation >= _idleFrameTime)
        {
            _currentAnimationFrame++;
            if (_currentAnimationFrame >= _totalFramesIdle)
            {
                _currentAnimationFrame = 0;
            }

            _spriteRenderer.sprite = data.idleSprites[_currentAnimationFrame];
            _timeAnimation = 0;
        }
        //END IDLE ANIMATION

        if (_currentIdleTime >= _idleTime)
        {
            _currentIdleTime = 0;

            //porcentaje de que vaya hacia el player
            float randomDirection = UnityEngine.Random.Range(0f, 1f);
            // goToPlayerPercentaje is a probability from 0 to 1. For example, 0.7 makes about 70%
            // of choices approach the player and the rest walk away.
            _goingToPlayer = (randomDirection < data.goToPlayerPercentaje) ? true : false;

            // While _hit is set, the enemy stays idle until FixedUpdate clears it on landing.
            if (!_hit)
            {
                InitMovement();
            }
        }
    }

    protected virtual void EndIdle()
    {

    }

    private void FixedUpdate()
    {
        if (Singleton<GameManager>.Instance.GetState() != State.Game)
        {
            return;
        }

        if (_pushForce.GetIsPushed())
        {
        }

        //POSICIÓN DE LOS GROUNDED
        _groundedRight = Physics2D.OverlapCircle(transform.position + data.groundCheckRight, data.groundCheckRadius, data.groundedMask);
        _groundedLeft = Physics2D.OverlapCircle(transform.position + data.groundCheckLeft, data.groundCheckRadius, data.groundedMask);

        //POSICIÓN DE LOS SIDECHECKS
        if (_useRight)
        {
            _leftSideCheck = false;
            _rightSideCheck = Physics2D.OverlapCircle(transform.position + data.rightSideCheck, data.groundCheckRadius, data.groundedMask);
        }
        else
        {
            _leftSideCheck = Physics2D.OverlapCircle(transform.position + data.leftSideCheck, data.groundCheckRadius, data.groundedMask);
            _rightSideCheck = false;
        }

        if (_groundedRight || _groundedLeft)
        {

            // Landing runs once, on the first physics step where ground is found while not rising
            // after being airborne. This is how knockback ends: _hit is cleared and the velocity
            // is restored for the current state.
            if (_rb.velocity.y <= 0 && !_isGrounded)
            {
                _isGrounded = true;
                _hit = false;



                if (_state == EnemyState.Idle)
                {
                    _rb.velocity = new Vector2(0, _rb.velocity.y);
                }
                else
                {
                    if (_state == EnemyState.Attack)
                    {
                        // An attacking enemy stays planted after landing.
                        _rb.velocity = new Vector2(0, 0);
                    }
                    else
                    {
                        LookAtPlayer();

                        // This uses the same direction rule as InitMovement. Note that
                        // LookAtPlayer has just run, but the walking direction still follows
                        // _goingToPlayer.
                        if ((_goingToPlayer && _playerTransform.position.x < transform.position.x) ||
                            (!_goingToPlayer && _playerTransform.position.x > transform.position.x))
                        {
                            _rb.velocity = new Vector2(-_movementSpeed, 0);
                        }
                        else
                        {
                            _rb.velocity = new Vector2(_movementSpeed, 0);
                        }
                    }
                }
            }
        }
        else
        {
            _isGrounded = false;
        }
    }

    /// <summary>
    /// Shows a damage number, crit or normal, and applies damage. It sets _hit so state changes
    /// wait for landing. A push is applied only if the enemy is still alive.
    /// </summary>
    public override void ReceiveDamage(int damage, int directionOfPlayer, float multiplicator = 1, bool critical = false)
    {
        if (critical)
        {
            SemiSingleton<PopUpEffectManager>.Instance.PopUpEffect(PopUpEffectManager.CRIT_EFFECT, transform.position, damage);
        }
        else
        {
            SemiSingleton<PopUpEffectManager>.Instance.PopUpEffect(PopUpEffectManager.DAMAGE_EFFECT, transform.position, damage);
        }

        if (_hitController != null)
        {
            _hitController.ActivateHitEffect();
        }

        SubstractLife(damage);
        _hit = true;
        if (_pushForce && actualLife > 0)
        {
            _pushForce.Push(directionOfPlayer, multiplicator);
            // Clearing _isGrounded makes the next ground contact count as a new landing in
            // FixedUpdate.
            _isGrounded = false;
        }
    }

}
