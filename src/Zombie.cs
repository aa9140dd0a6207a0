/*
 * A humanoid enemy with its own idle, movement and attack logic. CheckAttack decides whether to
 * charge, from a box around the player and a searching flag, and InitAttack sets a horizontal
 * charge velocity toward the player. If the player leaves the box mid-charge, the zombie keeps
 * charging for searchTime before walking again. The charge reuses the movement sprites. Walls stop
 * both states in idle; a ledge ends a charge in idle but makes a walk re-roll its direction.
 */
using UnityEngine;

public class Zombie : HumanoidEnemy
{
    public float attackSpeed;
    public float attackTime;
    private float _currentAttackTime;

    public float searchTime;
    [SerializeField]
    private bool _searching;
    /// <summary>
    /// Time spent charging since the player left the attack box; UpdateAttack compares it with
    /// searchTime.
    /// </summary>
    private float _currentSearchingTime;

    EnumAudios audioHitZombie = EnumAudios.A_HitZombie;
    EnumAudios audioKillZombie = EnumAudios.A_KillZombie;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        _totalFramesAttack = data.movementSprites.Length;
        // Example: attAnimFirstTime 0.6 over 6 movement sprites gives 0.1 s per charge frame.
        _attackFirstFrameTime = data.attAnimFirstTime / _totalFramesAttack;

        InitIdle();
    }

    protected override void OnDie()
    {
        int puParticleEffect = PopUpEffectManager.PS_PIECES_ZOMBIE1;
        if (data.lvl == 2) puParticleEffect = PopUpEffectManager.PS_PIECES_ZOMBIE2;
        else if (data.lvl == 3) puParticleEffect = PopUpEffectManager.PS_PIECES_ZOMBIE3;
        PopUpEffectManager.Instance.PopUpParticleSystem(puParticleEffect, transform.position, false);
        Singleton<AudioPoolManager>.Instance.PlayAudio(audioKillZombie);
        StatsManager.Instance.AddZombieKilled();
    }

    protected override void OnHit()
    {
        Singleton<AudioPoolManager>.Instance.PlayAudio(audioHitZombie);
    }

    protected override bool CheckAttack()
    {
        Vector3 distance = this.transform.position - _playerTransform.position;
        // With the player within attackHalfWidth horizontally and attackHalfHeight vertically, the
        // zombie charges and ends any search.
        if(Mathf.Abs(distance.x) < data.attackHalfWidth && Mathf.Abs(distance.y) < data.attackHalfHeight)
        {
            _searching = false;
            this.InitAttack();
            return true;
        }
        // During a search, each check re-aims the charge toward the player's current side.
        if(_searching)
        {
            this.InitAttack();
            return true;
        }
        // The player just left the box mid-charge: this starts the search timer and reports true
        // so callers keep the charge.
        if (this._state == EnemyState.Attack)
        {
            if(!_searching)
            {
                this._searching = true;
                this._currentSearchingTime = 0f;
            }
            return true;
        }
        return false;
    }

    public void SetHit(bool value)
    {
        this._hit = value;
    }

    protected override void InitAttack()
    {
        // Blocked by a ledge or wall on the player's side: face the player and go idle instead of
        // charging.
        if (_playerTransform.position.x < transform.position.x)
        {
            if (_groundedLeft == false || _leftSideCheck == true)
            {
                _spriteRenderer.flipX = true;
                InitIdle();
                return;
            }
            _rb.velocity = new Vector2(-attackSpeed, 0);
            _spriteRenderer.flipX = true;
            _useRight = false;
        }
        else
        {
            if (_groundedRight == false || _rightSideCheck == true)
            {
                _spriteRenderer.flipX = false;
                InitIdle();
                return;
            }
            _rb.velocity = new Vector2(attackSpeed, 0);
            _spriteRenderer.flipX = false;
            _useRight = true;
        }

        // The animation and attack timer reset only on entering Attack, so repeated re-aims during
        // a charge don't restart the animation.
        if (this._state != EnemyState.Attack)
        {
            this._state = EnemyState.Attack;
            this._spriteRenderer.sprite = data.movementSprites[0];
            this._currentAttackTime = 0;
            this._currentAnimationFrame = 0;
            this._timeAnimation = 0;
        }
    }

    protected override void UpdateAttack()
    {

        if ((_groundedLeft == false && _rb.velocity.x < 0) || (_groundedRight == false && _rb.velocity.x > 0))
        {
            EndAttack();
            InitIdle();
        }
        else if ((_rb.velocity.x > 0 && _rightSideCheck) || (_rb.velocity.x < 0 && _leftSideCheck))
        {
            EndAttack();
            InitIdle();
        }

        // Searching time if is close enought
        if(this._searching)
        {
            this._currentSearchingTime += Time.deltaTime;
            // When the search ends, the zombie walks again only if the player is still outside the
            // box; otherwise the charge goes on.
            if(this._currentSearchingTime > this.searchTime)
            {
                this._searching = false;
                this._currentSearchingTime = 0f;
                Vector3 distance = this.transform.position - _playerTransform.position;
                if (Mathf.Abs(distance.x) > data.attackHalfWidth || Mathf.Abs(distance.y) > data.attackHalfHeight)
                {
                    InitMovement();
                }

            }
        }

        this._timeAnimation += Time.deltaTime;

        // Movement
        if (_timeAnimation >= _attackFirstFrameTime)
        {

            _currentAnimationFrame++;
            if (_currentAnimationFrame >= _totalFramesAttack) _currentAnimationFrame = 0;
            _spriteRenderer.sprite = data.movementSprites[_currentAnimationFrame];

            this._timeAnimation = 0f;
        }

        // Re-checks every tenth frame, so a search can start or the aim can follow the player
        // mid-charge.
        if (Time.frameCount % 10 == 0) CheckAttack();

        // Attacking time if is close enought
        this._currentAttackTime += Time.deltaTime;
        if(this._currentAttackTime > this.attackTime) {

            this._currentAttackTime = 0f;

            // Check if player is close
            if (!CheckAttack())
            {
                // Player out of reach: idle when _idleTime is positive, otherwise turn to the
                // player and walk again unless being hit.
                if (this._idleTime > 0)
                {
                    EndMovement();
                    this.InitIdle();
                }
                else
                {
                    LookAtPlayer();
                    if (!_hit) InitMovement();
                }
                
            }
            
        }
        

    }

    protected override void EndAttack()
    {

    }

    protected override void InitMovement()
    {
        float aux = Random.Range(0f, 1f);
        // Example: goToPlayerPercentaje 0.7 and a roll of 0.4 head toward the player; a roll of
        // 0.9 heads away.
        this._goingToPlayer = aux < data.goToPlayerPercentaje ? true : false;

        // Moves left when heading toward a player on the left or away from a player on the right;
        // otherwise moves right.
        if ((_goingToPlayer && _playerTransform.position.x < transform.position.x) || (!_goingToPlayer && _playerTransform.position.x > transform.position.x))
        {
            if (_groundedLeft == false || _leftSideCheck == true)
            {
                // Blocked that way: charge if the player is in range, else go idle.
                if (!CheckAttack()) this.InitIdle();
                return;
            }
            _rb.velocity = new Vector2(-_movementSpeed, 0);
            _spriteRenderer.flipX = true;
            _useRight = false;
        }
        else
        {
            if (_groundedRight == false || _rightSideCheck == true)
            {
                if (!CheckAttack()) this.InitIdle();
                return;
            }
            _rb.velocity = new Vector2(_movementSpeed, 0);
            _spriteRenderer.flipX = false;
            _useRight = true;
        }

        // State setup runs only on a change into Move, so re-rolling direction mid-walk keeps the
        // current animation frame and timer.
        if (this._state != EnemyState.Move)
        {
            this._state = EnemyState.Move;
            this._spriteRenderer.sprite = data.movementSprites[0];
            this._currentMovementTime = 0;
            this._currentAnimationFrame = 0;
            this._timeAnimation = 0;
        }
    }

    protected override void UpdateMovement()
    {

        if ((_groundedLeft == false && _rb.velocity.x < 0) || (_groundedRight == false && _rb.velocity.x > 0))
        {
            // A ledge re-rolls the walk, which may turn away from it or fall back to idle; a wall
            // stops the zombie in idle.
            EndMovement();
            InitMovement();
        }
        else if ((_rb.velocity.x > 0 && _rightSideCheck) || (_rb.velocity.x < 0 && _leftSideCheck))
        {
            EndMovement();
            InitIdle();
        }

        this._timeAnimation += Time.deltaTime;

        // Movement
        if (_timeAnimation >= _movementFrameTime)
        {

            _currentAnimationFrame++;
            if (_currentAnimationFrame >= _totalFramesMovement) _currentAnimationFrame = 0;
            _spriteRenderer.sprite = data.movementSprites[_currentAnimationFrame];

            // The range check runs only when the animation advances, once per _movementFrameTime.
            this._timeAnimation = 0f;

            // Check if player is close
            if (CheckAttack()) return;

        }

        // Attacking time if is close enought
        this._currentMovementTime += Time.deltaTime;
        if (this._currentMovementTime > _movementTime)
        {
            this._currentMovementTime = 0f;
            if (!CheckAttack())
            {
                // Walk time is over with no target: even odds of a new walk or idle.
                if (UnityEngine.Random.Range(0f, 1f) < 0.5f) InitMovement();
                else InitIdle();
            }
        }

    }

    protected override void EndMovement()
    {

    }

    protected override void InitIdle()
    {

        // Entering idle stops the body and ends any search; calling it while already idle changes
        // nothing.
        if (this._state != EnemyState.Idle)
        {
            this._searching = false;
            this._state = EnemyState.Idle;
            _spriteRenderer.sprite = data.idleSprites[0];
            _currentAnimationFrame = 0;
            this._timeAnimation = 0;
            _rb.velocity = new Vector2(0, 0);
        }
    }

    protected override void UpdateIdle()
    {

        this._currentIdleTime += Time.deltaTime;
        this._timeAnimation += Time.deltaTime;
        if (_timeAnimation >= _idleFrameTime)
        {

            _currentAnimationFrame++;
            if (this._currentAnimationFrame >= _totalFramesIdle) this._currentAnimationFrame = 0;

            _spriteRenderer.sprite = data.idleSprites[_currentAnimationFrame];

            this._timeAnimation = 0f;

            // Check if player is close
            if (CheckAttack()) return;
        }

        if (this._currentIdleTime >= _idleTime)
        {
            this._currentIdleTime = 0f;
            // Short-circuit: while _hit is set, CheckAttack isn't called and the zombie stays idle
            // for another idle period.
            if (!_hit && !CheckAttack()) this.InitMovement();
        }
    }

    protected override void EndIdle()
    {

    }
}
