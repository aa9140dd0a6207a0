/*
 * Runs the final boss as a state machine of laughing, waiting, attacking and changing phase, which
 * drives a mouth, two hands and a set of canons. Start sums each phase's attack weights, pushes
 * the first phase's settings into the parts through LoadData, and opens with a laugh. Animation
 * events then call EndLaugh and EndAttack to move on: after a laugh the boss waits or attacks, and
 * after an attack MayLaugh picks laughing or waiting. Update counts down waits and attack
 * cooldowns. Damage below a set life fraction flags phase two, which is applied at the next laugh
 * or wait.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FinalBoss : EnemyManager {
	#region REFERENCES
	[Header("References")]
	public GameObject leftHand;
	private HandManager _leftHandManager;

	public GameObject rightHand;
	private HandManager _rightHandManager;

	public GameObject mouth;
	private Animator _animatorMouth;
	private MouthSpawner _mouthSpawner;

	/// <summary>
	/// Each canon gets its spawner size, shot count and shot interval from the current phase data
	/// in LoadData.
	/// </summary>
	public BossCanon[] canons;

	public GameObject glow;

	public ParticleSystem ps_Crush;
	public ParticleSystem ps_ChangePhase;
	public ParticleSystem ps_die;

	public RectTransform fadePhase2;

	public Material material;

	public GameObject pnlBossLife;
	#endregion
	#region DATA SETTINGS
	[Header("Phases Data")]
	public BossPhaseData firstPhaseData;
	public BossPhaseData secondPhaseData;
	/// <summary>
	/// Phase data in use; it starts as firstPhaseData and is swapped for secondPhaseData in
	/// InitPhaseTwo, and every tuning value read by LoadData, MayLaugh and ReceiveDamage comes from
	/// it.
	/// </summary>
	private BossPhaseData _phaseData;

	/// <summary>
	/// Compared with the fraction of life left: with 0.5, phase two is flagged once life falls to
	/// half of maxLife or lower.
	/// </summary>
	[Range(0f, 1f)]
	public float percentajeChangePhase;

	/// <summary>
	/// Stays 1 until InitPhaseTwo, so the phase-two flag can only be raised once.
	/// </summary>
	private int _currentPhase = 1;
	/// <summary>
	/// Sums of attack weights per phase; the current one is the exclusive upper bound of the roll
	/// in StartAttacking.
	/// </summary>
	private int _firstPhaseWeight;
	private int _secondPhaseWeight;
	[SerializeField]
	private int _currentPhaseWeight;
	/// <summary>
	/// Set by SubstractLife and consumed by StartLaugh or StartWaiting, so the phase change never
	/// interrupts an attack in progress.
	/// </summary>
	private bool _initPhaseTwo;

	#endregion
	#region PRIVATE VARIABLES
	[SerializeField]
	[Header("Private Variables")]
	private BossState _state;
	[SerializeField]
	private float _currentTime;
	/// <summary>
	/// Hit shaders of the body's children, plus both hands' shaders in the last two slots, flashed
	/// together on each hit.
	/// </summary>
	private ShaderHitController[] _shaderHits;
	/// <summary>
	/// Attacks currently cooling down; Update advances them and drops each one once ElapseTime
	/// reports it is done.
	/// </summary>
	private List<BossAttack> coolDownAttacks;
	/// <summary>
	/// Laugh threshold that grows by percentajeLaugh after each attack without a laugh and is reset
	/// after a laugh, so laughing gets more likely the longer it is skipped.
	/// </summary>
	private int _mayLaughAcumulative;
	/// <summary>
	/// Wait to run after a laugh ends; zero makes EndLaugh go straight to an attack, as it does for
	/// the opening laugh.
	/// </summary>
	private float _tempWaitTime;
	public int contHands;
	#endregion
	private AudioSource a_Laugh;
	void Start() {
		// Base setup runs first; levelValues, _hitController and _cameraController, used later,
		// come from the base class.
		base.Start();

		_animatorMouth = mouth.GetComponent<Animator>();
		_mouthSpawner = mouth.GetComponent<MouthSpawner>();

		_leftHandManager = leftHand.GetComponent<HandManager>();
		_rightHandManager = rightHand.GetComponent<HandManager>();

		a_Laugh = GetComponent<AudioSource>();

		coolDownAttacks = new List<BossAttack>();

		ShaderHitController[] myHits = transform.GetComponentsInChildren<ShaderHitController>();

		// Two extra slots are reserved for the hands, which are separate objects outside this
		// transform's children.
		_shaderHits = new ShaderHitController[myHits.Length + 2];

		for (int i = 0; i < myHits.Length; i++) {
			_shaderHits[i] = myHits[i];
		}
		_shaderHits[_shaderHits.Length - 2] = _leftHandManager.GetComponent<ShaderHitController>();
		_shaderHits[_shaderHits.Length - 1] = _rightHandManager.GetComponent<ShaderHitController>();

		// Every attack starts available, and the weight totals are computed once here, so weights
		// changed later are not reflected in the roll range.
		for (int i = 0; i < firstPhaseData.attacks.Length; i++) {
			_firstPhaseWeight += firstPhaseData.attacks[i].weight;
			firstPhaseData.attacks[i].available = true;
		}
		for (int i = 0; i < secondPhaseData.attacks.Length; i++) {
			_secondPhaseWeight += secondPhaseData.attacks[i].weight;
			secondPhaseData.attacks[i].available = true;
		}

		_currentPhaseWeight = _firstPhaseWeight;
		_phaseData = firstPhaseData;

		_mayLaughAcumulative = _phaseData.percentajeLaugh;
		_tempWaitTime = 0f;

		LoadData();

		LeanTween.alpha(glow, 0.8f, 0.2f).setLoopType(LeanTweenType.pingPong);

		// Opening laugh; its end, through EndLaugh, starts the first attack.
		StartLaugh(3f);
	}
	#region GAMEDESIGNER FUNCTIONS
	/// <summary>
	/// Loads the data.
	/// </summary>
	private void LoadData() {
		// Copies the current phase's tuning into the mouth spawner, both hands and all canons; it
		// runs in Start for phase one and again in InitPhaseTwo, so anything a phase should change
		// must be assigned here.
		_mouthSpawner.timeBetweenShoots = _phaseData.timeBetweenShoots;
		_mouthSpawner.timeBetweenRounds = _phaseData.timeBetweenRounds;
		_mouthSpawner.timeBetweenInverseRounds = _phaseData.timeBetweenInverseRounds;
		_mouthSpawner.shootsInCircle = _phaseData.shootsInCircle;
		_mouthSpawner.shootsInCircle = _phaseData.shootsInCircle;
		_mouthSpawner.projectileSpeed = _phaseData.projectileSpeed;
		// Damage values pass through levelValues.CalculateDamage so they scale with the level,
		// while times and speeds are copied as they are.
		_mouthSpawner.damageMouthProjectile = levelValues.CalculateDamage(_phaseData.damageMouthProjectile);

		_leftHandManager.timeRandomMovement = _phaseData.timeRandomMovement;
		_leftHandManager.speedGoingToTop = _phaseData.speedGoingToTop;
		_leftHandManager.speedHorizontal = _phaseData.speedHorizontal;

		_leftHandManager.minTimeMovingHorizontal = _phaseData.minTimeMovingHorizontal;
		_leftHandManager.maxTimeMovingHorizontal = _phaseData.maxTimeMovingHorizontal;

		// Only the left hand gets bigFireDamage, as it alone launches the fire; both hands get
		// repetitions.
		_leftHandManager.repetitions = _phaseData.repetitions;

		_leftHandManager.timeBeforeCrushing = _phaseData.timeBeforeCrushing;

		_leftHandManager.distanceGoingUp = _phaseData.distanceGoingUp;
		_leftHandManager.speedGoingDown = _phaseData.speedGoingDown;

		_leftHandManager.timeAfterCrushing = _phaseData.timeAfterCrushing;

		_leftHandManager.speedReturning = _phaseData.speedReturning;

		_leftHandManager.speedGroundAttack = _phaseData.speedGroundAttack;
		_leftHandManager.bigFireDamage = levelValues.CalculateDamage(_phaseData.bigFireDamage);

		_leftHandManager.timeCasting = _phaseData.timeCasting;
		_leftHandManager.timeWaitingAfterCast = _phaseData.timeWaitingAfterCast;
		_leftHandManager.speedBigFire = _phaseData.speedBigFire;
		_leftHandManager.distanceCasting = _phaseData.distanceCasting;

		_leftHandManager.speedGoingToCanons = _phaseData.speedGoingToCanons;
		_leftHandManager.timeInCanons = _phaseData.timeInCanons;
		_leftHandManager.timeGoingToSide = _phaseData.timeGoingToSide;

		_leftHandManager.timeFollowingPlayer = _phaseData.timeFollowingPlayer;
		_leftHandManager.speedFollowingPlayer = _phaseData.speedFollowingPlayer;

		_leftHandManager.timeWaitingBroFist = _phaseData.timeWaitingBroFist;
		_leftHandManager.speedBroFist = _phaseData.speedBroFist;

		_leftHandManager.timeLaughing = _phaseData.timeLaughing;
		_leftHandManager.damageCanons = levelValues.CalculateDamage(_phaseData.damageCanons);
		_leftHandManager.speedBulletCanons = _phaseData.speedBulletCanon;

		_leftHandManager.bigFireSize = _phaseData.bigFireSize;

		_leftHandManager.fireSpawnerSize = _phaseData.fireSpawnerSize;

		//////////// RIGHT/////////////////

		_rightHandManager.timeRandomMovement = _phaseData.timeRandomMovement;
		_rightHandManager.speedGoingToTop = _phaseData.speedGoingToTop;
		_rightHandManager.speedHorizontal = _phaseData.speedHorizontal;

		_rightHandManager.minTimeMovingHorizontal = _phaseData.minTimeMovingHorizontal;
		_rightHandManager.maxTimeMovingHorizontal = _phaseData.maxTimeMovingHorizontal;

		_rightHandManager.repetitions = _phaseData.repetitions;

		_rightHandManager.timeBeforeCrushing = _phaseData.timeBeforeCrushing;

		_rightHandManager.distanceGoingUp = _phaseData.distanceGoingUp;
		_rightHandManager.speedGoingDown = _phaseData.speedGoingDown;

		_rightHandManager.timeAfterCrushing = _phaseData.timeAfterCrushing;

		_rightHandManager.speedReturning = _phaseData.speedReturning;

		_rightHandManager.speedGroundAttack = _phaseData.speedGroundAttack;

		_rightHandManager.timeCasting = _phaseData.timeCasting;
		_rightHandManager.timeWaitingAfterCast = _phaseData.timeWaitingAfterCast;
		_rightHandManager.speedBigFire = _phaseData.speedBigFire;
		_rightHandManager.distanceCasting = _phaseData.distanceCasting;

		_rightHandManager.speedGoingToCanons = _phaseData.speedGoingToCanons;
		_rightHandManager.timeInCanons = _phaseData.timeInCanons;
		_rightHandManager.timeGoingToSide = _phaseData.timeGoingToSide;

		_rightHandManager.timeFollowingPlayer = _phaseData.timeFollowingPlayer;
		_rightHandManager.speedFollowingPlayer = _phaseData.speedFollowingPlayer;

		_rightHandManager.timeWaitingBroFist = _phaseData.timeWaitingBroFist;
		_rightHandManager.speedBroFist = _phaseData.speedBroFist;

		_rightHandManager.timeLaughing = _phaseData.timeLaughing;
		_rightHandManager.bigFireSize = _phaseData.bigFireSize;

		_rightHandManager.fireSpawnerSize = _phaseData.fireSpawnerSize;
		_rightHandManager.speedBulletCanons = _phaseData.speedBulletCanon;
		_rightHandManager.damageCanons = levelValues.CalculateDamage(_phaseData.damageCanons);

		for (int i = 0; i < canons.Length; i++) {
			canons[i].fireSpawnerSize = _phaseData.fireSpawnerSize;

			canons[i].numberOfShoots = _phaseData.numberOfShoots;

			canons[i].timeBetweenShoots = _phaseData.timeBetweenShootsSpawners;
		}
	}
	#endregion
	#region UPDATES
	// Update is called once per frame
	void Update() {

		// Outside normal play the state machine and the cooldowns both stop advancing.
		if (GameManager.Instance.GetState() != State.Game) {
			return;
		}

		switch (_state) {
		// Laughing and ChangingPhase do nothing here; a laugh ends through the EndLaugh animation
		// event and a phase change ends in InitPhaseTwo's tween callback.
		case BossState.Laughing:
			break;
		case BossState.Attacking:
			AttackingUpdate();
			break;
		case BossState.Waiting:
			WaitingUpdate();
			break;
		}

		//Cooldown
		if (coolDownAttacks.Count > 0) {

			// Walks backwards so that removing an entry does not skip the one after it.
			for (int i = coolDownAttacks.Count - 1; i >= 0; i--) {

				bool removed = coolDownAttacks[i].ElapseTime(Time.deltaTime);

				if (removed) {

					coolDownAttacks.Remove(coolDownAttacks[i]);
				}
			}
		}
	}
	#endregion

	#region ATTACKS/STATES
	/// <summary>
	/// Start Laughing
	/// </summary>
	/// <param name="time">Duration of the laugh.</param>
	private void StartLaugh(float time = 3f) {
		// The state is set before the phase check, so InitPhaseTwo records Laughing as the state
		// to restore.
		_state = BossState.Laughing;

		Laugh(time);

		if (a_Laugh) {
			a_Laugh.Play();
		}

		//Cambio de fase
		if (_initPhaseTwo) {
			_initPhaseTwo = false;

			InitPhaseTwo();
		}
	}
	/// <summary>
	/// Called from the laugh animation
	/// </summary>
	public void EndLaugh() {
		// Animation event at the end of the laugh; a wait left by MayLaugh runs before the next
		// attack.
		mouthFree = true;

		if (_tempWaitTime > 0f) {
			StartWaiting(_tempWaitTime);
		} else {
			StartAttacking();
		}
	}

	/// <summary>
	/// Starts the attack.
	/// </summary>
	private void StartAttacking() {
		// Blocks a second attack from starting while one is still running.
		if (_state == BossState.Attacking) {
			return;
		}

		// Weighted roll: with weights 5, 3 and 2 the roll is 0 to 9; a roll of 7 passes the first
		// attack's band (7 becomes 2) and lands in the second.
		int ataque = Random.Range(0, _currentPhaseWeight);
		int attackSelected = -1;

		for (int j = 0; j < _phaseData.attacks.Length; j++) {
			if (ataque < _phaseData.attacks[j].weight) {

				if (_phaseData.attacks[j].available) {
					attackSelected = j;
					break;
				} else {
					// A roll that falls on an attack that is not available carries over into the
					// next one: with weights 5, 3 and 2, a roll of 4 on an unavailable first
					// attack becomes -1 and picks the second if it is available.
					ataque -= _phaseData.attacks[j].weight;
				}

			} else {
				ataque -= _phaseData.attacks[j].weight;
			}
		}

		// Fallback when the roll lands on cooldown attacks only; Random.Range with ints excludes
		// the upper bound, so any attack in the list can be chosen here.
		if (attackSelected == -1) {
			attackSelected = Random.Range(0, _phaseData.attacks.Length);
			Debug.Log("No hay ataque disponible. Pillar uno sin importar el tiempo de cooldown.");
		}
		if (attackSelected != -1) {
			_state = BossState.Attacking;

			// The chosen attack is marked used and queued for cooldown before its action starts.
			_phaseData.attacks[attackSelected].UseAttack();

			coolDownAttacks.Add(_phaseData.attacks[attackSelected]);

			switch (_phaseData.attacks[attackSelected].type) {
			case AttackType.MouthFireBall:
				CreatBall();
				break;

			case AttackType.LeftSmash:
				LeftSmash();
				break;

			case AttackType.RightSmash:
				RightSmash();
				break;

			case AttackType.LeftGroundFire:
				LeftGroundFire();
				break;

			case AttackType.RightGroundFire:
				RightGroundFire();
				break;

			case AttackType.DoubleGroundFire:
				DoubleGroundFire();
				break;

			case AttackType.BigFireBall:
				CreateBigFireBall();
				break;

			case AttackType.SpawnCanons:
				SpawnCanons();
				break;

			case AttackType.BroFist:
				BroFist();
				break;
			}
		}
	}
	/// <summary>
	/// For future purposes
	/// </summary>
	private void AttackingUpdate() {
	}
	/// <summary>
	/// End of an attack.
	/// Called from final of the attack animation
	/// </summary>
	public void EndAttack() {
		MayLaugh();
	}
	private void MayLaugh() {

		// Integer division rounds the range down to a multiple of percentajeLaugh: with 30 it is
		// 100 / 30 * 30 = 90, so the roll runs 0 to 89.
		int maxNumber = 100 / _phaseData.percentajeLaugh * _phaseData.percentajeLaugh;
		int numero = Random.Range(0, maxNumber);

		// With 30 the threshold grows 30, 60, 90 after each attack without a laugh, so the third
		// such attack always leads to a laugh.
		if (numero <= _mayLaughAcumulative) {
			_mayLaughAcumulative = _phaseData.percentajeLaugh;
			// The laugh counts toward the usual wait: waitTime 4 and timeLaughing 3 leave 1 second
			// of waiting after the laugh.
			_tempWaitTime = _phaseData.waitTime - _phaseData.timeLaughing;
			if (_tempWaitTime < 0) {
				_tempWaitTime = 0f;
			}
			StartLaugh(_phaseData.timeLaughing);
		} else {
			_mayLaughAcumulative += _phaseData.percentajeLaugh;
			StartWaiting(_phaseData.waitTime);
		}
	}
	/// <summary>
	/// Starts the waiting.
	/// </summary>
	/// <param name="time">Time.</param>
	private void StartWaiting(float time) {
		// The timer restarts and time becomes the target that WaitingUpdate compares against.
		_state = BossState.Waiting;
		_currentTime = 0f;
		_tempWaitTime = time;
		//Cambio de fase
		if (_initPhaseTwo) {
			_initPhaseTwo = false;

			InitPhaseTwo();
		}
	}
	/// <summary>
	/// Waitings the update.
	/// </summary>
	private void WaitingUpdate() {
		_currentTime += Time.deltaTime;

		// Strictly greater, so the wait lasts at least the full time before the next attack.
		if (_currentTime > _tempWaitTime) {
			EndWait();
			return;
		}
	}
	/// <summary>
	/// Ends the wait.
	/// </summary>
	private void EndWait() {
		StartAttacking();
	}
	#endregion
	#region HEALTH
	/// <summary>
	/// Receives the damage.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="directionOfPlayer">Direction of player.</param>
	public override void ReceiveDamage(int damage, int directionOfPlayer, float multiplicator = 1f, bool critical = false) {
		// Incoming damage is scaled by the phase's percentage and truncated: 10 at 50 gives 5, 3
		// at 50 gives 1.
		int damageMultiplicated = (int)(damage * (_phaseData.percentajeDamage / 100f));
		if (critical) {
			PopUpEffectManager.Instance.PopUpEffect(PopUpEffectManager.CRIT_EFFECT, transform.position, damageMultiplicated);
		} else {
			PopUpEffectManager.Instance.PopUpEffect(PopUpEffectManager.DAMAGE_EFFECT, transform.position, damageMultiplicated);
		}

		HitEffect();
		SubstractLife(damageMultiplicated);
		_hit = true;
	}
	/// <summary>
	/// Hits the effect.
	/// </summary>
	public void HitEffect() {
		if (_hitController != null) {

			_hitController.ActivateHitEffect();
			// The extra shaders are only flashed alongside the body's own hit controller.
			if (_shaderHits != null && _shaderHits.Length > 1) {
				for (int i = 0; i < _shaderHits.Length; i++) {

					_shaderHits[i].ActivateHitEffect();
				}
			}
		}
	}
	public void ResetHitsEfect() {
		if (_hitController != null) {
			_hitController.ResetToNormal();

			if (_shaderHits != null && _shaderHits.Length > 1) {
				for (int i = 0; i < _shaderHits.Length; i++) {
					_shaderHits[i].ResetToNormal();
				}
			}
		}
	}
	public override void SubstractLife(int substract) {
		actualLife -= substract;
		UpdateLifeSlider();

		AudioPoolManager.Instance.PlayAudio(damageAudio);

		// Life fraction used both for the phase-two check and, through UpdateLifeSlider, for the
		// slider.
		float percentaje = actualLife / maxLife;

		// Only flags the change; InitPhaseTwo runs at the next StartLaugh or StartWaiting.
		if (percentaje <= percentajeChangePhase && _currentPhase == 1) {
			_initPhaseTwo = true;
		}

		// Death sequence: ends the level, stops the mouth and hand animations, disables both hand
		// controllers and plays the death effects.
		if (actualLife <= 0f) {
			StatsManager.Instance.AddEnemyKilled();

			GameManager.Instance.AddTimePlayed();

			DeleteAllBossStuff();

			GameManager.Instance.SetState(State.LevelCompleted);

			pnlBossLife.SetActive(false);

			PlayerManager.Instance.LevelBossCompleted();

			_animatorMouth.enabled = false;

			_leftHandManager.DisableAnimationHand();
			_rightHandManager.DisableAnimationHand();

			_leftHandManager.enabled = false;
			_rightHandManager.enabled = false;

			// Waiting state with no further StartWaiting call, so the boss stays idle while the
			// exit animation plays.
			_state = BossState.Waiting;

			if (ps_die != null) {
				ps_die.gameObject.SetActive(true);
				ps_die.Play();
			}

			LeanTween.alpha(fadePhase2, 0.7f, 1f).setDelay(3f);

			// EndDieAnim runs as the exit animation's callback and hides the boss and its hands.
			transform.parent.gameObject.GetComponent<BossEnterAnim>().ExitAnimation(EndDieAnim);
		}
	}

	void EndDieAnim() {
		GamePlayManager.Instance.LevelBossCompleted();
		gameObject.SetActive(false);
		leftHand.SetActive(false);
		rightHand.SetActive(false);
	}
	void DeleteAllBossStuff() {
	}
	protected override void UpdateLifeSlider() {
		sldLife.value = actualLife / maxLife;
	}
	#endregion
	/// <summary>
	/// Starts the second phase
	/// </summary>
	void InitPhaseTwo() {
		// The state is held at ChangingPhase, which Update ignores, until both fades finish; then
		// the saved state resumes.
		BossState previousState = _state;
		_state = BossState.ChangingPhase;

		_currentPhase = 2;
		_currentPhaseWeight = _secondPhaseWeight;
		_phaseData = secondPhaseData;
		LoadData();

		_cameraController.Shake(0.2f, 0.4f);

		// Fades the overlay in over 0.2 seconds, then out over 0.2, and only after that enables
		// the second-phase objects and behaviours.
		LeanTween.alpha(fadePhase2, 1f, 0.2f).setOnComplete(() => {

			LeanTween.alpha(fadePhase2, 0f, 0.2f).setOnComplete(() => {

				for (int i = 0; i < objectsToActivate.Length; i++) {
					objectsToActivate[i].SetActive(true);
				}


				for (int i = 0; i < monobehavioursToActivate.Length; i++) {
					monobehavioursToActivate[i].enabled = true;
				}

				ps_ChangePhase.Play();
				_state = previousState;
			});

		});


	}

	#region ANIMATION EVENTS
	#region MOUTH
	public void StartMouthLaughAnimation() {
		_animatorMouth.SetTrigger("Laugh");
	}
	public void StopLaughAnimation() {
		_animatorMouth.SetTrigger("Idle");
	}
	/// <summary>
	/// Laugh the specified timeLaughing.
	/// </summary>
	/// <param name="timeLaughing">Duration of the laugh. Used for the hands
	/// </param>
	public void Laugh(float timeLaughing = 0f) {
		// Mouth and both hands are marked busy; the hands laugh for the given time.
		mouthFree = false;
		leftHandFree = false;
		rightHandFree = false;

		_leftHandManager.StartLaughing(timeLaughing);
		_rightHandManager.StartLaughing(timeLaughing);

		_animatorMouth.SetTrigger("Laugh");
	}
	public void CreatBall() {
		mouthFree = false;

		_animatorMouth.SetTrigger("CreateBall");
	}
	#endregion

	public void LeftSmash() {
		leftHandFree = false;
		_leftHandManager.InitGoingTopAnimation();
	}
	public void RightSmash() {
		rightHandFree = false;
		_rightHandManager.InitGoingTopAnimation();
	}
	public void LeftGroundFire() {
		leftHandFree = false;
		_leftHandManager.StartGroundFireAttack();
		_leftHandManager.StartFireEffect();
	}

	public void RightGroundFire() {
		rightHandFree = false;
		_rightHandManager.StartGroundFireAttack();
		_rightHandManager.StartFireEffect();
	}
	public void DoubleGroundFire() {
		leftHandFree = false;
		rightHandFree = false;
		_leftHandManager.StartGroundFireAttack();
		_rightHandManager.StartGroundFireAttack();

		_leftHandManager.StartFireEffect();
		_rightHandManager.StartFireEffect();
	}
	public void CreateBigFireBall() {
		mouthFree = false;
		leftHandFree = false;
		rightHandFree = false;

		_leftHandManager.StartInvokeBigFire();
		_rightHandManager.StartInvokeBigFire();

		_leftHandManager.StartFireEffect();
		_rightHandManager.StartFireEffect();
	}

	public void SpawnCanons() {
		leftHandFree = false;
		rightHandFree = false;

		_leftHandManager.StartSpawnCanons();
		_rightHandManager.StartSpawnCanons();

		_leftHandManager.StartFireEffect();
		_rightHandManager.StartFireEffect();
	}

	public void BroFist() {
		leftHandFree = false;
		rightHandFree = false;
		_leftHandManager.StartBroFist();
		_rightHandManager.StartBroFist();
	}
	public void SetLeftHandFree() {
		leftHandFree = true;
	}
	public void SetRightHandFree() {
		rightHandFree = true;
	}
	public void SetMouthFree() {
		mouthFree = true;
	}


	/// <summary>
	/// Moves the crush particle system to the impact point before playing it.
	/// </summary>
	public void BroFristEffect(Vector3 pos) {
		ps_Crush.transform.position = pos;
		ps_Crush.Play();
	}
	#endregion

	#region GENERALS METHODS
	public bool IsChangingPhase() {
		if (_state == BossState.ChangingPhase) {
			return true;
		}

		return false;
	}
	#endregion

	#region SECOND PHASE Variables
	[Header("Init Second Phase Variables")]
	public GameObject[] objectsToActivate;
	public MonoBehaviour[] monobehavioursToActivate;
	#endregion

	/// <summary>
	/// Busy flags of the hands and mouth: cleared when a part starts an attack or a laugh, and set
	/// again by the free-setting animation-event methods.
	/// </summary>
	private bool leftHandFree;
	private bool rightHandFree;
	private bool mouthFree;
}
