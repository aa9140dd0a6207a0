/*
 * Drives a final-boss mouth that fires pooled fireballs in three patterns: full rings, alternating
 * half rings and a one-by-one spiral. A Start method arms a pattern. Update then steps it on a
 * timer until its count runs out, while the mouth sprite shrinks linearly toward zero. When the
 * pattern ends, the sprite is hidden and the finalBoss is told the attack ended after 1.5 s. Each
 * shot takes a projectile from ObjectPoolManager and initializes it with shared speed and damage.
 */
using UnityEngine;



public class MouthSpawner : MonoBehaviour
{
    public Transform spawnPoint;
    public FinalBoss finalBoss;
    public float timeBetweenShoots;
    /// <summary>
    /// Three separate intervals: time between spiral shots, between full rings, and between
    /// alternating half rings.
    /// </summary>
    public float timeBetweenRounds;
    public float timeBetweenInverseRounds;
    public int damageMouthProjectile;

    private float _currentTime;
    public int shootsInCircle;
    private int _numberOfRounds;
    private int _numberOfShoots;
    private float _angleBetweenShoots;
    private int _currentRound;
    private int _currentShoot;
    public float projectileSpeed;
    private SpawnType _spawnType;
    private bool _activated;
    /// <summary>
    /// Flips after each half ring to pick which shot indices fire. It is not reset by
    /// StartSpawnCircleInverse, so a new attack continues the alternation.
    /// </summary>
    private bool _odd;


    // Start is called before the first frame update
    void Start()
    {
        _currentTime = 0;

        // For example, shootsInCircle 12 gives 30° per shot. It is computed once, so changing
        // shootsInCircle later has no effect on the angle.
        _angleBetweenShoots = (360f / shootsInCircle); //divide the circle in parts of X (shootsInCircle)
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing happens until a StartSpawn method sets _activated. Each pattern clears it again
        // when finished.
        if (_activated)
        {
            switch (_spawnType)
            {
                case SpawnType.Circle:
                    UpdateCircle();
                    break;

                case SpawnType.Spiral:
                    UpdateSpiral();
                    break;

                case SpawnType.CircleInverse:
                    UpdateCircleInverse();
                    break;
            }
        }

    }

    private void UpdateCircle()
    {
        _currentTime += Time.deltaTime;
        // The first ring fires one interval after the start, not immediately.
        if (_currentTime > timeBetweenRounds)
        {
            _currentTime = 0;

            SpawnCircle();

            _currentRound++;
            if (_currentRound >= _numberOfRounds)
            {
                _activated = false;
                spawnPoint.localScale = new Vector3(0, 0, 0);
                spawnPoint.GetComponent<SpriteRenderer>().enabled = false;
                // The method is invoked by its string name, so renaming EndAttack would silently
                // stop this call.
                Invoke("EndAttack", 1.5f);
            }
            else
            {
                // The mouth shrinks as rounds pass. For example, with 5 rounds, after round 2 the
                // scale is 1 - 2/5 = 0.6.
                float pctChange = (float)_currentRound / _numberOfRounds;
                //reverse pctChange
                pctChange = 1 - pctChange;
                spawnPoint.localScale = new Vector3(pctChange, pctChange, 1);
            }
        }
    }

    private void UpdateCircleInverse()
    {
        _currentTime += Time.deltaTime;
        if (_currentTime > timeBetweenInverseRounds)
        {
            _currentTime = 0;

            // Fires only the even or only the odd indices each round, so consecutive rounds fill
            // each other's gaps.
            if (_odd)
            {
                SpawnCircleInverse(0);
                _odd = false;
            }
            else
            {
                SpawnCircleInverse(1);
                _odd = true;
            }

            _currentRound++;
            if (_currentRound >= _numberOfRounds)
            {
                _activated = false;
                spawnPoint.localScale = new Vector3(0, 0, 0);
                spawnPoint.GetComponent<SpriteRenderer>().enabled = false;
                Invoke("EndAttack", 1.5f);
            }
            else
            {
                float pctChange = (float)_currentRound / _numberOfRounds;
                //reverse pctChange
                pctChange = 1 - pctChange;
                spawnPoint.localScale = new Vector3(pctChange, pctChange, 1);
            }
        }
    }

    private void UpdateSpiral()
    {
        _currentTime += Time.deltaTime;
        if (_currentTime > timeBetweenShoots)
        {
            _currentTime = 0;

            // Each shot turns one step further. With 30° steps, 32 shots cover 960°, about 2.7
            // turns.
            float angleBetweenShootsSpiral = _currentShoot * _angleBetweenShoots;
            Quaternion angle = Quaternion.Euler(0, 0, angleBetweenShootsSpiral);
            // The projectile is rotated 90° more than its travel angle, which lines up the sprite
            // with the direction (0,1,0) rotated by the angle.
            Quaternion rotation = Quaternion.Euler(0, 0, angleBetweenShootsSpiral + 90);


            //calculates the initial point of the projectile of each loop
            Vector3 directionForProjectile = angle * new Vector3(0, 1, 0);
            GameObject objProjectile = ObjectPoolManager.Instance.ActivateFireBallBoss(spawnPoint.position, rotation);
            FireProjectile projectile = objProjectile.GetComponent<FireProjectile>();


            projectile.Init(directionForProjectile, projectileSpeed, damageMouthProjectile, spawnPoint.position);

            _currentShoot++;
            if (_currentShoot >= _numberOfShoots)
            {
                _activated = false;
                spawnPoint.localScale = new Vector3(0, 0, 0);
                spawnPoint.GetComponent<SpriteRenderer>().enabled = false;
                Invoke("EndAttack", 1.5f);
            }
            else
            {
                float pctChange = (float)_currentShoot / _numberOfShoots;
                //reverse pctChange
                pctChange = 1 - pctChange;
                spawnPoint.localScale = new Vector3(pctChange, pctChange, 1);

            }

        }
    }

    /// <summary>
    /// Rounds must be at least 1. The pattern stops once the count is reached, checked after each
    /// spawn.
    /// </summary>
    public void StartSpawnCircle(int rounds)
    {
        _numberOfRounds = rounds;

        _spawnType = SpawnType.Circle;
        _currentRound = 0;
        _activated = true;
        _currentTime = 0;
    }

    public void StartSpawnCircleInverse(int rounds)
    {
        _numberOfRounds = rounds;

        _spawnType = SpawnType.CircleInverse;
        _currentRound = 0;
        _activated = true;
        _currentTime = 0;
    }

    public void StartSpawnSpiral(int shoots)
    {
        _numberOfShoots = shoots;

        _spawnType = SpawnType.Spiral;
        _currentShoot = 0;
        _activated = true;
        _currentTime = 0;

    }

    private void SpawnCircle()
    {
        // An angle of 0 fires straight up, and increasing angles go counter-clockwise around the z
        // axis.
        for (int i = 0; i < shootsInCircle; i++)
        {
            //angle for the current pojectile
            float angle = i * _angleBetweenShoots;

            //rotation of the spawner and the initial angle of the projectile
            Quaternion angleRot = Quaternion.Euler(0, 0, angle);
            Quaternion rotation = Quaternion.Euler(0, 0, angle + 90);

            //calculates the initial point of the projectile of each loop
            Vector3 directionForProjectile = angleRot * new Vector3(0, 1, 0);
            GameObject objProjectile = ObjectPoolManager.Instance.ActivateFireBallBoss(spawnPoint.position, rotation);
            FireProjectile projectile = objProjectile.GetComponent<FireProjectile>();

            projectile.Init(directionForProjectile, projectileSpeed, damageMouthProjectile, spawnPoint.position);
        }
    }

    private void SpawnCircleInverse(int value)
    {
        for (int i = 0; i < shootsInCircle; i++)
        {
            // value 0 selects even indices and value 1 selects odd ones. An odd shootsInCircle
            // makes the even set one shot larger.
            if (i % 2 == value)
            {
                //angle for the current pojectile
                float angle = i * _angleBetweenShoots;

                //rotation of the spawner and the initial angle of the projectile
                Quaternion angleRot = Quaternion.Euler(0, 0, angle);
                Quaternion rotation = Quaternion.Euler(0, 0, angle + 90);

                //calculates the initial point of the projectile of each loop
                Vector3 directionForProjectile = angleRot * new Vector3(0, 1, 0);
                GameObject objProjectile = ObjectPoolManager.Instance.ActivateFireBallBoss(spawnPoint.position, rotation);
                FireProjectile projectile = objProjectile.GetComponent<FireProjectile>();

                projectile.Init(directionForProjectile, projectileSpeed, damageMouthProjectile, spawnPoint.position);
            }
        }
    }

    public void RandomAttack()
    {
        // The integer Random.Range excludes the upper bound, so each of the three patterns has a
        // one-in-three chance.
        int attack = Random.Range(0, 3);
        if(attack == 0) {
            StartSpawnCircle(5);
        }
        else if(attack == 1) {
            StartSpawnCircleInverse(8);
        }
        else {
            StartSpawnSpiral(32);
        }
    }

    /// <summary>
    /// Reached only through the delayed Invoke at the end of a pattern.
    /// </summary>
    private void EndAttack()
    {
        finalBoss.EndAttack();
        finalBoss.StopLaughAnimation();
    }

    public void ScaleMouthUp()
    {
        // Both mouth tweens take 1.66 s and scale the spawn point object to full size or to
        // nothing.
        LeanTween.scale(spawnPoint.gameObject, new Vector3(1, 1, 1), 1.66f);
    }

    public void ScaleMouthDown()
    {
        LeanTween.scale(spawnPoint.gameObject, new Vector3(0, 0, 0), 1.66f);
    }
}
