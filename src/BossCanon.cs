/*
 * Fires a set number of pooled fireballs at the player, one every timeBetweenShoots seconds while
 * active is set and the game state is Game. It shrinks after each shot and deactivates itself
 * after the last one. OnEnable resets the counters and clears active, so something else must set
 * active to start firing.
 */
using UnityEngine;

public class BossCanon : MonoBehaviour {
    public bool active;
    //Variables para los Shots
    public int numberOfShoots;
    int _currentNumberOfShoots;

    public float timeBetweenShoots;
    float _currentTime;

    [Header( "Main Properties" )]
    public float speedCanon = 3f;
    public int damage = 10;

    Vector3 _direction = new Vector3( 0, 1, 0 );
    Transform _objective;

    //Referenciar
    public ParticleSystem ps_BossCanon;

    public float fireSpawnerSize;

    void Start() {
        _objective = PlayerManager.Instance.transform;
        _direction = transform.rotation * _direction;
        active = false;
    }

    void OnEnable() {
        if ( _objective == null ) {
            _objective = PlayerManager.Instance.transform;
        }
        _currentNumberOfShoots = 0;
        _currentTime = 0;

        active = false;
    }

    void Update() {
        if ( GameManager.Instance.GetState() != State.Game || !active) {
            return;
        }

        _currentTime += Time.deltaTime;

        // The check is strictly greater than, and the timer resets to 0, so any time beyond the
        // interval is lost.
        if ( _currentTime > timeBetweenShoots ) {
            _currentTime = 0;
            _currentNumberOfShoots++;
            SpawnFireProjectile();

            if ( _currentNumberOfShoots >= numberOfShoots ) {
                gameObject.SetActive( false );
            }
            else {
                // Scale falls linearly with shots fired: with 4 shots and a size of 2, after the
                // first shot tmp is 0.75 and the scale is 1.5.
                float tmp = 1 - ( ( float ) _currentNumberOfShoots / ( float ) numberOfShoots );
                transform.localScale = new Vector3( tmp * fireSpawnerSize, tmp * fireSpawnerSize, 1 );
            }
        }

    }

    void SpawnFireProjectile() {
        GameObject tmpGO = null;

        _direction = ( _objective.position - transform.position ).normalized;
        // Converts the aim direction into a Z-axis rotation in degrees for the pooled projectile.
        float angle = Mathf.Atan2( _direction.y, _direction.x ) * Mathf.Rad2Deg;
        Quaternion rotation = Quaternion.Euler( 0, 0, angle );

        tmpGO = ObjectPoolManager.Instance.ActivateFireBallBoss( transform.position, rotation );
        tmpGO.GetComponent<FireProjectile>().Init( _direction.normalized, speedCanon, damage, transform.position );
    }
}
