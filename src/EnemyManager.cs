using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clase Enemigo donde se podran poner todas las variables que diferencien un enemigo de otro
/// </summary>
public class EnemyManager : Activable {
    [Header("Game designer variables")]
    public bool invincible;
    public float maxLife = 100f;
    protected float actualLife;
    [Tooltip( "girar el sprite eje X" )]
    public bool lookAtPlayer;
    public EnumAudios damageAudio;
    public Slider sldLife;
    public DestructibleValues values;
    public EnemyLevelsData levelValues;

    // Variable que nos marcará si hemos hitteado al personaje
    protected bool _hit;
    // Variable donde almacenaremos la direccion de nuestro push
    protected PushForce _pushForce;
    // Referencia al sprite renderer
    protected SpriteRenderer _spriteRenderer;
    //Referencia al Transform del player
    protected Transform _playerTransform;
    //Referencia al controlador de cámara
    protected CameraController _cameraController;
    //Referencia al controlador del shader del hit
    protected ShaderHitController _hitController;
    //Posicion inicial
    protected Vector3 _startPosition;
    //Referencia al game play manager
    private GamePlayManager _gamePlay;

    /// <summary>
    /// eventos que queremos relizar antes de ejecutar el primer frame
    /// </summary>
    protected void Start() {
        //Pillamos referencias de componentes
        _pushForce = GetComponent<PushForce>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _hitController = GetComponent<ShaderHitController>();
        _playerTransform = PlayerManager.Instance.transform;
        _cameraController = Camera.main.GetComponent<CameraController>();
        _startPosition = transform.position;
        _gamePlay = GamePlayManager.Instance;
    }

    /// <summary>
    /// Every re-enable restores full life and clears the death and hit flags, so pooled or
    /// respawned enemies start fresh.
    /// </summary>
    protected void OnEnable() {
        _playerTransform = PlayerManager.Instance.transform;
        actualLife = maxLife;
        isDeath = false;
        _hit = false;
        UpdateLifeSlider();

        if ( _hitController != null ) {
            _hitController.ResetToNormal();
        }
    }

    /// <summary>
    /// Restores life and the start position recorded in Start, then re-enables the object, which
    /// also runs OnEnable.
    /// </summary>
    public void Reset() {
        actualLife = maxLife;
        transform.position = _startPosition;
        gameObject.SetActive( true );
        UpdateLifeSlider();
    }

    /// <summary>
    /// EL enemigo mirará hacia player, mientras no esté en la posicion X
    /// </summary>
    protected virtual void LookAtPlayer() {
        // Flips only when lookAtPlayer is set and the player is to the left; otherwise the sprite
        // is always unflipped.
        if( lookAtPlayer && _playerTransform.position.x < transform.position.x ) {
            _spriteRenderer.flipX = true;
        }else {
            _spriteRenderer.flipX = false;
        }
    }

    /// <summary>
    /// evento que se ejecuta en cada frame
    /// </summary>
    private void Update() {
        if ( GameManager.Instance.GetState() != State.Game ) {
            return;
        }
    }

    /// <summary>
    /// evento que salta cuando colisiona con el arma
    /// </summary>
    /// <param name="damage">cantidad de daño que recibimos</param>
    public override bool CollidedWithSword( int damage, int directionOfPlayer, bool critical = false) {

        // The camera shakes even for invincible enemies, so every hit gives feedback.
        if( _cameraController ) {
            _cameraController.Shake(0.35f,0.1f);
        }
        if( invincible ) {
            return false;
        }

        // Returns true only when this hit left life at or below zero, letting the caller react to
        // a kill.
        ReceiveDamage( damage, directionOfPlayer, 1f, critical);

        if ( actualLife <= 0 ) {
            return true;
        }
        return false;
    }

    public virtual void ReceiveDamage( int damage, int directionOfPlayer, float multiplicator = 1f, bool critical = false ) {

        if (critical) {
            PopUpEffectManager.Instance.PopUpEffect(PopUpEffectManager.CRIT_EFFECT, transform.position, damage);
        }
        else {
            PopUpEffectManager.Instance.PopUpEffect(PopUpEffectManager.DAMAGE_EFFECT, transform.position, damage);
        }
        if ( _hitController != null ) {
            _hitController.ActivateHitEffect();
        }
        // Damage is subtracted after the popup and flash, so the effect still shows on the killing
        // blow.
        SubstractLife( damage );
        _hit = true;

        // No knockback on a killing hit, since the object is already disabled by Die.
        if( _pushForce && actualLife > 0 ) {
            _pushForce.Push(directionOfPlayer, multiplicator);
        }
    }

    public virtual void SubstractLife( int substract ) {
        actualLife -= substract;
        UpdateLifeSlider();
        // Exactly one of Die or OnHit runs per damage event.
        if( actualLife <= 0) {
            Die();
        } else {
            OnHit();
        }
    }
    public void AddLife( int add ) {
        actualLife += add;
        UpdateLifeSlider();
    }

    /// <summary>
    /// cuando estamos en la muerte del enemigo llamaremos a esta metodo para añadir puntos y matar al enemigo
    /// </summary>
    protected void Die() {
        Drop();
        if( sldLife != null ) {
            sldLife.gameObject.SetActive( false );
        }
        isDeath = true;
        itemData.destroyed = true;
        gameObject.SetActive(false);
        PopUpEffectManager.Instance.PopUpParticleSystem( PopUpEffectManager.PS_SMOKE, transform.position, false );
        OnDie();
    }

    public void Drop() {
        DropCollectablesManager.Instance.TryToDropWithValues(transform.position,
        values.probabilityMainDrop,
        values.probabilityPotion,
        values.probabilityPotionHealth,
        values.probabilityOneCoin, 
        values.probabilityTwoCoins,
        values.probabilityThreeCoins,
        values.stageOneCoinsMultiplier,
        values.stageTwoCoinsMultiplier,
        values.stageThreeCoinsMultiplier,
        values.stageOnePotionsMultiplier,
        values.stageTwoPotionsMultiplier,
        values.stageThreePotionsMultiplier);
    }

    protected virtual void OnDie() {

    }
    protected virtual void OnHit() {

    }

    protected virtual void UpdateLifeSlider() {
        if( sldLife != null ) {
            // The bar stays hidden at full life and appears only once the enemy is damaged; its
            // value is the fraction of life left.
            if( actualLife >= maxLife ) {
                sldLife.gameObject.SetActive( false );
            }else {
                if( !sldLife.gameObject.activeInHierarchy ) {
                    sldLife.gameObject.SetActive( true );
                }
                sldLife.value = actualLife / maxLife;
            }
        }
    }
}
