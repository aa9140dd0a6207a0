/*
 * Picks and advances the player's sprite each frame from PlayerManager, sword, SpellManager,
 * PushForce and InventoryManager state. Update runs only in the Game state while the player is
 * alive. It first checks the grounded idle case, then walks a priority chain: pushed, preswing,
 * swing, casting, jump, falling, running. All animations share one frame index and one time
 * accumulator, and boolean flags mark which animation is playing, so entering a new one resets
 * both. The sprite set comes from the save data's isSir flag.
 */
using UnityEngine;


/// <summary>
/// Controla las animaciones del personaje
/// </summary>
public class PlayerAnimations : MonoBehaviour
{
    #region InspectorVariables    
    [Header("Game designer variables")]
    public float runAnimationTimeMin = 0.2f;
    public float runAnimationTimeMax = 0.5f;

    public Stat_Special statMovementSpeed;

    public float idleAnimationTime = 1.0f;
    [Header("Programmer variables")]
    public PlayerAnimationsData animationsDataSir;
    public PlayerAnimationsData animationsDataLady;

    /// <summary>
    /// This is the active sprite set; every sprite lookup below goes through it.
    /// </summary>
    private PlayerAnimationsData animationsData;

    #endregion
    #region PrivateVariables
    private SpriteRenderer _spriteRenderer;
    private PlayerManager _player;
    private SpellManager _spellManager;
    private InventoryManager _inventory;


    private float _timeAnimation;
    private int _totalFramesRun;
    private int _totalFramesAttack;
    private int _totalFramesCastFireball;
    private int _totalFramesCastSpells;
    private int _totalFramesIdle;
    private int _totalFramesPreswing;

    /// <summary>
    /// Shared by every animation, so it is reset to 0 whenever another animation takes over.
    /// </summary>
    private int _currentAnimationFrame;


    /// <summary>
    /// Seconds each frame stays on screen, per animation.
    /// </summary>
    private float _oneCicleTimeRun;
    private float _oneCicleTimeAttack;
    private float _oneCicleTimeCast;
    private float _oneCicleTimeIdle;
    private float _oneCicleTimePreswing;

    /// <summary>
    /// A flag being false is what triggers the set-up block on the first update of that animation.
    /// </summary>
    private bool _running;
    private bool _attacking;
    private bool _jumping;
    private bool _casting;
    private bool _idleing;
    private bool _preswing;

    public AudioRandomizer audiorandomizer;

    private float _runAnimationTime;
    #endregion

    #region NormalUnityMethods
    void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _player = SemiSingleton<PlayerManager>.Instance;
        _spellManager = _player.GetComponent<SpellManager>();
        _inventory = SemiSingleton<InventoryManager>.Instance;
        if (Singleton<SaveManager>.Instance.saveData.isSir)
        {
            animationsData = animationsDataSir;
        }
        else
        {
            animationsData = animationsDataLady;
        }

        _spriteRenderer.sprite = animationsData.idleSprites[0];
        _totalFramesRun = animationsData.runSprites.Length;
        _totalFramesAttack = animationsData.attackSprites.Length;
        _totalFramesCastFireball = animationsData.castFireballSprites.Length;
        _totalFramesCastSpells = animationsData.castSpellSprites.Length;
        _totalFramesIdle = animationsData.idleSprites.Length;
        _totalFramesPreswing = animationsData.preswingSprites.Length;
        _timeAnimation = 0;
        _currentAnimationFrame = 0;


        // The stat's realValueMin/Max, the run-time bounds and the current movement speed go to
        // CalculateInverseRealValue. The result is spread over the run frames, so 0.4 s over 8
        // frames is 0.05 s per frame.
        _runAnimationTime = statMovementSpeed.CalculateInverseRealValue(statMovementSpeed.realValueMin, statMovementSpeed.realValueMax, runAnimationTimeMin, runAnimationTimeMax, _player.statsTemp.movementSpeed);
        _oneCicleTimeRun = _runAnimationTime / _totalFramesRun;
        _oneCicleTimeAttack = (_player.sword.GetAttackSpeed() / _totalFramesAttack);
        // Casting spreads twice the equipped spell's timeToCast over the fireball frames; a 0.3 s
        // cast with 6 frames gives 0.1 s per frame.
        _oneCicleTimeCast = (_inventory.equippedSpell.timeToCast * 2) / _totalFramesCastFireball;
        _oneCicleTimeIdle = idleAnimationTime / _totalFramesIdle;
        // This holds the whole preswing time; it is replaced by a per-frame value when a preswing
        // starts.
        _oneCicleTimePreswing = _player.sword.GetTiempoPreswing();


    }

    /// <summary>
    /// The sprite set is reselected on every enable, but the frame counts were taken only in Start.
    /// </summary>
    private void OnEnable()
    {
        if (Singleton<SaveManager>.Instance.saveData.isSir)
        {
            animationsData = animationsDataSir;
        }
        else
        {
            animationsData = animationsDataLady;
        }
    }

    void Update()
    {
        if (Singleton<GameManager>.Instance.GetState() != State.Game)
        {
            return;
        }

        if (_player.GetIsDead())
        {
            return;
        }

        // Idle applies only when no action is in progress, including a cast kept alive by
        // _casting.
        if (!_player.GetIsRunning() && !_player.sword.GetIsSwinging() && !_player.sword.GetIsPreswinging() && !_player.GetIsJumping() && ! _spellManager.GetIsCasting() && !_casting)
        {
            // The player must also not be falling, GetChecks must be true and the player not
            // pushed. Otherwise control falls through to the chain below, for example to the
            // falling sprite.
            if(_player.GetRigidBody().velocity.y >= 0 && _player.GetChecks() && !_player.GetComponent<PushForce>().GetIsPushed())
            {
                // Leaving any other animation restarts idle from frame 0.
                if (_running)
                {
                    _running = false;
                    _currentAnimationFrame = 0;
                    _spriteRenderer.sprite = animationsData.idleSprites[_currentAnimationFrame];
                }

                if (_attacking)
                {
                    _attacking = false;
                    _currentAnimationFrame = 0;
                    _spriteRenderer.sprite = animationsData.idleSprites[_currentAnimationFrame];
                }

                if (_preswing)
                {
                    _preswing = false;
                    _currentAnimationFrame = 0;
                    _spriteRenderer.sprite = animationsData.idleSprites[_currentAnimationFrame];
                }

                if (_jumping)
                {
                    _jumping = false;
                    _currentAnimationFrame = 0;
                    _spriteRenderer.sprite = animationsData.idleSprites[_currentAnimationFrame];
                }



                // Idle loops. Frames 0 to total-2 each wait _oneCicleTimeIdle, and once the last
                // index is reached the next update wraps to 0. With 4 frames and idleAnimationTime
                // 1.0, frames 0-2 show 0.25 s each and frame 3 shows for a single update.
                if (_currentAnimationFrame < _totalFramesIdle - 1)
                {
                    _timeAnimation += Time.deltaTime;
                    if (_timeAnimation >= _oneCicleTimeIdle)
                    {
                        _currentAnimationFrame++;
                        _spriteRenderer.sprite = animationsData.idleSprites[_currentAnimationFrame];
                        _timeAnimation = 0;
                    }
                }
                else
                {
                    _currentAnimationFrame = 0;
                    _spriteRenderer.sprite = animationsData.idleSprites[_currentAnimationFrame];
                }
                return;
            }

            
            
            
        }
        // Being pushed outranks every other animation and shows one fixed sprite.
        if (_player.GetComponent<PushForce>().GetIsPushed())
        {
            _spriteRenderer.sprite = animationsData.pushedSprite;            
        }
        else if (_player.sword.GetIsPreswinging())
        {
            if (!_preswing)
            {
                _running = false;
                _attacking = false;
                _jumping = false;
                _casting = false;
                _preswing = true;
                _timeAnimation = 0;
                // Frame count and per-frame time are recomputed at each preswing start, so sword
                // timing applies from the next preswing.
                _totalFramesPreswing = animationsData.preswingSprites.Length;
                _currentAnimationFrame = 0;
                _oneCicleTimePreswing = _player.sword.GetTiempoPreswing() / _totalFramesPreswing;
                _spriteRenderer.sprite = animationsData.preswingSprites[_currentAnimationFrame];
            }
            if (_currentAnimationFrame < _totalFramesPreswing - 1)
            {
                _timeAnimation += Time.deltaTime;
                if (_timeAnimation >= _oneCicleTimePreswing)
                {
                    // The loop catches up when one update spans several frames and keeps the
                    // remainder. With 0.05 s per frame and 0.12 s accumulated, it advances two
                    // frames and carries 0.02 s. The clamp then holds the last frame instead of
                    // looping.
                    while (_timeAnimation >= _oneCicleTimePreswing)
                    {
                        _currentAnimationFrame++;
                        _timeAnimation -= _oneCicleTimePreswing;
                    }
                    if (_currentAnimationFrame > _totalFramesPreswing - 1)
                    {
                        _currentAnimationFrame = _totalFramesPreswing - 1;
                    }

                    _spriteRenderer.sprite = animationsData.preswingSprites[_currentAnimationFrame];                    
                }

            }
        }
        else if (_player.sword.GetIsSwinging())
        {
            if (!_attacking)
            {
                _running = false;
                _attacking = true;
                _jumping = false;
                _casting = false;
                // Clearing _preswing here lets the !_preswing check below pass once the swing is
                // set up.
                _preswing = false;
                _timeAnimation = 0;
                _totalFramesAttack = animationsData.attackSprites.Length;
                _currentAnimationFrame = 0;
                // Per-frame attack time is the sword's attack speed split over the attack frames,
                // recomputed at each swing start.
                _oneCicleTimeAttack = (_player.sword.GetAttackSpeed() / _totalFramesAttack);
                _spriteRenderer.sprite = animationsData.attackSprites[_currentAnimationFrame];
            }
            if(!_preswing && _currentAnimationFrame < _totalFramesAttack - 1)
            {
                _timeAnimation += Time.deltaTime;
                if (_timeAnimation >= _oneCicleTimeAttack)
                {
                    while (_timeAnimation >= _oneCicleTimeAttack)
                    {
                        _currentAnimationFrame++;
                        _timeAnimation -= _oneCicleTimeAttack;
                    }
                    if(_currentAnimationFrame > _totalFramesAttack - 1)
                    {
                        _currentAnimationFrame = _totalFramesAttack - 1;
                    }

                    _spriteRenderer.sprite = animationsData.attackSprites[_currentAnimationFrame];
                }
            }
        }
        else if(_spellManager.GetIsCasting() || _casting)
        {
            // Fireball and FireballArc use the fireball cast frames; any other spell type uses the
            // generic cast frames with its own per-frame time.
            if(_inventory.equippedSpell.type == PowerType.Fireball || _inventory.equippedSpell.type.Equals(PowerType.FireballArc))
            {
                if (!_casting)
                {
                    _attacking = false;
                    _running = false;
                    _jumping = false;
                    _casting = true;
                    _timeAnimation = 0;
                    _currentAnimationFrame = 0;
                    _oneCicleTimeCast = (_inventory.equippedSpell.timeToCast * 2) / _totalFramesCastFireball;
                    _spriteRenderer.sprite = animationsData.castFireballSprites[_currentAnimationFrame];
                }
                // The cast plays once: on its last frame _casting clears. If the spell manager
                // still reports casting, the next update restarts it from frame 0.
                if (_currentAnimationFrame < _totalFramesCastFireball - 1)
                {
                    _timeAnimation += Time.deltaTime;
                    if (_timeAnimation >= _oneCicleTimeCast)
                    {
                        _currentAnimationFrame++;
                        _spriteRenderer.sprite = animationsData.castFireballSprites[_currentAnimationFrame];
                        _timeAnimation = 0;
                    }
                }
                else
                {
                    _casting = false;
                }
            }
            else
            {
                if (!_casting)
                {
                    _attacking = false;
                    _running = false;
                    _jumping = false;
                    _casting = true;
                    _timeAnimation = 0;
                    _currentAnimationFrame = 0;
                    _oneCicleTimeCast = (_inventory.equippedSpell.timeToCast * 2) / _totalFramesCastSpells;
                    _spriteRenderer.sprite = animationsData.castSpellSprites[_currentAnimationFrame];
                }
                if (_currentAnimationFrame < _totalFramesCastSpells - 1)
                {
                    _timeAnimation += Time.deltaTime;
                    if (_timeAnimation >= _oneCicleTimeCast)
                    {
                        _currentAnimationFrame++;
                        _spriteRenderer.sprite = animationsData.castSpellSprites[_currentAnimationFrame];
                        _timeAnimation = 0;
                    }
                }
                else
                {
                    _casting = false;
                }
            }
        }
        else if (_player.GetIsJumping())
        {
            if (!_jumping)
            {
                _attacking = false;
                _casting = false;
                _running = false;
                _jumping = true;
                _timeAnimation = 0;
                _currentAnimationFrame = 0;
                _spriteRenderer.sprite = animationsData.jumpSprites[0];
            }

            // The jump sprite follows vertical velocity: index 0 while rising, 1 for (-1, 0], 2
            // below -1. For example, -0.5 shows index 1, so jumpSprites needs at least three
            // entries.
            if(_player.GetRigidBody().velocity.y > 0)
            {
                _spriteRenderer.sprite = animationsData.jumpSprites[0];
            }
            else if(_player.GetRigidBody().velocity.y <= 0 && _player.GetRigidBody().velocity.y > -1f)
            {
                _spriteRenderer.sprite = animationsData.jumpSprites[1];
            }
            else
            {
                _spriteRenderer.sprite = animationsData.jumpSprites[2];
            }
        }
        else if (_player.GetRigidBody().velocity.y < 0 && !_player.GetChecks())
        {
            // Falling without a jump reuses the last jump sprite.
            _spriteRenderer.sprite = animationsData.jumpSprites[2];
        }
        else if (_player.GetIsRunning())
        {
            if (!_running)
            {
                _attacking = false;
                _jumping = false;
                _casting = false;
                _running = true;
                _timeAnimation = 0;
                _currentAnimationFrame = 0;
                // Run timing is recomputed each time running starts, so a movement speed change
                // applies from the next run.
                _runAnimationTime = statMovementSpeed.CalculateInverseRealValue(statMovementSpeed.realValueMin, statMovementSpeed.realValueMax, runAnimationTimeMin, runAnimationTimeMax, _player.statsTemp.movementSpeed);
                _oneCicleTimeRun = _runAnimationTime / _totalFramesRun;
                _spriteRenderer.sprite = animationsData.runSprites[_currentAnimationFrame];
            }
            if (_currentAnimationFrame < _totalFramesRun - 1)
            {
                _timeAnimation += Time.deltaTime;
                if (_timeAnimation >= _oneCicleTimeRun)
                {
                    _currentAnimationFrame++;
                    _spriteRenderer.sprite = animationsData.runSprites[_currentAnimationFrame];


                    // Footsteps play on frames 1 and 5 only; with fewer than 6 run frames, only
                    // frame 1 triggers them.
                    if (_currentAnimationFrame == 1 || _currentAnimationFrame == 5)
                    {
                        audiorandomizer.PlayRandomSound(0);
                        audiorandomizer.PlayRandomSound(1);
                    }

                    _timeAnimation = 0;
                }
            }
            else
            {
                // Same wrap as idle: the last run frame is replaced by frame 0 on the next update.
                _currentAnimationFrame = 0;
                _spriteRenderer.sprite = animationsData.runSprites[_currentAnimationFrame];
            }
        }
    }
    #endregion

    #region PublicMethods
    /// <summary>
    /// Pone el primer sprite de reposo
    /// </summary>
    public void SetPlayerToIddle()
    {
        // Only the sprite changes; the flags and the frame index keep their values.
        _spriteRenderer.sprite = animationsData.idleSprites[0];
    }

    /// <summary>
    /// Update returns early while GetIsDead is true, so this sprite stays until the player is no
    /// longer dead.
    /// </summary>
    public void SetPlayerDead()
    {
        _spriteRenderer.sprite = animationsData.deadSprite;
    }
    #endregion



}
