/*
 * Specializes the humanoid enemy for sword users, both spearmen and knights. Melee attacks fire
 * the sword trigger, and the sword flips along with the body. Death and hit feedback are chosen by
 * matching substrings of itemData.objID and by data.lvl. Idle and walk are overridden so the enemy
 * checks attack range on every idle frame and on each walk-animation step, which lets it strike
 * without waiting for a state period to end.
 */
using UnityEngine;

public class Knight : HumanoidEnemy
{
    EnumAudios audioHitLancer = EnumAudios.A_HitLancer;
    EnumAudios audioHitKnight = EnumAudios.A_HitKnight;
    EnumAudios audioHitBerserker = EnumAudios.A_HitBerserker;

    EnumAudios audioKillLancer = EnumAudios.A_KillLancer;
    EnumAudios audioKillKnight = EnumAudios.A_KillKnight;
    EnumAudios audioKillBerserker = EnumAudios.A_KillBerserker;

    /// <summary>
    /// Runs on the attack frame chosen by the shared attack timing.
    /// </summary>
    protected override void Attack()
    {
        swordTrigger.Hit();
    }

    /// <summary>
    /// Spearman IDs are matched before knight IDs. Any lvl other than 2 or 3 uses the level-1
    /// pieces. An ID that contains neither substring spawns no effect, plays no sound and records
    /// no kill.
    /// </summary>
    protected override void OnDie()
    {
        int ps = 1;
        if (itemData.objID.Contains("SPEARMAN")){
            ps = PopUpEffectManager.PS_PIECES_SPEARMAN1;
            if (data.lvl == 2){
                ps = PopUpEffectManager.PS_PIECES_SPEARMAN2;
            } else if(data.lvl == 3){
                ps = PopUpEffectManager.PS_PIECES_SPEARMAN3;
            }
            SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(ps, transform.position);
            Singleton<AudioPoolManager>.Instance.PlayAudio(audioKillLancer);
            SemiSingleton<StatsManager>.Instance.AddSpearmanKilled();
        } else if (itemData.objID.Contains("KNIGHT")){
            // Knight IDs that also contain "RETARD" get their own pieces, use the berserker kill
            // sound and have their own stats counter.
            if (itemData.objID.Contains("RETARD")){
                ps = PopUpEffectManager.PS_PIECES_KNIGHTRETARD1;
                if (data.lvl == 2){
                    ps = PopUpEffectManager.PS_PIECES_KNIGHTRETARD2;
                } else if(data.lvl == 3){
                    ps = PopUpEffectManager.PS_PIECES_KNIGHTRETARD3;
                }
                SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(ps, transform.position);
                Singleton<AudioPoolManager>.Instance.PlayAudio(audioKillBerserker);
                SemiSingleton<StatsManager>.Instance.AddRetardKnightKilled();
            } else {
                ps = PopUpEffectManager.PS_PIECES_KNIGHT1;
                if (data.lvl == 2){
                    ps = PopUpEffectManager.PS_PIECES_KNIGHT2;
                } else if(data.lvl == 3){
                    ps = PopUpEffectManager.PS_PIECES_KNIGHT3;
                }
                SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(ps, transform.position);
                Singleton<AudioPoolManager>.Instance.PlayAudio(audioKillKnight);
                SemiSingleton<StatsManager>.Instance.AddKnightKilled();
            }
        }
    }

    /// <summary>
    /// The sound is picked by the same ID matching as OnDie. Unmatched IDs stay silent.
    /// </summary>
    protected override void OnHit()
    {
        if (itemData.objID.Contains("SPEARMAN")){
            Singleton<AudioPoolManager>.Instance.PlayAudio(audioHitLancer);
        } else if (itemData.objID.Contains("KNIGHT")){
            if (itemData.objID.Contains("RETARD")){
                Singleton<AudioPoolManager>.Instance.PlayAudio(audioHitBerserker);
            } else {
                Singleton<AudioPoolManager>.Instance.PlayAudio(audioHitKnight);
            }
        }
    }

    //attack
    protected override void InitAttack()
    {
        //starts with the prepare attack
        if (_state != EnemyState.Attack)
        {
            LookAtPlayer();
            _state = EnemyState.Attack;
            _attackPhase = AttackPhase.Prepare;

            _rb.velocity = new Vector2(0, 0);

            _spriteRenderer.sprite = data.attackSprites[0];
            _currentAnimationFrame = 0;
            _timeAnimation = 0;
        }
    }
    //end attack

    protected override void LookAtPlayer()
    {
        base.LookAtPlayer();
        swordTrigger.FlipSword();
    }


    //idle
    protected override void UpdateIdle()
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
            float randomDirection = Random.Range(0f, 1f);
            _goingToPlayer = (randomDirection < data.goToPlayerPercentaje) ? true : false;

            if (!_hit)
            {
                InitMovement();
            }
        }

        // The range check runs every idle frame, after any move choice, so a player in range turns
        // even a fresh move into an attack.
        CheckAttack();

    }

    /// <summary>
    /// Same as the base walk logic, except that each animation step also checks attack range.
    /// </summary>
    protected override void UpdateMovement()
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

            //si pillo al player exit
            if (CheckAttack())
            {
                return;
            }
        }

        _currentMovementTime += Time.deltaTime;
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

}
