/*
 * Keeps preallocated pools of floating number texts and particle systems and reuses their entries
 * round robin. The public static constants are indexes into pools and ps_pools, so the order of
 * those arrays must match them. LoadPool builds the pools, either from Awake when autoload is set
 * or when called later, and must run before PopUpEffect or PopUpParticleSystem, which index the
 * arrays it creates. Each show places, activates and plays one entry, then advances that pool's
 * counter and wraps it to 0.
 */
using System.Text;
using TMPro;
using UnityEngine;

public class PopUpEffectManager : SemiSingleton<PopUpEffectManager>
{
    /// <summary>
    /// If set, Awake builds the pools at once.
    /// </summary>
    public bool autoload;
    public GameObject enemyDamagePrefab;
    public GameObject healPrefab;
    public static int DAMAGE_EFFECT=0;
    public static int HEAL_EFFECT=1;
    public static int CRIT_EFFECT=2;
    public static int DAMAGE_EFFECT_PLAYER = 3;
    public static int MANA_EFFECT = 4;

    public static int PS_SMALLHIT = 0;
    public static int PS_DESTROYHIT = 1;
    public static int PS_SMOKE = 2;
    public static int PS_BALL_EXPLOSION=3;
    public static int PS_BALLGHOST_EXPLOSION = 4;
    public static int PS_ARROWHIT = 5;
    public static int PS_GOLD = 6;
    public static int PS_POTIONMANA = 7;
    public static int PS_POTIONHEALT = 8;
    public static int PS_BOSSBALL_SMALL = 9;
    public static int PS_BOSSBALL_BIG = 10;
    public static int PS_PIECES_ARCHER1 = 11;
    public static int PS_PIECES_ARCHER2 = 12;
    public static int PS_PIECES_ARCHER3 = 13;
    public static int PS_PIECES_ZOMBIE1 = 14;
    public static int PS_PIECES_ZOMBIE2 = 15;
    public static int PS_PIECES_ZOMBIE3 = 16;
    public static int PS_PIECES_SPEARMAN1 = 17;
    public static int PS_PIECES_SPEARMAN2 = 18;
    public static int PS_PIECES_SPEARMAN3 = 19;
    public static int PS_PIECES_KNIGHT1 = 20;
    public static int PS_PIECES_KNIGHT2 = 21;
    public static int PS_PIECES_KNIGHT3 = 22;
    public static int PS_PIECES_KNIGHTRETARD1 = 23;
    public static int PS_PIECES_KNIGHTRETARD2 = 24;
    public static int PS_PIECES_KNIGHTRETARD3 = 25;
    public static int PS_PIECES_CANON = 26;
    public static int PS_PIECES_BOX = 27;
    public static int PS_PIECES_METAL = 28;
    public static int PS_PIECES_BARREL = 29;
    public static int PS_POTIONPURPLE = 30;

    

    [SerializeField]
    EffectForPool[] pools;
    [SerializeField]
    PS_EffectForPool[] ps_pools;
    bool _isPoolLoaded;

    private void Awake()
    {
        base.Awake();
        _isPoolLoaded = false;
        if (autoload)
            LoadPool();
    }

    public void LoadPool()
    {
        _isPoolLoaded = true;
        for (int i = 0; i < pools.Length; i++)
        {
            // Each text pool is allocated and filled with instances that start inactive.
            pools[i].pool = new TextMeshPro[pools[i].poolSize];

            for (int j = 0; j < pools[i].poolSize; j++)
            {
                GameObject GO = Instantiate(pools[i].prefab, transform);
                pools[i].pool[j] = GO.GetComponent<TextMeshPro>();

                GO.SetActive(false);
            }
        }

        for (int i = 0; i < ps_pools.Length; i++)
        {
            ps_pools[i].pool = new ParticleSystem[ps_pools[i].poolSize];

            for (int j = 0; j < ps_pools[i].poolSize; j++)
            {
                // Particle objects are created far off-screen at (-100, -100).
                GameObject GO = Instantiate(ps_pools[i].prefab, new Vector3(-100f, -100f, 0f), Quaternion.identity, transform);
                ps_pools[i].pool[j] = GO.GetComponent<ParticleSystem>();

                GO.SetActive(false);
            }
        }

        // Every particle system is switched on and played once off-screen, and every text slot is
        // shown once at the same spot.
        for (int i = 0; i < ps_pools.Length; i++)
        {
            for (int j = 0; j < ps_pools[i].poolSize; j++)
            {
                ps_pools[i].pool[j].gameObject.SetActive(true);
                ps_pools[i].pool[j].Play();
            }
        }

        for (int i = 0; i < pools.Length; i++)
        {
            for (int j = 0; j < pools[i].poolSize; j++)
            {
                // One call per slot, so each counter wraps back to 0 after poolSize calls; in
                // testing mode PopUpEffect returns early and nothing is shown.
                PopUpEffect(i, new Vector3(-100f, -100f, 0f), 123);
            }
        }
    }


    private void Update()
    {
    }

    public void PopUpEffect(int effect, Vector3 pos, int value)
    {
        // Nothing is shown while the player is in testing mode.
        if (PlayerManager.Instance.inTesting)
            return;

        // The same random offset goes to x and y, so the text lands 0.7 to 1.7 above pos and up to
        // 0.5 sideways, along a diagonal.
        float offset = Random.Range(-0.5f, 0.5f);
        pools[effect].pool[pools[effect].cont].transform.localPosition = pos + new Vector3(offset, 1.2f + offset, 0f);
        StringBuilder sb = new StringBuilder(5);
        // Only mana gains get a "+" prefix; the other effects show the raw number.
        if (effect == MANA_EFFECT && value>0)
            sb.Append("+");
        sb.Append(value);
        pools[effect].pool[pools[effect].cont].text = sb.ToString();
        pools[effect].pool[pools[effect].cont].gameObject.SetActive(true);
        // Round robin: with poolSize 4, slot 3 is used and cont wraps to 0, so the oldest entry is
        // reused even if it is still showing.
        pools[effect].cont++;
        if (pools[effect].cont >= pools[effect].poolSize)
            pools[effect].cont = 0;
    }

    public void PopUpParticleSystem(int ps, Vector3 pos, bool random = false)
    {
        float offset = 0f;
        // The random offset only shifts x, by up to 0.5 either way.
        if (random)
            offset = Random.Range(-0.5f, 0.5f);

        ps_pools[ps].pool[ps_pools[ps].cont].transform.localPosition = pos + new Vector3(offset, 0f, 0f);
        // Clear drops particles left over from the slot's previous use before it plays again.
        ps_pools[ps].pool[ps_pools[ps].cont].Clear();
        ps_pools[ps].pool[ps_pools[ps].cont].gameObject.SetActive(true);
        ps_pools[ps].pool[ps_pools[ps].cont].Play();
        ps_pools[ps].cont++;
        if (ps_pools[ps].cont >= ps_pools[ps].poolSize)
            ps_pools[ps].cont = 0;
    }

    public bool GetIsPoolLoaded()
    {
        return _isPoolLoaded;
    }

    public void StopAllParticles()
    {
        // Stops every pooled system and clears its particles, but leaves the objects active and
        // the counters unchanged.
        for (int i = 0; i < ps_pools.Length; i++)
        {
            for (int j = 0; j < ps_pools[i].poolSize; j++)
            {
                ps_pools[i].pool[j].Clear();
                ps_pools[i].pool[j].Stop();
            }
        }
    }
}
