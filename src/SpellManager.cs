using UnityEngine;

/// <summary>
/// Moves between idle, casting for timeToCast seconds, and cooldown for timeCooldown seconds. Only
/// one timer is used, and it resets to 0 at each change.
/// </summary>
public class SpellManager : MonoBehaviour
{
    [Header("Game Design variables")]
    public EnumAudios castFireballAudio;
    public EnumAudios castSpellAudio;

    [Header("Programer variables")]
    public ParticleSystem ps_magic;

    private bool _isCasting;
    private bool _isInCooldown;
    private float _timerSpell;
    //PlayerManager PLAYER
    private PlayerManager _player;
    private InventoryManager _inventory;

    private CameraController cameraController;

    // Start is called before the first frame update
    void Start()
    {
        _timerSpell = 0;
        _isInCooldown = false;
        _isCasting = false;
        _player = SemiSingleton<PlayerManager>.Instance;
        _inventory = SemiSingleton<InventoryManager>.Instance;
        cameraController = Camera.main.GetComponent<CameraController>();
    }

    // Update is called once per frame
    void Update()
    {
        //Sólo si __ESTADO JUEGO__
        if (Singleton<GameManager>.Instance.GetState() != State.Game) return;

        //Si el player ha muerto, no castea magias
        if (_player.GetIsDead()) return;

        //Si se está casteando la magia...
        if (_isCasting)
        {
            _timerSpell += Time.deltaTime;

            //Si se termina la fase de casteo de magia
            if (_timerSpell >= _inventory.equippedSpell.timeToCast)
            {
                _timerSpell = 0;
                _isInCooldown = true;

                //LANZAMIENTO DE RAYO
                _player.SubstractMana(_inventory.equippedSpell.GetRealManaCost());
                _player.SubstractLife(_inventory.equippedSpell.GetRealLifeCost(), true);
                _inventory.equippedSpell.CastSpell();

                _isCasting = false;
            }
        }
        else if (_isInCooldown)//Si está esperando a recibir magia de nuevo
        {
            _timerSpell += Time.deltaTime;

            //Si se termina el enfriamiento
            if (_timerSpell >= _inventory.equippedSpell.timeCooldown)
            {
                _timerSpell = 0;
                _isInCooldown = false;
            }
        }
        else if (Input.GetKeyDown(KeyCode.L) || Input.GetKeyDown(KeyCode.Joystick1Button3)) //Presionar botón para castear
        {
            TryCastSpell();
        }
    }

    /// <summary>
    /// Inicializa el sistema de casteo para lanzar un hechizo.
    /// </summary>
    public void TryCastSpell()
    {
        //El jugador puede castear si puede castear y no está casteando otra cosa y no está atacando
        if (!_isCasting && !_isInCooldown && !_player.sword.GetIsSwinging() &&
            _inventory.equippedSpell.CanCastSpell())
        {
            _player.SetLevitation(true);
            ps_magic.Play();
            _isCasting = true;
            _player.customControls.CoolDownMagic();

            // Test casts do not count in the stats and do not shake the camera.
            if (!_player.inTesting)
            {
                SemiSingleton<StatsManager>.Instance.AddSpellCast();
                if (cameraController)
                {
                    cameraController.Shake(0.15f, 0.1f);
                }
            }

            if (_inventory.equippedSpell.type == PowerType.Fireball || _inventory.equippedSpell.type == PowerType.FireballArc)
            {
                Singleton<AudioPoolManager>.Instance.PlayAudio(castFireballAudio);
            }
            else
            {
                Singleton<AudioPoolManager>.Instance.PlayAudio(castSpellAudio);
            }

            
        }
    }

    public bool GetIsInCooldown()
    {
        return _isInCooldown;
    }

    public bool GetIsCasting()
    {
        return _isCasting;
    }
}
