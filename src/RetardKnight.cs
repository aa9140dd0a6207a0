/*
 * A humanoid enemy that hits with a sword trigger and overrides the idle and movement updates.
 * While idle it faces the player every frame, and after the idle time it re-rolls whether the next
 * move heads toward the player. Movement stops at ledges and walls, and the walk animation plays
 * backwards when moving away from the player.
 */
using UnityEngine;

public class RetardKnight : HumanoidEnemy
{
    protected override void OnDie()
    {
        // Level 1, and any level other than 2 or 3, uses the first piece effect.
        int puParticleEffect = PopUpEffectManager.PS_PIECES_KNIGHTRETARD1;
        if (data.lvl == 2) puParticleEffect = PopUpEffectManager.PS_PIECES_KNIGHTRETARD2;
        else if (data.lvl == 3) puParticleEffect = PopUpEffectManager.PS_PIECES_KNIGHTRETARD3;
        PopUpEffectManager.Instance.PopUpParticleSystem(puParticleEffect, transform.position, false);
        StatsManager.Instance.AddRetardKnightKilled();
    }


    protected override void Attack()
    {
        // Damage lands only if the player is inside the sword trigger at this moment and not
        // invulnerable.
        swordTrigger.Hit();
    }

    protected override void LookAtPlayer()
    {
        base.LookAtPlayer();
        // Moves the sword after the facing changes so its offset matches the new flipX.
        swordTrigger.FlipSword();
    }

    protected override void UpdateIdle()
    {
        LookAtPlayer();

        this._currentIdleTime += Time.deltaTime;
        this._timeAnimation += Time.deltaTime;
        if (_timeAnimation >= _idleFrameTime)
        {
            this._currentAnimationFrame++;
            if (this._currentAnimationFrame >= _totalFramesIdle)
            {
                this._currentAnimationFrame = 0;
            }
            _spriteRenderer.sprite = data.idleSprites[_currentAnimationFrame];
            this._timeAnimation = 0f;
        }

        if (this._currentIdleTime >= _idleTime)
        {
            this._currentIdleTime = 0f;
            float aux = Random.Range(0f, 1f);
            // Example: with goToPlayerPercentaje 0.3, a roll of 0.25 sets true and a roll of 0.8
            // sets false.
            this._goingToPlayer = aux < data.goToPlayerPercentaje ? true : false;
            if(!_hit) this.InitMovement();
        }

        this.CheckAttack();
    }

    protected override void UpdateMovement()
    {
        if ((_groundedLeft == false && _rb.velocity.x < 0) || (_groundedRight == false && _rb.velocity.x > 0))
        {
            EndMovement();
            InitIdle();
        }
        else if ((_rb.velocity.x > 0 && _rightSideCheck) || (_rb.velocity.x < 0 && _leftSideCheck))
        {
            EndMovement();
            InitIdle();
        }

        this._timeAnimation += Time.deltaTime;
        if (_timeAnimation >= _movementFrameTime)
        {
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
                // Stepping frames in reverse plays the walk backwards while retreating; with 4
                // frames the sequence runs 0, 3, 2, 1, 0.
                _currentAnimationFrame--;
                if (_currentAnimationFrame < 0)
                {
                    _currentAnimationFrame = _totalFramesMovement - 1;
                }
            }
            _spriteRenderer.sprite = data.movementSprites[_currentAnimationFrame];
            this._timeAnimation = 0f;
            if (CheckAttack()) return;
        }

        // Attacking time if is close enought
        this._currentMovementTime += Time.deltaTime;
        if (this._currentMovementTime > _movementTime)
        {
            this._currentMovementTime = 0f;
            if (!CheckAttack())
            {
                // A zero idle time skips the idle state: the knight turns to the player and starts
                // a new move straight away, unless it is being hit.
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
}
