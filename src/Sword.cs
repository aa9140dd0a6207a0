/*
 * Drives the player's sword attack as a timed state machine in Update. A key press starts a short
 * preswing, then a swing lasting the player's attackSpeed, during which Attack deals damage once
 * to everything the trigger collider currently holds. OnTriggerEnter2D and OnTriggerExit2D keep
 * that list of Activable targets; Hit applies normal or critical damage, life and mana steal on
 * enemies and particles, and drops targets that die. Reset ends the swing and applies any sprite
 * flip requested with SetDirectionWhenEnded. Nothing runs unless GameManager is in State.Game.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sword : MonoBehaviour {

    [Header("Programer variables")]
    private PlayerManager _player;
    private BoxCollider2D _collider;
    private CameraController _cameraController;
    public EnumAudios audioSwing;
    public EnumAudios preSwing;
    public EnumAudios audioHit;
    private Vector3 _localPositionRight;
    private Vector3 _localPositionRLeft;
    private bool _isPreswinging;
    private bool _isSwinging;
    private bool _isAttacking;
    private float _timerSwing;
    private float _timerAttack;
    private float _timeAttack;
	private float _timePreswing;
    public float _tiempoPreswing = 0.1f;
    private float _timeToActivate;
    private int _directionWhenEnded;
    private int _directionSwordHit;
    private int _enemiesLayer;
    private bool _keyK;

    public Vector3 posPS_hit;
    public Vector3 posPS_destroy;

    /// <summary>
    /// Activables that are inside the trigger and not dead; Hit removes the ones it kills.
    /// </summary>
    private List<Activable> posibleHits = new List<Activable>();

    [Header("Percentages")]
    [Range(0, 100)]
    public float activatePercentaje = 50; //Porcentaje en el que la animación se activa
    [Range(0, 100)]
    public float atackPercentaje = 10;


    private void Awake() {
        _localPositionRight = transform.localPosition;
        // The left position mirrors the right one on x.
        _localPositionRLeft = new Vector3(-_localPositionRight.x, _localPositionRight.y, _localPositionRight.z);
    }

    // Use this for initialization
    void Start () {
        _player = SemiSingleton<PlayerManager>.Instance;
        _collider = GetComponent<BoxCollider2D>();
        _timerSwing = _timerAttack = 0;
        _isSwinging = _isAttacking = false;
        _isPreswinging = false;
        _enemiesLayer = LayerMask.NameToLayer("Enemigos");
        _cameraController = Camera.main.GetComponent<CameraController>();
        
        // Attack window as a share of attackSpeed: 0.5 s at 10% is 0.05 s.
        _timeAttack = _player.statsTemp.attackSpeed * (atackPercentaje/100);
        // A value of 0 makes the attack land on the first swinging frame.
        _timeToActivate = 0;
    }

	// Update is called once per frame
	void Update () {
        if (Singleton<GameManager>.Instance.GetState() != State.Game) {
			return;
		}	

        if(_isPreswinging){
			_timePreswing += Time.deltaTime;
			// After _tiempoPreswing seconds (0.1 by default) the real swing begins.
			if(_timePreswing >= _tiempoPreswing){
				_isPreswinging = false;
				_isSwinging = true;
			}
		}else if (_isSwinging) {
            //SWINGING
            
            _timerSwing += Time.deltaTime;

            // If the swing is shorter than the activation time and no attack has happened yet, it
            // still attacks once before resetting.
            if (_timerSwing >= _player.statsTemp.attackSpeed) {
                if(_player.statsTemp.attackSpeed < _timeToActivate && !_isAttacking) {
                    //Attack if the swing end but we missed the activation
                    Attack();
                }

                //REST
                Reset();
            } else if (_timerSwing >= _timeToActivate && !_isAttacking) {
                //ATACKING 
                Attack();
            }
        } else if (_isAttacking) {
            //ATACKING
            _timerAttack += Time.deltaTime;
            if(_timerAttack >= _timeAttack) {
                _isAttacking = false;
            }
        } else {
            // A new swing starts only when no phase is running.
            if(Input.GetKeyDown(KeyCode.K) || Input.GetKeyDown(KeyCode.Joystick1Button2)) {
                //SWINGING
				
                Swing();
            }
        }
	}

    private void Hit() {
        bool dead = false;
        // A slash counts as successful only when something is in reach; otherwise nothing else
        // happens.
        if (posibleHits.Count > 0) {
            SemiSingleton<StatsManager>.Instance.AddSuccessfulSlash();
        } else {
            return;
        }
        // Walks backwards so RemoveAt doesn't skip the next entry.
        for (var i = posibleHits.Count - 1; i >= 0; i--) {
            if (posibleHits[i].isDeath) {
                posibleHits.RemoveAt(i);
            } else {
                var rand = Random.value;
                int damage;
                bool isCritical = false;
                // Random.value is between 0 and 1, so criticalChance acts as a probability: 0.2
                // gives about one crit in five. Crit damage rounds up, so 7 × 1.5 = 10.5 gives 11.
                if (rand <= _player.statsTemp.criticalChance) {
                    damage = Mathf.CeilToInt(_player.statsTemp.attackDamage * _player.statsTemp.criticalDamage);
                    isCritical = true;
                    SemiSingleton<StatsManager>.Instance.UpdateMaxCritical(damage);
                } else {
                    damage = _player.statsTemp.attackDamage;
                }
                dead = posibleHits[i].CollidedWithSword(damage, _directionSwordHit, isCritical);

                // Life and mana steal apply only to objects on the Enemigos layer; each active
                // item adds its own share, rounded up, so 15 damage at 0.1 restores 2.
                if (posibleHits[i].gameObject.layer == _enemiesLayer) {
                    var inventoryMngr = SemiSingleton<InventoryManager>.Instance;
                    //vampirismo
                    if (inventoryMngr.GetVampirismActive()) {
                        int recoverAmount = Mathf.CeilToInt(damage * inventoryMngr.GetVampirism().lifeRecoveryPercOnHit);
                        _player.AddLife(recoverAmount);
                    }

                    //bloodsucker
                    if (inventoryMngr.GetBloodsuckerActive()) {
                        int recoverAmount = Mathf.CeilToInt(damage * inventoryMngr.GetBloodsucker().lifeRecoveryPercOnHit);
                        _player.AddLife(recoverAmount);
                    }

                    //soulsucker
                    if (inventoryMngr.GetSoulsuckerActive()) {
                        int recoverAmount = Mathf.CeilToInt(damage * inventoryMngr.GetSoulsucker().manaRecoveryPercOnHit);
                        _player.AddMana(recoverAmount);
                    }
                }

                if (dead) {
                    // Killed targets are marked dead, so the trigger exit leaves them alone and
                    // they aren't hit again.
                    SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_DESTROYHIT, posibleHits[i].gameObject.transform.position, false);
                    posibleHits[i].isDeath = true;
                    posibleHits.RemoveAt(i);
                } else {
                    SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_SMALLHIT, posibleHits[i].gameObject.transform.position, true);
                }
            }
        }
        
    }

    private void OnTriggerEnter2D(Collider2D other) {
        Activable _activable = other.GetComponent<Activable>();
        if(_activable) {
            if (!_activable.isDeath) {
                posibleHits.Add(_activable);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        Activable aux = other.GetComponent<Activable>();
        if (aux) {
            // Dead targets are left to Hit, which removes them.
            if (posibleHits.Count > 0 && !aux.isDeath) {
                posibleHits.Remove(aux);
            }
        }
    }

    public void CleanHits() {
        posibleHits.Clear();
    }

    public void ChangeDirection( int direction) {
        // 1 means right; any other value uses the mirrored position.
        if (direction == 1) {
            transform.localPosition = _localPositionRight;
        } else {
            transform.localPosition = _localPositionRLeft;
        }
    }

    public void Swing() {
		SemiSingleton<StatsManager>.Instance.AddPerformSlash();
        _player.SetLevitation(true);
        _isSwinging = false;
        _isPreswinging = true;
		// The direction is fixed at the start of the swing and passed to every target hit.
		_directionSwordHit = _player.GetDirection();

        Singleton<AudioPoolManager>.Instance.PlayAudio(preSwing);
    }

    private void Reset() {
        _isSwinging = false;
        _isAttacking = false;
		_isPreswinging = false;
        _timerSwing = 0;
		_timePreswing = 0;
        _timerAttack = 0;
        // 0 means no flip was requested during the swing.
        if (_directionWhenEnded != 0) {
            _player.FlipSprite(_directionWhenEnded);
        }
        _directionWhenEnded = 0;
    }

    private void Attack() {
        _isAttacking = true;
        Hit();
        Singleton<AudioPoolManager>.Instance.PlayAudio(audioSwing);
        if (_cameraController) {
            _cameraController.Shake(0.07f, 0.05f);
        }
        
    }

    public void CancelSwing() {
        Reset();
    }

    public bool GetIsSwinging() {
        return _isSwinging;
    }

	public bool GetIsPreswinging() {
        return _isPreswinging;
    }

    public float GetAttackSpeed() {
        return _player.statsTemp.attackSpeed;
    }

    public float GetTiempoPreswing() {
        return _tiempoPreswing;
    }

    public void SetDirectionWhenEnded(int direction) {
        _directionWhenEnded = direction;
    }
}
