/*
 * A stationary shooter that fires pooled projectiles, one volley per reload or in bursts,
 * optionally fanned with extra shots above and below the main line. OnEnable rebuilds per-spawn
 * state from the stage's damage data and level scaling. Update counts down an optional initial
 * wait, then cycles between ready, attacking (playing the shot animation and spawning the volley
 * on shootFrame) and waiting out reloadTime. SetInfoVector and GetInfoVector pack per-placement
 * timings into a Vector3, with (-1, -1, -1) meaning prefab defaults.
 */
using UnityEngine;

public class StaticEnemy : EnemyManager
{
    /// <summary>
    /// Both are overwritten from damageData for the current stage each time the object is enabled.
    /// </summary>
    [HideInInspector] public int shootDamage = 10;
    [HideInInspector] public int touchDamage = 5;

    [Header("Main Properties")]
    public bool usePrefabDefaultValues = true;
    public float speed = 3f;
    public Collider2D touchTrigger;
    public EnemyDamageData damageData;
    
    public bool followPlayer;
    [Range(0f, 360f)] public float initAngle;
    public float initWaitingTime;
    /// <summary>
    /// False while the initial wait in currentTime is still counting down; Update does nothing else
    /// until it becomes true.
    /// </summary>
    private bool _waited;
    public float reloadTime;
    /// <summary>
    /// Shared timer: it counts down the initial wait, then counts up toward reloadTime in every
    /// later branch of Update and is reset to 0 when it passes it.
    /// </summary>
    float currentTime;
    /// <summary>
    /// Zero or less means always fire; otherwise it is compared with the length of direction, which
    /// is the vector to the player only while followPlayer refreshes it.
    /// </summary>
    public float activationDistance;
    /// <summary>
    /// True after a volley or burst has started; cleared once currentTime next passes reloadTime.
    /// </summary>
    bool waiting;

    [Header("Burst")]
    public bool useBurst;
    public int burstLenght = 3; 

    /// <summary>
    /// While true, Update fires one shot each time currentTimeBurst passes timeBetweenBurstShoots,
    /// until currentBurstCount reaches 0.
    /// </summary>
    bool shootingBurst;
    int currentBurstCount;

    public float timeBetweenBurstShoots = 0.3f;
    float currentTimeBurst; 

    [Header("Multiple Shoot")]
    public bool useMultiShoot;
    public int multiShootsTop = 1;
    public int multiShootsBottom = 1;
    public float angleShoots = 30f;

    Vector3 direction = new Vector3(0, 1, 0);
    Transform objective;
    /// <summary>
    /// Frame counter for the follow-player refresh; it only advances on frames that get past the
    /// initial wait.
    /// </summary>
    int cont;
    float angle;
    LayerMask playerMask;

    [Header("Shoot Type")]
    public ShootType shootType;
    EnumAudios audioHitStaticEnemies = EnumAudios.A_HitCanyon;
    EnumAudios audioKillStaticEnemies = EnumAudios.A_KillCanyon;
    public EnumAudios projectileAudio;

    //ANIMATION
    [Header("Animation")]
    bool _attacking = false;
    bool _attackDone = false;
    public Sprite[] animationSprites;
    int numFrames;
    public float animationDuration;
    float frameDuration;
    public int shootFrame;
    float currentAttackTime;
    int currentFrame;
    public float projectileInitDistance;
    public bool rotableBullets;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        objective = PlayerManager.Instance.transform;
        // Example: an object rotated 90 degrees about Z turns the up vector into (-1, 0, 0).
        direction = transform.rotation * direction;

        numFrames = animationSprites.Length;
        // Example: 0.5 s over 5 sprites gives 0.1 s per frame.
        frameDuration = animationDuration / numFrames;

        playerMask = LayerMask.NameToLayer("Player");
        if(initWaitingTime == 0)
        {
            _waited = true;
        }
        else
        {
            this.currentTime = this.initWaitingTime;
        }
    }

    //CHANGE SCENE OR NEW ENEMY
    private void OnEnable()
    {
        // OnEnable runs before Start on the first activation, so the player transform is fetched
        // here if Start hasn't set it yet.
        if (objective == null)
        {
            objective = PlayerManager.Instance.transform;
        }

        int stage = GamePlayManager.Instance.GetStage();
        touchDamage = damageData.GetTouchDamage(stage);
        shootDamage = damageData.GetShootDamage(stage);

        // Life for this stage, scaled by the enemy level values; actualLife is refilled to it
        // below.
        maxLife = levelValues.CalculateLife(damageData.GetLifeDamage(stage));

        currentFrame = 0;

        currentTime = 0f;
        currentTimeBurst = 0f;
        currentAttackTime = 0f;

        currentBurstCount = 0;
        if(_spriteRenderer != null)
        _spriteRenderer.sprite = animationSprites[0];

        if(_hitController != null)
            _hitController.ResetToNormal();
        actualLife = maxLife;
        isDeath = false;
        _attacking = false;
        _attackDone = false;

        // LifeBars in canvas
        UpdateLifeSlider();

        if (touchTrigger != null)
        {
            touchTrigger.enabled = true;
            // Pushes the stage touch damage into the contact trigger so contact hits use the same
            // stage value.
            touchTrigger.GetComponent<EnemyTouchTrigger>().touchDamage = this.touchDamage;
        }
        
        // Re-arms the initial wait on every enable, so each spawn waits again before its first
        // shot.
        if(initWaitingTime == 0)
        {
            _waited = true;
        }
        else
        {
            _waited = false;
            this.currentTime = this.initWaitingTime;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Check if stop game
        if (Singleton<GameManager>.Instance.GetState() != State.Game) return;
        if (lookAtPlayer) LookAtPlayer();

        if (followPlayer)
        {
            // The aim is refreshed every fifth counted frame. Vector3.Angle is unsigned (0 to
            // 180), so the sign comes from the player's side: a player directly to the right gives
            // 90, and the -90 Z rotation turns up into right.
            if (cont % 5 == 0)
            {
                direction = objective.position - transform.position;
                angle = Vector3.Angle(new Vector3(0, 1, 0), direction);
                if(objective.position.x > transform.position.x)
                {
                    transform.rotation = Quaternion.Euler(0f, 0f, -angle);
                }
                else
                {
                    transform.rotation = Quaternion.Euler(0f, 0f, angle);
                }
            }
        }

        if(!this._waited)
        {
            this.currentTime -= Time.deltaTime;
            if(this.currentTime <= 0f)
            {
                this.currentTime = 0f;
                this._waited = true;
            }
            return;
        }

        if(_attacking)
        {
            // The reload timer keeps running during the animation, so reloadTime is measured from
            // its last reset, not from the end of the shot.
            this.currentTime += Time.deltaTime;

            if(this.currentTime > this.reloadTime)
            {
                this.currentTime = 0f;
                this.currentAttackTime = 0f;
            }

            // Shoot animation projectile
            if(!_attackDone && currentFrame == shootFrame)
            {
                // Fires once when the animation reaches shootFrame; with shootFrame 0 the volley
                // leaves on the first attacking frame.
                _attackDone = true;
                SpawnFireProjectile();
            }

            this.currentAttackTime += Time.deltaTime;
            if(currentAttackTime > frameDuration)
            {
                this.currentAttackTime = 0f;
                this.currentFrame++;
                // After the last sprite the animation wraps to frame 0 and the attack ends,
                // leaving frame 0 on screen.
                if(currentFrame >= numFrames)
                {
                    this.currentFrame = 0;
                    this._attacking = false;
                }
                this._spriteRenderer.sprite = animationSprites[currentFrame];
            }
        }
        else if(!waiting)
        {
            this.currentTime += Time.deltaTime;

            if(this.currentTime > this.reloadTime)
            {
                this.currentTime = 0f;
            }

            if(!useBurst)
            {
                

                // Single mode: starting the attack also sets waiting, so the next shot needs the
                // reload timer to pass reloadTime.
                if (activationDistance <= 0 || activationDistance > direction.magnitude)
                {
                    this._attackDone = false;
                    _attacking = true;
                    waiting = true;
                }
                
            }
            else
            {

            
                if (activationDistance <= 0 || activationDistance > direction.magnitude)
                {
                    // Init burst shoots
                    if (!shootingBurst)
                    {
                        shootingBurst = true;
                        // Setting currentTimeBurst to the full gap makes the first shot fire in
                        // this same frame's check below.
                        currentBurstCount = burstLenght;
                        currentTimeBurst = timeBetweenBurstShoots;
                    }
                }

                if (shootingBurst)
                {
                    currentTimeBurst += Time.deltaTime;

                    // Each shot sets _attacking, so the burst timer pauses while that shot's
                    // animation plays, and shots are spaced by the animation plus
                    // timeBetweenBurstShoots. Example: with burstLenght 3 the count goes 3, 2, 1,
                    // 0, and on the third shot's frame the burst ends and waiting starts.
                    if (currentTimeBurst > timeBetweenBurstShoots)
                    {
                        currentTimeBurst = 0f;
                        currentBurstCount--;
                        this._attackDone = false;
                        _attacking = true;
                    }

                    // End burst process
                    if (currentBurstCount <= 0)
                    {
                        waiting = true;
                        shootingBurst = false;
                    }
                }
            }
        }
        else
        {
            this.currentTime += Time.deltaTime;

            if(this.currentTime > this.reloadTime)
            {
                this.currentTime = 0f;
                waiting = false;
            }
        }
        
        cont++;
    }

    void SpawnFireProjectile()
    {
        // Multi-shot adds the fanned shots; the centre shot from SingleShoot is fired as well.
        if (useMultiShoot) MultiShoot();
        SingleShoot();
    }

    void SingleShoot()
    {
        GameObject projectile = null;
        Quaternion newRot = Quaternion.identity;
        // The overload below always replaces newRot and may reset direction, so the spawn offset
        // and velocity use the updated aim.
        newRot = LookAtPlayer(newRot);
        if (!rotableBullets) newRot = Quaternion.identity;

        if (shootType == ShootType.Canon)
        {
            // Spawned projectileInitDistance along the aim: for example, 0.5 with aim (1, 0, 0)
            // spawns half a unit to the right.
            projectile = ObjectPoolManager.Instance.ActivateCanonShot(transform.position + projectileInitDistance * direction.normalized, newRot);
        }
        else
        {
            projectile = ObjectPoolManager.Instance.ActivateGhostCanonShot(transform.position + projectileInitDistance * direction.normalized, newRot);
        }

        projectile.GetComponent<FireProjectile>().Init(direction.normalized, speed, levelValues.CalculateDamage(shootDamage), transform.position + projectileInitDistance * direction.normalized);
        Singleton<AudioPoolManager>.Instance.PlayAudio(projectileAudio);

    }
    void MultiShoot()
    {
        GameObject projectile = null;
        float newAngle;
        Quaternion newDir;
        Quaternion newRot;
        // Top shots step away from the centre by angleShoots each. Example: initAngle 0,
        // angleShoots 30, one top and one bottom shot fire at 30 and -30 degrees around
        // SingleShoot's 0.
        for (int i = 0; i < multiShootsTop; i++)
        {
            if (lookAtPlayer)
            {
                // With the player on the left the base angle is mirrored and the step sign flips,
                // so the fan stays symmetric about the mirrored centre.
                if (_playerTransform.position.x < transform.position.x)
                {
                    newRot = Quaternion.Euler(0f, 0f, -(initAngle) + 90 - (i + 1) * angleShoots); ;
                    newDir = Quaternion.Euler(0f, 0f, -(initAngle) - (i + 1) * angleShoots);
                }
                else
                {
                    newRot = Quaternion.Euler(0f, 0f, initAngle + 90 + (i + 1) * angleShoots);
                    newDir = Quaternion.Euler(0f, 0f, initAngle + (i + 1) * angleShoots);
                }
            }
            else
            {
                if (followPlayer)
                {
                    newAngle = transform.rotation.eulerAngles.z + (i + 1) * angleShoots;
                }
                else
                {
                    newAngle = initAngle + (i + 1) * angleShoots;
                }
                newDir = Quaternion.Euler(0f, 0f, newAngle);
                // The rotation is the shot angle plus 90 degrees, the same offset SingleShoot's
                // aim uses.
                newRot = Quaternion.Euler(0f, 0f, newAngle + 90);
            }

            if (!rotableBullets) newRot = Quaternion.identity;
            Vector3 dirShoot = newDir * new Vector3(0, 1, 0);

            if (shootType == ShootType.Canon)
            {
                projectile = ObjectPoolManager.Instance.ActivateCanonShot(transform.position + projectileInitDistance * dirShoot, newRot);
            }
            else
            {
                projectile = ObjectPoolManager.Instance.ActivateGhostCanonShot(transform.position + projectileInitDistance * dirShoot, newRot);
            }

            projectile.GetComponent<FireProjectile>().Init(dirShoot, speed, levelValues.CalculateDamage(shootDamage), transform.position + projectileInitDistance * dirShoot);
        }

        for (int i = 0; i < multiShootsBottom; i++)
        {
            if (lookAtPlayer)
            {
                if (_playerTransform.position.x < transform.position.x)
                {
                    newRot = Quaternion.Euler(0f, 0f, -(initAngle) + 90 + (i + 1) * angleShoots); ;
                    newDir = Quaternion.Euler(0f, 0f, -(initAngle) + (i + 1) * angleShoots);
                }
                else
                {
                    newRot = Quaternion.Euler(0f, 0f, initAngle + 90 - (i + 1) * angleShoots);
                    newDir = Quaternion.Euler(0f, 0f, initAngle - (i + 1) * angleShoots);
                }
            }
            else
            {
                if (followPlayer)
                {
                    newAngle = transform.rotation.eulerAngles.z - (i + 1) * angleShoots;
                }
                else
                {
                    newAngle = initAngle - (i + 1) * angleShoots;
                }
                newDir = Quaternion.Euler(0f, 0f, newAngle);
                newRot = Quaternion.Euler(0f, 0f, newAngle + 90);

            }

            if (!rotableBullets) newRot = Quaternion.identity;

            Vector3 dirShoot = newDir * new Vector3(0, 1, 0);

            if (shootType == ShootType.Canon)
            {
                projectile = ObjectPoolManager.Instance.ActivateCanonShot(transform.position + projectileInitDistance * dirShoot, newRot);
            }
            else
            {
                projectile = ObjectPoolManager.Instance.ActivateGhostCanonShot(transform.position + projectileInitDistance * dirShoot, newRot);
            }

            projectile.GetComponent<FireProjectile>().Init(dirShoot, speed, levelValues.CalculateDamage(shootDamage), transform.position + projectileInitDistance * dirShoot);
        }

        // One sound per fan; SingleShoot plays its own, so a multi-shot volley calls PlayAudio
        // twice.
        Singleton<AudioPoolManager>.Instance.PlayAudio(projectileAudio);
    }

    /// <summary>
    /// Picks the projectile rotation and, except when following the player, resets direction to a
    /// unit vector at the aim angle; the incoming rotation is always overwritten. With lookAtPlayer
    /// the sign of initAngle depends on which side of this enemy the player stands. With
    /// followPlayer, direction stays as Update last computed it.
    /// </summary>
    Quaternion LookAtPlayer(Quaternion newRot)
    {
        if (lookAtPlayer)
        {
            if (_playerTransform.position.x < transform.position.x)
            {
                newRot = Quaternion.Euler(0f, 0f, -initAngle + 90);
                direction = Quaternion.Euler(0f, 0f, -initAngle) * new Vector3(0, 1, 0);

            }
            else
            {
                newRot = Quaternion.Euler(0f, 0f, initAngle + 90);
                direction = Quaternion.Euler(0f, 0f, initAngle) * new Vector3(0, 1, 0);

            }

        }
        else
        {
            if (followPlayer)
            {
                newRot = Quaternion.Euler(0f, 0f, 90 + transform.rotation.eulerAngles.z);
            }
            else
            {
                newRot = Quaternion.Euler(0f, 0f, 90 + initAngle);
                direction = Quaternion.Euler(0f, 0f, initAngle) * new Vector3(0, 1, 0);
            }


        }

        return newRot;
    }

    protected override void OnDie()
    {
        // Disabling the contact trigger stops touch damage after death; OnEnable turns it back on.
        if(touchTrigger != null)
        {
            touchTrigger.enabled = false;
        }
        if (!invincible)
        {
            PopUpEffectManager.Instance.PopUpParticleSystem(PopUpEffectManager.PS_PIECES_CANON, transform.position, false);
            Singleton<AudioPoolManager>.Instance.PlayAudio(audioKillStaticEnemies);
            StatsManager.Instance.AddCanonKilled();
        }
    }

    protected override void OnHit()
    {
        Singleton<AudioPoolManager>.Instance.PlayAudio(audioHitStaticEnemies);
    }

    public override void SetInfoVector(Vector3 infoVector)
    {
        // (-1, -1, -1) means keep the prefab's own timings; nothing else changes.
        if(infoVector.Equals(new Vector3(-1,-1,-1)))
        {
            usePrefabDefaultValues = true;
            return;
        }

        // Any other vector switches to per-placement values. Example: (2, 1.5, 4) waits 2 s,
        // reloads 1.5 s and fires bursts of 4. A y of 0 keeps the current reloadTime, and a z of 1
        // or less means single shots.
        usePrefabDefaultValues = false;

        // Parameter 0 -> waiting time between shots
        initWaitingTime = infoVector.x;

        // Parameter 1 -> reload time between shots or burst
        if(infoVector.y != 0f) reloadTime = infoVector.y;

        // Parameter 2 -> burst lenght
        if(infoVector.z > 1)
        {
            burstLenght = (int)infoVector.z;
            useBurst = true;
        }
        else
        {
            useBurst = false;
        }

        if (initWaitingTime == 0)
        {
            _waited = true;
        }
        else
        {
            _waited = false;
            this.currentTime = this.initWaitingTime;
        }
        
    }

    public override Vector3 GetInfoVector()
    {
        if (usePrefabDefaultValues) return new Vector3(-1,-1,-1);
        // Single-shot mode is written as z = 1, which SetInfoVector reads back as no burst.
        return new Vector3(initWaitingTime, reloadTime, useBurst ? (float)burstLenght : 1f);
    }

}
