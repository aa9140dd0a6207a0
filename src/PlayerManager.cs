/*
 * Drives the player character: Update turns keyboard and joystick input into flags, and
 * FixedUpdate reads those flags together with the on-screen controls to run, jump, detect landing
 * with two ground probes and drop through pass-through walls. The Stats region keeps gold, life
 * and mana and raises EventManager notifications when they change. A run's stats live in
 * statsTemp, which Start fills either from the saved permanent stats or from fixed tutorial
 * values. Damage flows from ReceiveDamage through SubstractLife to Die, which either revives the
 * player at once by chance or zooms the camera and opens the revive or end-game screen. InitRun,
 * registered with GameManager, reactivates and resets the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : SemiSingleton<PlayerManager>
{
    [Header("Game designer variables")]
    [Tooltip("Altura del salto")]
    public float jumpHeight;

    public bool inmortal;

    [Header("Levitacion tipo 2")]
    public float miniJumpHeight;
    /// <summary>
    /// Upward velocity at or below which a rising player may levitate; see SetLevitation.
    /// </summary>
    public float minVelToLevitate;
    /// <summary>
    /// Set once levitation is used while airborne and cleared by SetLevitation(false) on landing,
    /// so levitation works once per airborne phase.
    /// </summary>
    bool _hasLevitateInThisJump;

    [Header("Double jump")]
    bool _hasDoubleJumpInThisJump;
    public float doubleJumpHeight;
    [Tooltip("Tiempo de invulnerabilidad en despues de revivir"), Range(0.0f, 6.0f)]
    public float timeRespawnGod= 2f;

    public EnumAudios receiveDamageAudio;
    public EnumAudios jumpAudio;
    public EnumAudios groundedAudio;

    [Header("Programer variables")]
    public bool inTutorial;
    public bool inTesting;
    public PlayerStats statsTemp;
    public Sword sword;

    public ParticleSystem ps_hitFloor;
    public ParticleSystem ps_Revive;
    public ParticleSystem ps_jump;
    public GoldEffect goldEffect;

    public LayerMask groundedMask;
    /// <summary>
    /// Offsets from the local position to the centres of the two ground probe circles used in
    /// FixedUpdate.
    /// </summary>
    public Vector3 groundCheckLeft;
    public Vector3 groundCheckRight;
    public float groundCheckRadius;

    public CustomControls customControls;

    protected Rigidbody2D _rb;
    protected PushForce _pushForce;
    protected SpriteRenderer _spriteRender;
    protected BoxCollider2D _collider;
    protected SaveManager _saveManager;
    protected CameraController cameraController;
    protected AudioPoolManager _audioPool;
    protected InvulnerableAnimation _invulnerable;

    /// <summary>
    /// Facing sign: 1 is right and -1 is left, and it is 0 just after ResetVariables; Run
    /// multiplies the speed by it.
    /// </summary>
    protected int _direction;
    protected float _timerDoubleJump;
    protected int _actualLife;
    protected int _actualMana;
    protected int _nGold;
    bool _playPSRevive;

    protected bool _isRunning;
    protected bool _isJumping;
    protected bool _isGrounded;
    protected bool _groundedLeft;
    protected bool _groundedRight;
    protected bool _dead;
    protected bool _keySpace;
    /// <summary>
    /// Must be true for Jump or DoubleJump to fire. Both clear it, and only releasing the jump key
    /// or SetKeySpaceRelease sets it again, so holding the key gives one jump.
    /// </summary>
    protected bool _keySpaceRelease;
    protected bool _keyA;
    protected bool _keyD;
    protected bool _keyS;
    protected bool _onPC;

    public LayerMask maskWithPlayer, maskWithoutPlayer;
    /// <summary>
    /// Pass-through wall colliders whose collision with the player SwipeDown disabled; FixedUpdate
    /// re-enables them and empties the list on landing.
    /// </summary>
    protected List<Collider2D> contacts;
    protected int _layerParedAtravesable;

    // Start is called before the first frame update
    void Start()
    {
        // InitRun is registered here and removed in OnDestroy, so each call of it reactivates and
        // resets this player.
        GameManager.Instance.AddOnGameFunction(InitRun);
        _rb = GetComponent<Rigidbody2D>();
        _pushForce = GetComponent<PushForce>();
        _spriteRender = GetComponent<SpriteRenderer>();
        _invulnerable = GetComponent<InvulnerableAnimation>();
        _collider = GetComponent<BoxCollider2D>();
        _layerParedAtravesable = LayerMask.NameToLayer("ParedAtravesable");
        contacts = new List<Collider2D>();

        _saveManager = SaveManager.Instance;
        cameraController = Camera.main.GetComponent<CameraController>();
        _audioPool = AudioPoolManager.Instance;
        _playPSRevive = false;

        // The tutorial uses fixed stats; otherwise the saved permanent stats are copied in.
        if (inTutorial)
            LoadTutorialStats();
        else
            DropPermanentStatsToTemporary();

        // Runs after the components are fetched because it writes to _rb and flips the sprite.
        ResetVariables();

        // Once the tutorial has been played, the player starts inactive until InitRun switches it
        // on; in testing mode it stays active with gravity off.
        if (_saveManager.saveData.HasPlayTutorial && !inTesting)
            gameObject.SetActive(false);
        else if (inTesting)
            SetGravity(0f);
    }

    public void OnDestroy()
    {
        GameManager.Instance.RemoveOnGameFunction(InitRun);
    }

    private void InitRun()
    {
        // Undoes the deactivation that Start applies when the tutorial has already been played.
        gameObject.SetActive(true);
        ResetVariables();
        sword.CleanHits();
    }

    /// <summary>
    /// Resetea las variables locales al poder comenzar de nuevo una partida
    /// </summary>
    private void ResetVariables()
    {
        // ChangeDirection(1) turns the sprite and sword to face right; _direction is then set to 0
        // so that the next ChangeDirection with either sign is not skipped as a repeat.
        ChangeDirection(1);
        _direction = 0;
        _timerDoubleJump = 0f;
        _isJumping = _isRunning = _dead = false;
        // Starting grounded with the double jump available lets the first jump press act as a
        // ground jump.
        _isGrounded = _groundedLeft = _groundedRight = _hasDoubleJumpInThisJump = true;
        _keySpaceRelease = true;
        // Undoes the freeze applied by EndDieAnimation or LevelBossCompleted.
        _rb.simulated = true;
        _keyA = _keyD = _keyS = _keySpace = false;

        JoystickController.IsJoystickConnected();
    }

    public void ResetLife()
    {
        // Refills life and mana for a revive and clears the jump and push state as if the player
        // had just landed.
        _actualMana = statsTemp.maxMana;
        _actualLife = statsTemp.maxLife;
        EventManager.Instance.OnStatsChanged();
        _isJumping = false;
        _isGrounded = true;
        _timerDoubleJump = 0f;
        _hasDoubleJumpInThisJump = true;

        if (_pushForce.GetIsPushed())
            _pushForce.ReachedGround();

        _dead = false;

        // Grants timeRespawnGod seconds of invulnerability, which ReceiveDamage checks first.
        _invulnerable.MakeInvulnerable(timeRespawnGod);

        // The revive particles are only flagged here. Update plays them on its first frame back in
        // the Game state, because it returns early before then.
        if (ps_Revive)
            _playPSRevive = true;
    }

    /// <summary>
    /// Funcion que mete todas las stats fijas en un struct temporal y las usa para la partida
    /// </summary>
    private void DropPermanentStatsToTemporary()
    {
        // Each field is copied one by one, so changes to statsTemp during a run leave the saved
        // permanent stats untouched.
        statsTemp.level = _saveManager.saveData.statsPermanents.level;
        statsTemp.maxLife = _saveManager.saveData.statsPermanents.maxLife;
        statsTemp.maxMana = _saveManager.saveData.statsPermanents.maxMana;
        statsTemp.movementSpeed = _saveManager.saveData.statsPermanents.movementSpeed;
        statsTemp.movementSpeedFake = _saveManager.saveData.statsPermanents.movementSpeedFake;
        statsTemp.resistance = _saveManager.saveData.statsPermanents.resistance;
        statsTemp.resistanceFake = _saveManager.saveData.statsPermanents.resistanceFake;
        statsTemp.spellPower = _saveManager.saveData.statsPermanents.spellPower;
        statsTemp.spellPowerCost = _saveManager.saveData.statsPermanents.spellPowerCost;
        statsTemp.criticalDamage = _saveManager.saveData.statsPermanents.criticalDamage;
        statsTemp.criticalChance = _saveManager.saveData.statsPermanents.criticalChance;
        statsTemp.attackSpeed = _saveManager.saveData.statsPermanents.attackSpeed;
        statsTemp.attackSpeedFake = _saveManager.saveData.statsPermanents.attackSpeedFake;
        statsTemp.attackDamage = _saveManager.saveData.statsPermanents.attackDamage;
        statsTemp.goldEarnings = _saveManager.saveData.statsPermanents.goldEarnings;
        statsTemp.potionsUpgrade = _saveManager.saveData.statsPermanents.potionsUpgrade;
        statsTemp.invulnerabilityTime = _saveManager.saveData.statsPermanents.invulnerabilityTime;
        statsTemp.spellCost = _saveManager.saveData.statsPermanents.spellCost;
        statsTemp.entryCost = _saveManager.saveData.statsPermanents.entryCost;
        statsTemp.resurrectionChance = _saveManager.saveData.statsPermanents.resurrectionChance;
        statsTemp.dropChance = _saveManager.saveData.statsPermanents.dropChance;

        _actualMana = statsTemp.maxMana;
        _actualLife = statsTemp.maxLife;
    }

    void LoadTutorialStats()
    {
        // A fresh PlayerStats is created; any field not set below keeps whatever a new PlayerStats
        // holds.
        statsTemp = new PlayerStats();
        statsTemp.spellPower = 50f;
        statsTemp.attackSpeed = 0.4f;
        statsTemp.attackDamage = 500;
        statsTemp.movementSpeed = 8f;
        statsTemp.maxLife = 1000;
        statsTemp.maxMana = 600;
        _actualMana = statsTemp.maxMana;
        _actualLife = statsTemp.maxLife;
    }
    /// <summary>
    /// Funcion para el control del personaje
    /// </summary>
    void FixedUpdate()
    {
        // Input and physics are frozen outside the Game state and while the player is dead.
        if (GameManager.Instance.GetState() != State.Game || _dead)
            return;

        // While PushForce knocks the player back, horizontal input is ignored so the push is not
        // overwritten.
        if (!_pushForce.GetIsPushed())
            Movement();

        // The left probe is tested only when the right one finds nothing; either one counts as
        // ground.
        _groundedRight = Physics2D.OverlapCircle(transform.localPosition + groundCheckRight, groundCheckRadius, groundedMask);
        if (!_groundedRight)
            _groundedLeft = Physics2D.OverlapCircle(transform.localPosition + groundCheckLeft, groundCheckRadius, groundedMask);

        if (_groundedRight || _groundedLeft)
        {
            // Landing is handled only on the first step that touches ground while not moving
            // upward, so rising past a platform edge does not count. It resets the jump, double
            // jump and levitation and ends any push.
            if (_rb.velocity.y <= 0 && !_isGrounded)
            {
                _isJumping = false;
                _isGrounded = true;
                _timerDoubleJump = 0f;
                _hasDoubleJumpInThisJump = true;

                SetLevitation(false);

                ps_hitFloor.Emit(10);
                _audioPool.PlayAudio(EnumAudios.A_grounded);

                if (_pushForce.GetIsPushed())
                    _pushForce.ReachedGround();

                if(contacts.Count>0)
                {
                    // Iterating from the end keeps RemoveAt from shifting entries not yet visited;
                    // each restored collider becomes solid again after the drop-through.
                    for(int i = contacts.Count-1;i>=0;i--)
                    {
                        Physics2D.IgnoreCollision(contacts[i], _collider,false);
                        contacts.RemoveAt(i);
                    }
                }
            }
            // While grounded, a downward swipe or the S flag calls SwipeDown on every physics
            // step.
            if(TouchScreen.Instance.IsSwipingDown())
                SwipeDown();
            else if (_keyS)
                SwipeDown();
        }
        else
        {
            // Walking off a ledge leaves _isJumping false, which TryJump and SetLevitation treat
            // as falling.
            _isGrounded = false;
        }

        // Only the joystick path jumps from here; other jumps come through the public TryJump.
        if (JoystickController.Connected && _keySpace)
            TryJump();

    }

    /// <summary>
    /// Funcion para el control por teclado
    /// </summary>
    void Update()
    {
        if (GameManager.Instance.GetState() != State.Game || _dead)
            return;

        if(_playPSRevive)
        {
            ps_Revive.Play();
            _playPSRevive = false;
        }

        // The vertical axis uses a 0.5 threshold for the drop-through combination, and the
        // horizontal axis uses 0.2 as its dead zone.
        Vector2 joy = JoystickController.GetJoystick();

        // Drop-through is S, or button 0 while the vertical axis is above 0.5; releasing either
        // key clears it.
        if(Input.GetKeyDown(KeyCode.S)||(joy.y>0.5f&&Input.GetKeyDown(KeyCode.Joystick1Button0)))
        {
            _keyS = true;
        }
        else if(Input.GetKeyUp(KeyCode.S)||Input.GetKeyUp(KeyCode.Joystick1Button0))
        {
            _keyS = false;
        }

        // A jump press is ignored while _keyS is set, so the same button cannot both drop and
        // jump.
        if (!_keyS && (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Joystick1Button0)))
        {
            _keySpace = true;
            
            // Records whether the press came while no on-screen action was active.
            if(customControls.actualAction == Action.None)
                _onPC = true;
            else
                _onPC = false;
        }
        else if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Joystick1Button0))
        {
            _keySpace = false;
            _onPC = false;
            _keySpaceRelease = true;
        }

        // With a joystick, holding past the dead zone sets the flag every frame, and returning
        // inside the dead zone clears both A and D.
        if (Input.GetKeyDown(KeyCode.A) || (joy.x < -0.2f && JoystickController.Connected))
        {
            _keyA = true;
        }
        else if (Input.GetKeyUp(KeyCode.A) || (JoystickController.Connected && Mathf.Abs(joy.x) < 0.2f))
        {
            _keyA = false;
        }

        if (Input.GetKeyDown(KeyCode.D) || (JoystickController.Connected&&joy.x>0.2f))
        {
            _keyD = true;
        }
        else if (Input.GetKeyUp(KeyCode.D) || (Mathf.Abs(joy.x)<0.2f&&JoystickController.Connected))
        {
            _keyD = false;
        }
    }

    void Movement()
    {
        // Left wins when both directions are active; with neither, horizontal speed is zeroed and
        // vertical speed is kept.
        if(customControls.actualDirection == Direction.Left||_keyA)
        {
            //Izquierda
            ChangeDirection(-1);
            Run();
        }
        else if(customControls.actualDirection == Direction.Right||_keyD)
        {
            //Derecha
            ChangeDirection(1);
            Run();
        }
        else
        {
            _isRunning = false;
            _rb.velocity = new Vector2(0f, _rb.velocity.y);
        }
    }

    public void SetKeySpaceRelease(bool value)
    {
        _keySpaceRelease = value;
    }

    public void SetKeyS(bool value)
    {
        _keyS = value;
    }

    public void TryJump()
    {
        // No jump of either kind while being pushed.
        if (!_pushForce.GetIsPushed())
        {
            // A ground jump needs the player grounded, not already jumping, and the key released
            // since the last jump. Otherwise an airborne player who still has the double jump gets
            // it.
            if (_isGrounded && !_isJumping && _keySpaceRelease)
                Jump();
            else if (!_isGrounded && _hasDoubleJumpInThisJump && _keySpaceRelease)
                DoubleJump();
        }
    }

    public void SwipeDown()
    {
        // Only the first three contacts are read, so only those can be dropped through.
        Collider2D[] c = new Collider2D[3];
        int cont = _collider.GetContacts(c);
        for(int i=0;i<cont;i++)
        {
            if (c[i].gameObject.layer == _layerParedAtravesable)
            {
                contacts.Add(c[i]);
                // Collision is ignored for this pair only until the next landing restores it in
                // FixedUpdate.
                Physics2D.IgnoreCollision(c[i], _collider, true);
            }
        }

        // Setting _keyS also blocks the jump key in Update until S or button 0 is released.
        _keyS = true;
    }

    /// <summary>
    /// Salto del personaje
    /// </summary>
    void Jump()
    {
        if (_isGrounded && _keySpaceRelease)
        {
            _audioPool.PlayAudio(jumpAudio);
            ps_jump.Play();
            _isJumping = true;
            _keySpaceRelease = false;
            // jumpHeight is assigned directly as upward velocity, replacing the body's current
            // vertical speed.
            _rb.velocity = new Vector2(_rb.velocity.x, jumpHeight);
        }
    }

    void DoubleJump()
    {
        if (!_isGrounded && _keySpaceRelease)
        {
            ps_hitFloor.Play();
            _keySpaceRelease = false;
            _audioPool.PlayAudio(jumpAudio);
            _hasDoubleJumpInThisJump = false;
            // Like Jump, this replaces vertical velocity, so a double jump while falling cancels
            // the fall completely.
            _rb.velocity = new Vector2(_rb.velocity.x, doubleJumpHeight);
        }
    }

    /// <summary>
    /// Correr del personaje
    /// </summary>
    void Run()
    {
        _isRunning = true;
        // The speed sign follows _direction; Movement always calls ChangeDirection first, so the 0
        // left by a reset is replaced before this runs.
        _rb.velocity = new Vector2(statsTemp.movementSpeed * _direction, _rb.velocity.y);
    }

    /// <summary>
    /// Cambio de direccion en la que el personaje mira 
    /// </summary>
    /// <param name="newDirection">La nueva direccion que toma</param>
    void ChangeDirection(int newDirection)
    {
        // A repeated direction does nothing. While the sword swings, the visual flip waits for the
        // sword, which receives the new direction.
        if (_direction != newDirection)
        {
            _direction = newDirection;
            //Espada invertida
            if (!sword.GetIsSwinging())
                FlipSprite(_direction);
            else
                sword.SetDirectionWhenEnded(_direction);
        }
    }

    public void FlipSprite(int newDirection)
    {
        // Uses the field _direction rather than the argument: 1 draws unflipped, any other value
        // draws flipped, and the sword is turned to match.
        if (_direction == 1)//derecha
            _spriteRender.flipX = false;
        else//izquierda
            _spriteRender.flipX = true;

        sword.ChangeDirection(_direction);
    }

    #region Stats
    public void AddGold(int add, bool playEffect = true)
    {
        // Zero or negative amounts are ignored, so they raise no event, effect or mission
        // progress.
        if (add > 0)
        {
            //Cuando el player gana oro cambia con la cantidad ganada
            _nGold += add;
            EventManager.Instance.OnGoldChanged();

            // Passing playEffect false lets callers credit gold without the visual effect.
            if (goldEffect && playEffect)
            {
                goldEffect.gameObject.SetActive(true);
                goldEffect.StartEffect(add);
            }
            //En caso de tener misiones de conseguir oro, acualiza
            MissionManager.Instance.AddToMission(MissionType.GetGold, MissionInfo.None, add);
        }
    }
    public void SubstractGold(int subs)
    {
        // Only positive amounts are subtracted and announced.
        if (subs > 0)
        {
            //Cuando gastas oro se actualiza la cantidad con la que al hacer una transaccion se resta la cantidad gastada
            _nGold -= subs;
            EventManager.Instance.OnGoldChanged();
        }
    }
    public void SetGold(int gold)
    {
        // Raises no OnGoldChanged event, so listeners only see this value on the next gold event.
        _nGold = gold;
    }



    public void ReceiveDamage(int damage, int direction)
    {
        // Respawn invulnerability and death both discard the hit before any effect, push or sound.
        if (_invulnerable.GetIsInvulnerable())
            return;

        if (_dead)
            return;

        if (sword.GetIsSwinging())
            sword.CancelSwing();

        // Resistance is a percentage and the reduction is rounded up. For example, 50 damage with
        // resistance 30 loses ceil(15) = 15 and deals 35, and 10 damage with resistance 25 loses
        // ceil(2.5) = 3 and deals 7.
        damage -= Mathf.CeilToInt(damage * (statsTemp.resistance / 100.0f));

        bool dead;
        // With inmortal set, 0 is passed, which SubstractLife ignores entirely, so there is no
        // pop-up or shake.
        if (inmortal)
            dead = SubstractLife(0, true);
        else
            dead = SubstractLife(damage, true);


        // Knockback is applied even on the killing hit.
        _pushForce.Push(direction, 1f);
        if (!dead)
        {
            // Facing is set opposite to the push direction.
            ChangeDirection(-direction);

            if(SemiSingleton<InventoryManager>.Instance.GetSangrealActive())
            {
                Talent_Sangreal sangreal = SemiSingleton<InventoryManager>.Instance.GetSangreal();
                int oro = sangreal.minCoinsToSpawn;
                // Uses the damage after resistance: at or below minDamageToSpawn it drops
                // minCoinsToSpawn, and at or above maxDamageToSpawn it drops maxCoinsToSpawn.
                if(damage<=sangreal.minDamageToSpawn)
                {
                    oro = sangreal.minCoinsToSpawn;
                }
                else if(damage>=sangreal.maxDamageToSpawn)
                {
                    oro = sangreal.maxCoinsToSpawn;
                }
                else
                {
                    // Between the thresholds the coin count scales linearly from min to max.
                    // Example: coins 2..10 over damage 20..100 at damage 60 gives 2 + ceil(40 × 0.1)
                    // = 6.
                    float aux = sangreal.maxCoinsToSpawn - sangreal.minCoinsToSpawn;
                    aux /= sangreal.maxDamageToSpawn - sangreal.minDamageToSpawn;
                    oro = sangreal.minCoinsToSpawn + Mathf.CeilToInt((damage - sangreal.minDamageToSpawn) * aux);
                }

                // The coins spawn heightToSpawn above the player.
                Vector3 posSpawn = new Vector3(transform.position.x, transform.position.y + SemiSingleton<InventoryManager>.Instance.GetSangreal().heightToSpawn, 0f);
                SemiSingleton<DropCollectablesManager>.Instance.DropGold(oro, 0, posSpawn);
            }

            _audioPool.PlayAudio(receiveDamageAudio);
        }
    }

    public bool SubstractLife(int substract, bool shake = true)
    {
        // PushForce god mode and the tutorial both take no life at all, and the method returns
        // false.
        if (!_pushForce.GetIsInGodMode() && !inTutorial)
        {
            // Zero or negative damage, or an already empty life, changes nothing.
            if (substract > 0 && _actualLife > 0)
            {
                bool dead = false;

                SemiSingleton<PopUpEffectManager>.Instance.PopUpEffect(PopUpEffectManager.DAMAGE_EFFECT_PLAYER, transform.position, substract);
                _actualLife -= substract;

                // Life is clamped at 0 and Die runs; the camera shakes only on hits that leave the
                // player alive. Returns true only for the killing hit.
                if (_actualLife <= 0)
                {
                    _actualLife = 0;
                    Die();
                    dead = true;
                }
                else if (shake && cameraController)
                    cameraController.Shake(0.3f, 0.1f);

                EventManager.Instance.OnStatsChanged();

                return dead;
            }
        }
        return false;
    }

    /// <summary>
    /// Funcion que recupera
    /// </summary>
    /// <param name="add">Vida que se recupera al player</param>
    public void AddLife(int add)
    {
        // Capped at maxLife, but the pop-up shows the requested amount: life 90 of 100 healed by
        // 30 ends at 100 and shows 30.
        if (_actualLife + add > statsTemp.maxLife)
        {
            _actualLife = statsTemp.maxLife;
        }
        else
        {
            _actualLife += add;
        }


        SemiSingleton<PopUpEffectManager>.Instance.PopUpEffect(PopUpEffectManager.HEAL_EFFECT, transform.position, add);

        EventManager.Instance.OnStatsChanged();
    }

    public void SetLife(int life)
    {
        // Raises no stats event.
        _actualLife = life;
    }

    void Die()
    {
        // _dead stops Update and FixedUpdate and makes ReceiveDamage ignore hits.
        _dead = true;
        GetComponent<PlayerAnimations>().SetPlayerDead();

        // resurrectionChance is compared with Random.value in [0,1], so it acts as a probability.
        // With 0.25 the player revives when the roll is 0.25 or lower, and with 0 or less it
        // always goes to the revive offer.
        if (statsTemp.resurrectionChance>0)
        {
            float actualResurrectionChance = Random.value;
            if (actualResurrectionChance <= statsTemp.resurrectionChance)
            {
                ReviveAutomatically();
            }
            else
            {
                TryToRevive();
            }
        }
        else
        {
            TryToRevive();
        }
    }
    void ReviveAutomatically()
    {
        GameManager.Instance.SetState(State.EndGame);
        // ResetLife refills life and mana and grants respawn invulnerability before InvokeOnGame;
        // _dead is cleared after that call.
        ResetLife();
        GameManager.Instance.InvokeOnGame();
        _dead = false;
    }

    void TryToRevive()
    {
        // The camera zoom calls EndDieAnimation when it finishes, while the coroutine opens the
        // UI.
        cameraController.GetComponent<CameraZoom>().Zoom(EndDieAnimation);
        StartCoroutine(DelayToDie());
    }
    IEnumerator DelayToDie()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay ends even when time is
        // scaled.
        yield return new WaitForSecondsRealtime(0.3f);
        GameManager.Instance.SetState(State.EndGame);
        // The revive offer appears only if the revive has not been used yet; otherwise the
        // end-game screen opens. Boss levels use the boss UI.
        if (GamePlayManager.Instance.GetHasUsedRevive())
        {
            if (GamePlayManager.Instance.isBoosLvl)
                InGameBossUI.Instance.OpenEndGame();
            else
                InGameUI.Instance.OpenEndGame();
        }
        else
        {
            if (GamePlayManager.Instance.isBoosLvl)
                InGameBossUI.Instance.OpenRevive();
            else
                InGameUI.Instance.OpenRevive();
        }
    }
    void EndDieAnimation()
    {
        // Stops the body and removes it from simulation so the player stays put until
        // ResetVariables re-enables it.
        _rb.velocity = new Vector2(0f, 0f);
        _rb.simulated = false;
        GameManager.Instance.InvokeOnEndGame();
    }

    /// <summary>
    /// Terminar nivel Boss
    /// </summary>
    public void LevelBossCompleted()
    {
        // Freezes the player and hides the sword; ResetVariables re-enables simulation for the
        // next run.
        GetComponent<PlayerAnimations>().SetPlayerToIddle();
        _rb.velocity = new Vector2(0f, 0f);
        _rb.simulated = false;
        sword.CleanHits();
        sword.gameObject.SetActive(false);
    }

    #region Mana
    public void SubstractMana(int substract)
    {
        // Clamped at 0. The pop-up gets the negated cost, so a cost of 20 shows "-20".
        _actualMana -= substract;
        SemiSingleton<PopUpEffectManager>.Instance.PopUpEffect(PopUpEffectManager.MANA_EFFECT, transform.position, -substract);
        if (_actualMana < 0)
            _actualMana = 0;

        EventManager.Instance.OnStatsChanged();
    }

    /// <summary>
    /// Funcion que recupera
    /// </summary>
    /// <param name="add">Mana que se recupera al player</param>
    public void AddMana(int add)
    {
        // Capped like AddLife; the pop-up shows the requested amount, which PopUpEffect prefixes
        // with "+".
        if (_actualMana + add > statsTemp.maxMana)
        {
            _actualMana = statsTemp.maxMana;
        }
        else
        {
            _actualMana += add;
        }

        SemiSingleton<PopUpEffectManager>.Instance.PopUpEffect(PopUpEffectManager.MANA_EFFECT, transform.position, add);
        EventManager.Instance.OnStatsChanged();
    }

    public void SetMana(int mana)
    {
        // Raises no stats event.
        _actualMana = mana;
    }
    #endregion
    #endregion

    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            // Losing focus idles the animation and stops the body so the player does not keep
            // sliding.
            GetComponent<PlayerAnimations>().SetPlayerToIddle();
            _rb.velocity = new Vector2(0f, 0f);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    #region Getters & Setters
    public int GetDirection()
    {
        return _direction;
    }

    public int GetLife()
    {
        return _actualLife;
    }
    public int GetMana()
    {
        return _actualMana;
    }
    public bool GetIsInvulnerable()
    {
        // Reports PushForce god mode, the same check SubstractLife uses; respawn invulnerability
        // is checked separately in ReceiveDamage.
        return _pushForce.GetIsInGodMode();
    }


    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public bool GetIsRunning()
    {
        return _isRunning;
    }

    public int GetNGold()
    {
        return _nGold;
    }

    public bool GetIsJumping()
    {
        return _isJumping;
    }

    public bool GetIsGrounded()
    {
        return _isGrounded;
    }

    public bool GetChecks()
    {
        // True if either ground probe found ground in the last physics step.
        return _groundedLeft || _groundedRight;
    }

    public Rigidbody2D GetRigidBody()
    {
        return _rb;
    }

    public bool GetIsDead()
    {
        return _dead;
    }

    public void StopRunning()
    {
        _rb.velocity = new Vector2(0f, 0f);
        GetComponent<PlayerAnimations>().SetPlayerToIddle();
    }
    #endregion

    public void SetLevitation(bool value)
    {
        if (value)
        {
            // Levitation happens at most once per airborne phase and never on the ground.
            if (!_hasLevitateInThisJump && !_isGrounded)
            {
                if (_isJumping)
                {
                    // During a jump, the mini-jump fires once upward speed drops to
                    // minVelToLevitate or below; without a jump, it fires only while falling.
                    // Either way, vertical velocity is replaced with miniJumpHeight.
                    if (_rb.velocity.y <= minVelToLevitate || _rb.velocity.y < 0)
                    {
                        _hasLevitateInThisJump = true;
                        _rb.velocity = new Vector2(_rb.velocity.x, miniJumpHeight);
                    }
                }
                else
                {
                    if(!_isJumping)
                    {
                        if (_rb.velocity.y < 0)
                        {
                            _hasLevitateInThisJump = true;
                            _rb.velocity = new Vector2(_rb.velocity.x, miniJumpHeight);
                        }
                    }
                }
            }
        }
        else
        {
            // Rearms levitation; FixedUpdate calls this on landing.
            _hasLevitateInThisJump = false;
        }
    }

    public void SetGravity(float value)
    {
        // Start uses 0 in testing mode.
        _rb.gravityScale = value;
    }
}
