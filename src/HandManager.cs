/*
 * Drives one of the final boss's two hands as a per-frame state machine. Update dispatches on
 * _currentState only while the game is in its play state, and each attack follows the same
 * pattern. A Start method captures a start position, a target and a duration (distance divided by
 * speed). An Update method interpolates by elapsed time, and an End method chains to the next
 * state. Several public entry points park the hand in Waiting until a later call moves it on, and
 * most attacks finish in Returning, which slides the hand back to its starting local position,
 * goes Idle and reports the end to FinalBoss. Because _currentPos, _finalPos and _currentTime are
 * shared by every state, each Start method resets them before use.
 */
using UnityEngine;

public class HandManager : EnemyManager
{
    [Header("General Variables")]
    public Hand handSide;
    public FinalBoss finalBoss;
    /// <summary>
    /// Indexed 0 to 5 by the states below; index 0 is restored at the end of most attacks.
    /// </summary>
    public Sprite[] handSprites;
    public EnemyTouchTrigger enemyTouchTriger;
    public ParticleSystem ps_Crash;
    public ParticleSystem ps_Fire;

    [Range(0f, 100f)]
    public float percentajeDamage = 50f;

    /// <summary>
    /// Local position captured in Awake; Returning interpolates back to it.
    /// </summary>
    private Vector3 _initPos;
    private Transform _player;

    /// <summary>
    /// Interpolation endpoints shared by all states; some states work in world space and others in
    /// local space, so each Start method reloads them in the space it uses.
    /// </summary>
    private Vector3 _currentPos;
    private Vector3 _finalPos;
    private float _currentTime;

    private Animator _animator;
    private Transform _cameraTransform;
    private SpriteRenderer _renderer;
    
    [SerializeField]
    private HandState _currentState;

    [Header("Random Movement")]
    public float timeRandomMovement;

    [Header("Going To Top")]
    public int repetitions;
    private int _currentRepetition;
    /// <summary>
    /// Only its local x is read, as the bro-fist side position; the right hand uses its negation.
    /// </summary>
    public Transform topLeftPosition;
    public float speedGoingToTop;
    private float _timeGoingToTop;

    [Header("Moving Horizontal")]
    public float speedHorizontal;
    public float minTimeMovingHorizontal;
    public float maxTimeMovingHorizontal;
    /// <summary>
    /// Duration of the current chase leg, total random chase time, and time chased so far across
    /// legs.
    /// </summary>
    private float _timeLerpMovingHorizontal;
    private float _timeMovingHorizontal;
    private float _currentTimeMovingHorizontal;

    [Header("Crushing")]
    public Transform bottomPosition;
    public float timeBeforeCrushing;
    public float distanceGoingUp;
    public float speedGoingDown;
    public float timeAfterCrushing;
    private float _timeCrushing;

    /// <summary>
    /// Crushing runs in three phases: rise (_beforeCrush), fall (both false) and rest
    /// (_afterCrush).
    /// </summary>
    private bool _beforeCrush;
    private bool _afterCrush;

    [Header("Returning")]
    public float speedReturning;
    private float _timeReturning;

    [Header("Ground Fire Attack")]
    public GameObject[] fires;
    /// <summary>
    /// Fires queued for the current ground sweep and not yet lit.
    /// </summary>
    private System.Collections.Generic.List<GameObject> _tempFires;
    public float speedGroundAttack;
    private float _timeGroundAttack;

    [Header("Invoke Big Fire")]
    public int bigFireDamage; 
    public float timeCasting;
    public float timeWaitingAfterCast;
    public float speedBigFire;
    public float distanceCasting;
    public Transform bigFire;

    private bool _casting;
    /// <summary>
    /// World position the big fire is reset to before each cast.
    /// </summary>
    private Vector3 _initPosBigFire;
    public float bigFireSize;

    [Header("Create Spawners")]
    public BossCanon bossCanonTop;
    public BossCanon bossCanonBottom;
    public float speedGoingToCanons;
    private float _timeGoingToCanons;
    public float timeInCanons;
    public int damageCanons;
    public float speedBulletCanons;
    private SpawnCanonsState _spawnCanonState;
    public float fireSpawnerSize;

    [Header("BroFist")]
    public float timeGoingToSide;
    public float timeFollowingPlayer;
    public float speedFollowingPlayer;
    /// <summary>
    /// Duration of one tracking leg and time spent in it; _currentTime separately measures the
    /// whole bro-fist phase.
    /// </summary>
    private float _timeLoopFollowingPlayer;
    private float _currentTimeLoop;
    public float timeWaitingBroFist;
    public float speedBroFist;
    private float _timeBroFist;
    public float offsetBroFist;
    private BroFistState _broFistState;

    [Header("Laughing")]
    public float timeLaughing;
    /// <summary>
    /// Default laugh duration kept here because StartLaughing overwrites timeLaughing.
    /// </summary>
    private float _normalTimeLaughing;

    private void Awake()
    {
        // Needs Camera.main to carry a CameraController and PlayerManager.Instance to exist when
        // this Awake runs.
        _cameraController = Camera.main.GetComponent<CameraController>();
        _cameraTransform = _cameraController.transform;
        _initPos = transform.localPosition;
        _initPosBigFire = bigFire.transform.position;
        _player = PlayerManager.Instance.transform;
        _animator = GetComponent<Animator>();
        _renderer = GetComponent<SpriteRenderer>();
        _tempFires = new System.Collections.Generic.List<GameObject>();
        _normalTimeLaughing = timeLaughing;
        StartIdle();
    }

    void Start()
    {
        // Rescales the touch damage once for the current level values; this runs after every
        // Awake.
        enemyTouchTriger.touchDamage = levelValues.CalculateDamage(enemyTouchTriger.touchDamage);
        // Loops the first child's alpha back and forth toward 0.8 every 0.2 seconds for the hand's
        // lifetime.
        LeanTween.alpha(transform.GetChild(0).gameObject, 0.8f, 0.2f).setLoopType(LeanTweenType.pingPong);
    }
    
    void Update()
    {
        // Every timer advances only inside these Update methods, so all states freeze while the
        // game is not in its play state.
        if (GameManager.Instance.GetState() != State.Game) return;
        switch (_currentState)
        {
            case HandState.Idle:
                UpdateIdle();
                break;
            case HandState.GoingToTop:
                UpdateGoingToTop();
                break;
            case HandState.MovingHorizontal:
                UpdateMovingHorizontal();
                break;
            case HandState.Crushing:
                UpdateCrushing();
                break;
            case HandState.Returning:
                UpdateReturning();
                break;
            case HandState.GroundFireAttack:
                UpdateGroundFireAttack();
                break;
            case HandState.InvokeBigFire:
                UpdateInvokeBigFire();
                break;
            case HandState.SpawnCanons:
                UpdateSpawnCanons();
                break;
            case HandState.BroFist:
                UpdateBroFist();
                break;
            case HandState.Laughing:
                UpdateLaughing();
                break;
            // Waiting does nothing; a public call or animation callback moves the hand out of it.
            case HandState.Waiting:
                break;
        }
    }

    #region Idle
    private void StartIdle(bool fromReturning = false)
    {
        // While returning, only EndReturning (which passes true) may switch to Idle, so an outside
        // StartIdle, for example from EndLaughing, cannot cut a return short.
        if (_currentState == HandState.Returning && !fromReturning) return;
        _currentState = HandState.Idle;
        _currentPos = transform.localPosition;
        // The animator is turned back on and the idle clip restarts from normalized time 0; the
        // boss is told this hand is free for a new attack.
        _animator.enabled = true;
        if(handSide == Hand.LEFT)
        {
            finalBoss.SetLeftHandFree();
            _animator.Play("IdleHandLeft", -1, 0);
        }
        else
        {
            finalBoss.SetRightHandFree();
            _animator.Play("IdleHandRight", -1, 0);
        }
    }
    
    private void UpdateIdle()
    {
        _currentTime += Time.deltaTime;
        if(_currentTime > timeRandomMovement)
        {
            _currentTime = 0f;
        }
    }

    public void EndIdle()
    {
    }
    #endregion

    #region Go to top
    /// <summary>
    /// Fires the Exit trigger and parks the hand; it stays parked until StartGoingToTop is called.
    /// </summary>
    public void InitGoingTopAnimation()
    {
        _animator.SetTrigger("Exit");
        _currentState = HandState.Waiting;
        _currentTime = 0f;
    }

    public void StartGoingToTop()
    {
        // The animator is disabled so it cannot overwrite the positions written by script.
        _animator.enabled = false;
        _currentState = HandState.GoingToTop;
        _currentPos = transform.position;
        // Target is above the player's x, 2 units below the camera's top edge (camera y plus
        // orthographic half-height).
        _finalPos = new Vector3(_player.position.x, _cameraTransform.position.y + Camera.main.orthographicSize - 2f, 0f);
        // Duration is fixed from the initial distance; for example, 6 units at speed 3 gives 2
        // seconds.
        _timeGoingToTop = Vector3.Distance(_currentPos, _finalPos) / speedGoingToTop;
        _renderer.sprite = handSprites[1];
    }

    private void UpdateGoingToTop()
    {
        _currentTime += Time.deltaTime;
        if (_currentTime > _timeGoingToTop)
        {
            _currentTime = 0f;
            EndGoingToTop();
        }
        else
        {
            // The target is refreshed each frame to track the player and camera while the duration
            // stays fixed, so the effective speed varies; at the end the hand snaps to the latest
            // target.
            _finalPos = new Vector3(_player.position.x, _cameraTransform.position.y + Camera.main.orthographicSize - 2f, 0f);
            transform.position = Vector3.LerpUnclamped(_currentPos, _finalPos, _currentTime / _timeGoingToTop);
        }
    }

    private void EndGoingToTop()
    {
        transform.position = _finalPos;
        StartMovingHorizontal();
    }
    #endregion

    #region Moving Horizontal
    private void StartMovingHorizontal()
    {
        _currentState = HandState.MovingHorizontal;
        _currentPos = transform.position;
        _finalPos = new Vector3(_player.position.x, _cameraTransform.position.y + Camera.main.orthographicSize - 2f, 0f);
        // Total chase time is drawn once per chase, between the min and max values.
        _timeMovingHorizontal = Random.Range(minTimeMovingHorizontal, maxTimeMovingHorizontal);
        _timeLerpMovingHorizontal = Vector3.Distance(_currentPos, _finalPos) / speedHorizontal;
        _currentTime = 0f;
        _renderer.sprite = handSprites[0];
    }

    /// <summary>
    /// Chases in legs: each leg interpolates from its start toward a target refreshed every frame,
    /// and when a leg's time runs out a new leg starts from the current position.
    /// </summary>
    private void UpdateMovingHorizontal()
    {
        _currentTimeMovingHorizontal += Time.deltaTime;
        _currentTime += Time.deltaTime;
        if (_currentTime < _timeLerpMovingHorizontal)
        {
            // The interpolation uses the target from the previous frame; the new one is computed
            // just after.
            transform.position = Vector3.LerpUnclamped(_currentPos, _finalPos, _currentTime / _timeLerpMovingHorizontal);
            _finalPos = new Vector3(_player.position.x, _cameraTransform.position.y + Camera.main.orthographicSize - 2f, 0f);
        }
        else
        {
            _currentTime = 0f;
            _currentPos = transform.position;
            _finalPos = new Vector3(_player.position.x, _cameraTransform.position.y + Camera.main.orthographicSize - 2f, 0f);
            _timeLerpMovingHorizontal = Vector3.Distance(_currentPos, _finalPos) / speedHorizontal;
            // The total is checked only at leg boundaries, so a chase can overrun
            // _timeMovingHorizontal by up to one leg; the accumulator is cleared here so the next
            // chase starts from zero.
            if (_currentTimeMovingHorizontal > _timeMovingHorizontal)
            {
                _currentTimeMovingHorizontal = 0f;
                EndMovingHorizontal();
            }
        }
    }

    private void EndMovingHorizontal()
    {
        StartCrushing();
    }
    #endregion

    #region Crushing
    private void StartCrushing()
    {
        _currentState = HandState.Crushing;
        _currentPos = transform.position;
        // Wind-up target is distanceGoingUp straight above the current position.
        _finalPos = new Vector3(_currentPos.x, _currentPos.y + distanceGoingUp, 0f);
        _currentTime = 0f;
        _beforeCrush = true;
        _afterCrush = false;
        // The boss's mouth laugh runs from the wind-up until EndCrushing stops it.
        finalBoss.StartMouthLaughAnimation();
        _renderer.sprite = handSprites[1];
    }

    private void UpdateCrushing()
    {
        if (_beforeCrush)
        {
            _currentTime += Time.deltaTime;
            // The rise takes a fixed timeBeforeCrushing, whatever its distance.
            if (_currentTime < timeBeforeCrushing)
            {
                transform.position = Vector3.LerpUnclamped(_currentPos, _finalPos, _currentTime / timeBeforeCrushing);
            }
            else
            {
                transform.position = _finalPos;
                _currentPos = transform.position;
                // The fall goes straight down to the bottom marker's y; for example, from y 5 to y
                // -3 at speed 16 it takes 0.5 seconds.
                _finalPos = new Vector3(_currentPos.x, bottomPosition.position.y, 0f);
                _timeCrushing = Vector3.Distance(_currentPos, _finalPos) / speedGoingDown;
                _beforeCrush = false;
                _currentTime = 0f;
                _renderer.sprite = handSprites[0];
            }
        }
        else if(_afterCrush)
        {
            // During the rest phase the hand is held at the landing point for timeAfterCrushing.
            transform.position = _finalPos;
            _currentTime += Time.deltaTime;
            if(_currentTime > timeAfterCrushing)
            {
                _currentTime = 0f;
                EndCrushing();
            }
        }
        else
        {
            _currentTime += Time.deltaTime;
            if (_currentTime < _timeCrushing)
            {
                transform.position = Vector3.LerpUnclamped(_currentPos, _finalPos, _currentTime / _timeCrushing);
            }
            else
            {
                transform.position = _finalPos;
                _afterCrush = true;
                // The crash effect is stopped first so Play restarts it, and it is moved to the
                // hand's x while keeping its own y and z.
                if (ps_Crash.isPlaying) ps_Crash.Stop();
                ps_Crash.transform.position = new Vector3(transform.position.x, ps_Crash.transform.position.y, ps_Crash.transform.position.z);
                ps_Crash.Play();
                _currentTime = 0f;
                _cameraController.Shake(0.4f, 0.15f);
            }
        }
    }

    private void EndCrushing()
    {
        finalBoss.StopLaughAnimation();
        // With repetitions 3, the hand chases and crushes three times; the counter is reset before
        // returning so the next attack starts at zero, and a value of 1 or less gives a single
        // crush.
        _currentRepetition++;
        if (_currentRepetition < repetitions)
        {
            StartMovingHorizontal();
        }
        else
        {
            _currentRepetition = 0;
            StartReturning();
        }
    }
    #endregion

    #region Returning
    private void StartReturning()
    {
        _currentState = HandState.Returning;
        // Works in local space because _initPos is local, so the return follows the parent if it
        // moves.
        _currentPos = transform.localPosition;
        _finalPos = _initPos;
        _timeReturning = Vector3.Distance(_currentPos, _finalPos) / speedReturning;
        _currentTime = 0f;
    }

    private void UpdateReturning()
    {
        _currentTime += Time.deltaTime;
        // If the hand is already home the duration is 0, so the first update snaps and ends.
        if (_currentTime < _timeReturning)
        {
            transform.localPosition = Vector3.LerpUnclamped(_currentPos, _finalPos, _currentTime / _timeReturning);
        }
        else
        {
            transform.localPosition = _finalPos;
            EndReturning();
        }
    }

    private void EndReturning()
    {
        // Passes true to get past the Returning guard in StartIdle, then tells the boss the attack
        // is over.
        StartIdle(true);
        finalBoss.EndAttack();
    }
    #endregion

    #region Ground Fire
    public void StartGroundFireAttack()
    {
        // Starts the ground-fire animation; the sweep itself begins in EndGroundFireMoveAnimation.
        _animator.SetTrigger("GroundFire");
        _currentState = HandState.Waiting;
    }

    public void EndGroundFireMoveAnimation()
    {
        _animator.enabled = false;
        _currentState = HandState.GroundFireAttack;
        _currentPos = transform.localPosition;
        // Mirrors x across the parent's origin, shifted by 1: x = 1 - x, so -6 becomes 7 and 6
        // becomes -5.
        _finalPos = new Vector3(-(_currentPos.x - 1f), _currentPos.y, _currentPos.z);
        _timeGroundAttack = Vector3.Distance(_currentPos, _finalPos) / speedGroundAttack;
        // Every fire is queued; each is lit once the hand passes it.
        for (int i = 0; i < fires.Length; i++) _tempFires.Add(fires[i]);
        _currentTime = 0f;
        _renderer.sprite = handSprites[3];
    }

    private void UpdateGroundFireAttack()
    {
        _currentTime += Time.deltaTime;
        if (_currentTime < _timeGroundAttack)
        {
            transform.localPosition = Vector3.LerpUnclamped(_currentPos, _finalPos, _currentTime / _timeGroundAttack);
            // Iterates backwards so RemoveAt does not skip the next element.
            for (int i = _tempFires.Count - 1; i >= 0; i--)
            {
                // The left hand sweeps toward larger x, so a fire is passed once its x is below
                // the hand's; the right hand uses the opposite test.
                if (handSide == Hand.LEFT)
                {
                    if (_tempFires[i].transform.position.x < transform.position.x)
                    {
                        _tempFires[i].SetActive(true);
                        _tempFires.RemoveAt(i);
                    }
                }
                else
                {
                    if (_tempFires[i].transform.position.x > transform.position.x)
                    {
                        _tempFires[i].SetActive(true);
                        _tempFires.RemoveAt(i);
                    }
                }
            }
        }
        else
        {
            transform.localPosition = _finalPos;
            EndGroundFireAttack();
        }
    }

    private void EndGroundFireAttack()
    {
        _renderer.sprite = handSprites[0];
        StartReturning();
    }
    #endregion

    #region Invoke Big Fire
    public void StartInvokeBigFire()
    {
        _renderer.sprite = handSprites[2];
        // Parks the hand until EndInvokeBigFireAnimation starts the cast.
        _animator.SetTrigger("CenterHand");
        _currentState = HandState.Waiting;
    }

    public void EndInvokeBigFireAnimation()
    {
        _animator.enabled = false;
        _currentState = HandState.InvokeBigFire;
        _casting = true;
        _currentPos = transform.position;
        // The hands move apart, the left one by distanceCasting to the left and the right one by
        // the same amount to the right.
        if (handSide == Hand.LEFT)
        {
            _finalPos = _currentPos - new Vector3(1f, 0f, 0f) * distanceCasting;
            // Only the left hand resets the shared big fire: it clears the velocity, toggles the
            // object off and on so its components' OnDisable and OnEnable run, moves it back to
            // its start and sets its scale to 0.
            bigFire.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
            bigFire.gameObject.SetActive(false);
            bigFire.gameObject.SetActive(true);
            bigFire.position = _initPosBigFire;
            bigFire.localScale = new Vector3(0f, 0f, 1f);
        }
        else
        {
            _finalPos = _currentPos + new Vector3(1f, 0f, 0f) * distanceCasting;
        }
        _currentTime = 0f;
    }

    private void UpdateInvokeBigFire()
    {
        _currentTime += Time.deltaTime;
        if (_casting)
        {

            if (_currentTime < timeCasting)
            {
                // The cast grows the fire linearly; with timeCasting 2 and bigFireSize 4, at 0.5
                // seconds lerp is 0.25 and the scale is 1.
                float lerp = _currentTime / timeCasting;
                transform.position = Vector3.LerpUnclamped(_currentPos, _finalPos, lerp);
                if (handSide == Hand.LEFT)
                {
                    bigFire.localScale = new Vector3(lerp * bigFireSize, lerp * bigFireSize, lerp * bigFireSize);
                }
            }
            else
            {
                // _currentTime is reset here so the wait phase below measures timeWaitingAfterCast
                // from the end of the cast.
                _currentTime = 0f;
                transform.position = _finalPos;
                if (handSide == Hand.LEFT)
                {
                    bigFire.localScale = new Vector3(bigFireSize, bigFireSize, bigFireSize);
                }
                _casting = false;
            }
        }
        else
        {
            // After casting the hand waits for timeWaitingAfterCast before the fire is launched.
            if (_currentTime > timeWaitingAfterCast)
            {
                EndInvokeBigFire();
            }
        }
    }

    private void EndInvokeBigFire()
    {
        _renderer.sprite = handSprites[0];
        // Aimed at the player's position at the moment of launch, as a unit vector.
        Vector3 dir = (_player.position - bigFire.transform.position).normalized;
        if (handSide == Hand.LEFT)
        {
            // Only the left hand launches the fire; both hands return.
            bigFire.GetComponent<FireProjectile>().Init(dir, speedBigFire, bigFireDamage, bigFire.position);
        }
        StartReturning();
    }
    #endregion

    #region Spawn Canons
    public void StartSpawnCanons()
    {
        // Starts without an animator step, moving straight away.
        _animator.enabled = false;
        _currentState = HandState.SpawnCanons;
        _spawnCanonState = SpawnCanonsState.GoingToTopCanon;
        // Both cannons take their bullet speed and damage from this hand's settings.
        bossCanonTop.speedCanon = speedBulletCanons;
        bossCanonTop.damage = damageCanons;
        bossCanonBottom.speedCanon = speedBulletCanons;
        bossCanonBottom.damage = damageCanons;
        _currentPos = transform.position;
        if (handSide == Hand.LEFT)
        {
            // First stop is 1.5 units below the top cannon.
            _finalPos = bossCanonTop.transform.position + new Vector3(0f, -1.5f, 0f);
        }
        else
        {
            _finalPos = bossCanonTop.transform.position + new Vector3(0f, -1.5f, 0f);
        }
        _timeGoingToCanons = Vector3.Distance(_currentPos, _finalPos) / speedGoingToCanons;
        // The rotation tween runs for the travel time, turning the hand 90 degrees one way or the
        // other depending on side.
        if (handSide == Hand.LEFT)
        {
            LeanTween.rotate(gameObject, new Vector3(0f, 0f, 90f), _timeGoingToCanons);
        }
        else
        {
            LeanTween.rotate(gameObject, new Vector3(0f, 0f, -90f), _timeGoingToCanons);
        }
        // Both cannons are enabled at zero scale and grown later, one at each stop.
        bossCanonTop.gameObject.SetActive(true);
        bossCanonTop.transform.localScale = new Vector3(0f, 0f, 1f);
        bossCanonBottom.gameObject.SetActive(true);
        bossCanonBottom.transform.localScale = new Vector3(0f, 0f, 1f);
        _currentTime = 0f;
        _renderer.sprite = handSprites[2];
    }

    /// <summary>
    /// Sub-states run in order: go to the top cannon, grow it, go to the bottom cannon, grow it,
    /// then end.
    /// </summary>
    private void UpdateSpawnCanons()
    {
        _currentTime += Time.deltaTime;
        if (_spawnCanonState == SpawnCanonsState.GoingToTopCanon || _spawnCanonState == SpawnCanonsState.GoingToBottomCanon)
        {
            if (_currentTime < _timeGoingToCanons)
            {
                transform.position = Vector3.LerpUnclamped(_currentPos, _finalPos, _currentTime / _timeGoingToCanons);
            }
            else
            {
                if (_spawnCanonState == SpawnCanonsState.GoingToTopCanon)
                {
                    _spawnCanonState = SpawnCanonsState.SpawningTopCanon;
                }
                else
                {
                    _spawnCanonState = SpawnCanonsState.SpawningBottomCanon;
                }
                _currentTime = 0f;
                transform.position = _finalPos;
                // The reach branch also clears _casting, the flag read by the big-fire attack.
                _casting = false;
            }
        }
        else if (_spawnCanonState == SpawnCanonsState.SpawningTopCanon || _spawnCanonState == SpawnCanonsState.SpawningBottomCanon)
        {
            if (_currentTime < timeInCanons)
            {
                // Each cannon's x and y scale grow from 0 to fireSpawnerSize over timeInCanons; z
                // stays 1.
                float lerp = _currentTime / timeInCanons;
                if (_spawnCanonState == SpawnCanonsState.SpawningTopCanon)
                {
                    bossCanonTop.transform.localScale = new Vector3(lerp * fireSpawnerSize, lerp * fireSpawnerSize, 1f);
                }
                else
                {
                    bossCanonBottom.transform.localScale = new Vector3(lerp * fireSpawnerSize, lerp * fireSpawnerSize, 1f);
                }
            }
            else
            {

                if (_spawnCanonState == SpawnCanonsState.SpawningTopCanon)
                {
                    _spawnCanonState = SpawnCanonsState.GoingToBottomCanon;
                    bossCanonTop.transform.localScale = new Vector3(fireSpawnerSize, fireSpawnerSize, 1f);
                    if (handSide == Hand.LEFT)
                    {
                        // Second stop is 1.5 units above the bottom cannon.
                        _finalPos = bossCanonBottom.transform.position + new Vector3(0f, 1.5f, 0f);
                    }
                    else
                    {
                        _finalPos = bossCanonBottom.transform.position + new Vector3(0f, 1.5f, 0f);
                    }
                    // Measured from the top-cannon stop, where the hand stands now; _currentPos is
                    // only set to it below.
                    _timeGoingToCanons = Vector3.Distance(transform.position, _finalPos) / speedGoingToCanons;
                    if (handSide == Hand.LEFT)
                    {
                        LeanTween.rotate(gameObject, new Vector3(0f, 0f, -89f), _timeGoingToCanons);
                    }
                    else
                    {
                        LeanTween.rotate(gameObject, new Vector3(0f, 0f, 89f), _timeGoingToCanons);
                    }
                }
                else
                {
    
                    // Finishes the bottom cannon and returns at once, skipping the leg reset
                    // below.
                    bossCanonBottom.transform.localScale = new Vector3(fireSpawnerSize, fireSpawnerSize, 1f);
                    EndSpawnCanons();
                    return;
                }
                // Starts the timer and start point for the leg toward the bottom cannon.
                _currentTime = 0f;
                _currentPos = transform.position;
            }
        }
    }

    private void EndSpawnCanons()
    {
        _currentTime = 0f;
        _currentPos = transform.localPosition;
        // Rotation back to upright runs as a one-second tween alongside the return.
        LeanTween.rotate(gameObject, new Vector3(0f, 0f, 0f), 1f);
        _renderer.sprite = handSprites[0];
        // ActivateCanons is called by name after one second of scaled time, so renaming that
        // method breaks this call.
        Invoke("ActivateCanons", 1f);
        // StartReturning reloads the position, target and timer itself.
        StartReturning();
    }

    private void ActivateCanons()
    {
        // Sets the cannons' own active field; their GameObjects were already enabled in
        // StartSpawnCanons.
        bossCanonTop.active = true;
        bossCanonBottom.active = true;
    }
    #endregion

    #region BroFist
    public void StartBroFist()
    {
        _animator.enabled = false;
        _currentState = HandState.BroFist;
        _broFistState = BroFistState.GoingToSide;
        _currentPos = transform.localPosition;
        if (handSide == Hand.LEFT)
        {
            // Moves to the side x while keeping the current y; the y then tracks the player.
            _finalPos = new Vector3(topLeftPosition.localPosition.x, _currentPos.y, _currentPos.z);
        }
        else
        {
            _finalPos = new Vector3(-topLeftPosition.localPosition.x, _currentPos.y, _currentPos.z);
        }
        _currentTime = 0f;
        _currentTimeLoop = 0f;
        _renderer.sprite = handSprites[4];
    }

    /// <summary>
    /// Runs in four sub-states: go to the side, follow the player's height, wait, then strike
    /// inward.
    /// </summary>
    private void UpdateBroFist()
    {
        _currentTime += Time.deltaTime;
        if (_broFistState == BroFistState.GoingToSide)
        {
            if (_currentTime >= timeGoingToSide)
            {
                _currentTime = 0f;
                transform.localPosition = _finalPos;
                _currentPos = _finalPos;
                _finalPos = new Vector3(_finalPos.x, _player.position.y - transform.parent.position.y, _finalPos.z);
                _timeLoopFollowingPlayer = Vector3.Distance(_currentPos, _finalPos) / speedFollowingPlayer;
                _broFistState = BroFistState.FollowingPlayer;
                _renderer.sprite = handSprites[4];
            }
            else
            {
                // The player's world y minus the parent's world y gives the local target height,
                // refreshed each frame while the duration stays fixed.
                _finalPos.y = _player.position.y - transform.parent.position.y;
                transform.localPosition = Vector3.LerpUnclamped(_currentPos, _finalPos, _currentTime / timeGoingToSide);
            }
        }
        else if (_broFistState == BroFistState.FollowingPlayer)
        {
            if (_currentTime >= timeFollowingPlayer)
            {
                _currentTime = 0f;
                _broFistState = BroFistState.Waiting;
                finalBoss.StartMouthLaughAnimation();
            }
            else
            {
                // Following works in legs, like the horizontal chase: each leg goes to the
                // player's height at the moment the leg starts, until timeFollowingPlayer has
                // passed in total.
                _currentTimeLoop += Time.deltaTime;
                if (_currentTimeLoop < _timeLoopFollowingPlayer)
                {
                    transform.localPosition = Vector3.LerpUnclamped(_currentPos, _finalPos, _currentTimeLoop / _timeLoopFollowingPlayer);
                }
                else
                {
                    transform.localPosition = _finalPos;
                    _currentPos = _finalPos;
                    _finalPos = new Vector3(_finalPos.x, _player.position.y - transform.parent.position.y, _finalPos.z);
                    _timeLoopFollowingPlayer = Vector3.Distance(_currentPos, _finalPos) / speedFollowingPlayer;
                    _currentTimeLoop = 0f;
                }
            }
        }
        else if (_broFistState == BroFistState.Waiting)
        {
            if (_currentTime >= timeWaitingBroFist)
            {
                _currentTime = 0f;
                transform.localPosition = _finalPos;
                _currentPos = _finalPos;
                // Both hands strike toward the same local x, offsetBroFist, so with offsetBroFist
                // 0 they meet at the centre.
                _finalPos = new Vector3(offsetBroFist, _currentPos.y, _currentPos.z);
                _timeBroFist = Vector3.Distance(_currentPos, _finalPos) / speedBroFist;
                _broFistState = BroFistState.Attacking;
            }
        }
        else if (_broFistState == BroFistState.Attacking)
        {
            if (_currentTime >= _timeBroFist)
            {
                _currentTime = 0f;
                transform.localPosition = _finalPos;
                if (handSide == Hand.LEFT)
                {
                    // Only the left hand spawns the impact effect, 2 units to its right.
                    finalBoss.BroFristEffect(transform.position + new Vector3(2f, 0f, 0f));
                }
                EndBroFist();
            }
            else
            {
                transform.localPosition = Vector3.LerpUnclamped(_currentPos, _finalPos, _currentTime / _timeBroFist);
            }
        }
    }

    private void EndBroFist()
    {
        // Shake, sprite reset and stopping the laugh happen on impact, before the return starts.
        _cameraController.Shake(0.4f, 0.15f);
        _renderer.sprite = handSprites[0];
        finalBoss.StopLaughAnimation();
        StartReturning();
    }
    #endregion

    #region Laughing
    public void StartLaughing(float time = 0f)
    {
        // A time of 0 selects the default; StartLaughing(3) laughs for 3 seconds, while
        // StartLaughing() uses the value saved in Awake.
        timeLaughing = (time != 0f) ? time : _normalTimeLaughing;
        _animator.enabled = true;
        _animator.SetTrigger("Laugh");
        _currentState = HandState.Laughing;
        _currentTime = 0f;
        _renderer.sprite = handSprites[5];
    }

    private void UpdateLaughing()
    {
        _currentTime += Time.deltaTime;
        // After the laugh time the hand parks and sets ExitLaughAnim; EndLaughing runs after that.
        if (_currentTime >= timeLaughing)
        {
            _currentTime = 0f;
            _currentState = HandState.Waiting;
            // Only the left hand stops the boss's laugh animation.
            if (handSide == Hand.LEFT)
            {
                finalBoss.StopLaughAnimation();
            }
            _animator.SetBool("ExitLaughAnim",true);
        }
    }

    public void EndLaughing()
    {
        // The bool is cleared so the next laugh is not cut short at once.
        _animator.SetBool("ExitLaughAnim",false);
        _renderer.sprite = handSprites[0];
        // Has no effect on the state while the hand is Returning, because of the guard in
        // StartIdle.
        StartIdle();
        // Counts hands that finished laughing; whichever hand is second ends the boss laugh and
        // resets the count, in either order.
        finalBoss.contHands++;
        if(finalBoss.contHands >= 2)
        {
            finalBoss.EndLaugh();
            finalBoss.contHands = 0;
        }
    }
    #endregion

    /// <summary>
    /// The hand has no life of its own; every loss goes to the boss.
    /// </summary>
    public override void SubstractLife(int substract)
    {
        finalBoss.SubstractLife(substract);
    }

    public override void ReceiveDamage(int damage, int directionOfPlayer, float multiplicator = 1f, bool critical = false)
    {
        // Only percentajeDamage percent of the hit is applied, truncated by the int cast, and the
        // popup shows that reduced amount.
        int subtractMount = (int)(damage * (percentajeDamage / 100f));
        if (critical)
        {
            PopUpEffectManager.Instance.PopUpEffect(PopUpEffectManager.CRIT_EFFECT, transform.position, subtractMount);
        }
        else
        {
            PopUpEffectManager.Instance.PopUpEffect(PopUpEffectManager.DAMAGE_EFFECT, transform.position, subtractMount);
        }
        finalBoss.HitEffect();
        SubstractLife(subtractMount);
        // Sets the inherited hit flag after the damage is applied.
        _hit = true;
    }

    public void StartFireEffect()
    {
        // Does nothing when no fire particle system is assigned.
        if (ps_Fire)
        {
            ps_Fire.Play();
        }
    }

    public void DisableAnimationHand()
    {
        // Freezes the animator so later position writes come from script alone.
        _animator.enabled = false;
    }
}
