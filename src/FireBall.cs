/*
 * Launches a projectile from the player. One of the two init methods places it at an offset from
 * the player, mirrors that offset to the player's facing, sets its Rigidbody2D velocity and starts
 * a timer. The projectile always ends by deactivating its GameObject: on its first collision,
 * where objects on the Enemigos layer with an EnemyManager take damage, or when timeToDestroy runs
 * out.
 */
using UnityEngine;
using System.Collections;

public class FireBall : MonoBehaviour
{
    #region InspectorVariables
    public float timeToDestroy = 10f;

    public EnumAudios explosionAudio;
    #endregion
    #region PrivateVariables
    private SpriteRenderer _spriteRenderer;
    private Rigidbody2D _rb;

    private float movementSpeed;
    private int damageDone;

    private int _enemiesLayer;
    #endregion

    #region PublicMethods
    public void Init(float speed, int damage, Vector3 initialPos)
    {
        movementSpeed = speed;
        damageDone = damage;
        transform.position = SemiSingleton<PlayerManager>.Instance.transform.position + initialPos;
        transform.rotation = Quaternion.identity;

        _spriteRenderer = GetComponent<SpriteRenderer>();
        _rb = GetComponent<Rigidbody2D>();

        // Facing left (-1) mirrors the shot horizontally. y is negated before subtracting, so
        // offset (1, 0.5, 0) from a player at the origin lands at (-1, 0.5) instead of (1, 0.5),
        // and the speed becomes negative.
        if (SemiSingleton<PlayerManager>.Instance.GetDirection() == -1)
        {
            movementSpeed *= -1;
            initialPos.y *= -1f;
            transform.position = SemiSingleton<PlayerManager>.Instance.transform.position - initialPos;
            _spriteRenderer.flipX = true;
        }
        else
        {
            _spriteRenderer.flipX = false;
        }

        _rb.velocity = new Vector2(movementSpeed, 0);
        _enemiesLayer = LayerMask.NameToLayer("Enemigos");
        StartCoroutine(WaitAndDestroy());
    }

    public void InitWithDirection(float speed, int damage, Vector3 initialPos, float rotationAngles)
    {
        movementSpeed = speed;
        damageDone = damage;
        transform.position = SemiSingleton<PlayerManager>.Instance.transform.position + initialPos;
        transform.rotation = Quaternion.identity;

        _spriteRenderer = GetComponent<SpriteRenderer>();
        _rb = GetComponent<Rigidbody2D>();

        // This uses the same mirroring as Init. The negated speed also scales the rotated
        // direction below, so at 30 degrees and speed 10 a left-facing shot gets a velocity of
        // about (-8.66, -5).
        if (SemiSingleton<PlayerManager>.Instance.GetDirection() == -1)
        {
            movementSpeed *= -1;
            initialPos.y *= -1f;
            transform.position = SemiSingleton<PlayerManager>.Instance.transform.position - initialPos;
            _spriteRenderer.flipX = true;
        }
        else
        {
            _spriteRenderer.flipX = false;
        }

        _enemiesLayer = LayerMask.NameToLayer("Enemigos");

        //Rota en los ejes
        transform.Rotate(Vector3.forward * rotationAngles);

        //Calcular direccion
        Vector3 direction = Quaternion.Euler(0, 0, rotationAngles) * Vector3.right;

        //Asignar la velocidad en esa direccion
        _rb.velocity = direction * movementSpeed;


        StartCoroutine(WaitAndDestroy());
    }


    #endregion
    #region NormalUnityMethods
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.layer == _enemiesLayer)
        {
            EnemyManager enemy = other.gameObject.GetComponent<EnemyManager>();
            if (enemy)
            {
                // Knockback direction follows the horizontal velocity; zero or negative x gives
                // -1.
                int dir = _rb.velocity.x > 0 ? 1:-1;
                enemy.ReceiveDamage(damageDone, dir, 1f, false);
                Camera.main.GetComponent<CameraController>().Shake(0.35f, 0.1f);
            }
        }
        // Every collision, with an enemy or not, spawns the explosion effect, hides the fireball
        // and plays explosionAudio.
        SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_BALL_EXPLOSION, gameObject.transform.position, false);
        gameObject.SetActive(false);
        Singleton<AudioPoolManager>.Instance.PlayAudio(explosionAudio);
    }

    #endregion
    #region PrivateMethods
    /// <summary>
    /// Deactivating a GameObject stops its coroutines, so a fireball that has already collided
    /// never reaches the line after the wait.
    /// </summary>
    private IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(timeToDestroy);
        this.gameObject.SetActive(false);
    }
    #endregion
}
