/*
 * Creates inactive copies of prefabs ahead of time in named pools and hands them out round-robin.
 * Pool definitions come from the serialized array, from LoadPoolsFromDictionary or from
 * CreatePools. LoadPool then instantiates every slot and caches the indices of pools that have
 * dedicated activate methods, so it must run before any of them. Each activate call takes the slot
 * at the pool's cont, turns it off and on so its OnDisable and OnEnable handlers run again, places
 * it, and advances cont, wrapping at poolSize. The oldest object is reused even if still visible,
 * so poolSize caps how many copies can be live at once.
 */
using UnityEngine;

public class ObjectPoolManager : SemiSingleton<ObjectPoolManager>
{
    
    [SerializeField]
    private ObjectForPool[] pools;
    
    /// <summary>
    /// Groups whose entity IDs name pools and whose prefabs fill them when pools are built from
    /// IDs.
    /// </summary>
    public EntityGroup[] entityGroups;

    // Objetos sin look dinamico
    private int CANON_SHOOT;
    /// <summary>
    /// Indices into pools, filled by name in LoadPool. A name that is not present leaves its index
    /// at 0, the first pool.
    /// </summary>
    private int GHOST_CANON_SHOOT;
    private int COIN;
    private int COIN_BAG;
    private int HEALTH_POTION;
    private int MANA_POTION;
    private int BOSS_FIREBALL;
    private int PLAYER_FIREBALL;
    private int PLAYER_GHOST_FIREBALL;
    private int ARROW;

    
    /// <summary>
    /// Set at the start of LoadPool, before any slot is created.
    /// </summary>
    private bool _isPoolLoaded;

    public void LoadPool()
    {
        _isPoolLoaded = true;
        for (int i = 0; i < pools.Length; i++)
        {
            // The slot array is rebuilt from poolSize. Calling LoadPool again drops the references
            // to earlier instances, while those objects stay parented under this transform.
            pools[i].pool = new GameObject[pools[i].poolSize];
            for (int j = 0; j < pools[i].poolSize; j++)
            {
                // A pool without a prefab keeps null slots; DeactivateObjects and
                // UpdateSpritesPrefabs skip them.
                if (pools[i].prefab == null)
                    continue;
                pools[i].pool[j] = Instantiate(pools[i].prefab, transform);
                pools[i].pool[j].SetActive(false);
            }
        }
        
        //Ids objetos especiales
        for (int i = 0; i < pools.Length; i++)
        {
            // Indices are cached by exact name. With duplicate names the later pool wins, because
            // the loop keeps overwriting.
            if (pools[i].name.Equals("CANON_SHOOT"))
            {
                CANON_SHOOT = i;
            }
            else if (pools[i].name.Equals("CANON_SHOOT_GHOST"))
            {
                GHOST_CANON_SHOOT = i;
            }
            else if (pools[i].name.Equals("COIN"))
            {
                COIN = i;
            }
            else if (pools[i].name.Equals("COIN_BAG"))
            {
                COIN_BAG = i;
            }
            else if (pools[i].name.Equals("HEALTH_POTION"))
            {
                HEALTH_POTION = i;
            }
            else if (pools[i].name.Equals("MANA_POTION"))
            {
                MANA_POTION = i;
            }
            else if (pools[i].name.Equals("BOSS_LITTLE_FIREBALL"))
            {
                BOSS_FIREBALL = i;
            }
            else if (pools[i].name.Equals("PLAYER_FIREBALL"))
            {
                PLAYER_FIREBALL = i;
            }
            else if (pools[i].name.Equals("PLAYER_GHOST_FIREBALL"))
            {
                PLAYER_GHOST_FIREBALL = i;
            }
            else if (pools[i].name.Equals("ARROW_EASY"))
            {
                ARROW = i;
            }
        }
    }

    private void CreatePools()
    {
        // The total entity count across groups becomes the new pool count, one pool per entity ID.
        int length = 0;
        for (int i = 0; i < entityGroups.Length; i++)
        {
            length += entityGroups[i].entityObjects.Count;
        }

        var previousPools = pools;
        pools = new ObjectForPool[length];
        int poolCont = 0;
        bool found = false;
        for (int i = 0; i < entityGroups.Length; i++)
        {
            for (int j = 0; j < entityGroups[i].entityObjects.Count; j++)
            {
                found = false;
                for (int f = 0; f < previousPools.Length; f++)
                {
                    // An existing pool with the same name is carried over with its size and
                    // prefab. A new ID gets a default size of 10 and an empty slot array until
                    // LoadPool fills it.
                    if (previousPools[f].name.Equals(entityGroups[i].entityObjects[j].ID))
                    {
                        found = true;
                        pools[poolCont] = previousPools[f];
                        break;
                    }
                }

                if (!found)
                {
                    pools[poolCont].name = entityGroups[i].entityObjects[j].ID;
                    pools[poolCont].poolSize = 10;
                    pools[poolCont].pool = new GameObject[0];
                    pools[poolCont].prefab = entityGroups[i].entityObjects[j].prefab;
                    
                }
                
                poolCont++;
            }
        }
    }

    /// <summary>
    /// Rebuilds pool definitions from name-to-size pairs, taking each prefab from the first entity
    /// group that knows the name. Pool order follows the dictionary's enumeration order, which
    /// matters for ActivateArrow. Slots are not created until LoadPool runs.
    /// </summary>
    public void LoadPoolsFromDictionary(System.Collections.Generic.Dictionary<string, int> dictionary)
    {
        pools = new ObjectForPool[dictionary.Count];
        int cont = 0;
        
        foreach (var VARIABLE in dictionary)
        {
            pools[cont] = new ObjectForPool();
            pools[cont].name = VARIABLE.Key;
            pools[cont].poolSize = VARIABLE.Value;
            EntityObject entity;
            bool found = false;
            for (int i = 0; i < entityGroups.Length; i++)
            {
                entity = entityGroups[i].GetEntity(VARIABLE.Key, false);
                if (entity)
                {
                    found = true;
                    pools[cont].prefab = entity.prefab;
                    break;
                }
            }
            if (!found)
            {
                // A missing prefab leaves the pool without one, so LoadPool creates null slots for
                // it.
                Debug.Log("Object Pool Loader: Prefab for -" + VARIABLE.Key+"- NOT FOUND");
            }

            cont++;
        }
    }

    public System.Collections.Generic.Dictionary<string, int> GetPoolsDictionary()
    {
        System.Collections.Generic.Dictionary<string, int> dic = new System.Collections.Generic.Dictionary<string, int>();
        for (int i = 0; i < pools.Length; i++)
        {
            // Duplicate names keep the first pool's size, so this round-trips with
            // LoadPoolsFromDictionary only when names are unique.
            if(!dic.ContainsKey(pools[i].name))
                dic.Add(pools[i].name, pools[i].poolSize);
        }

        return dic;
    }


    /// <summary>
    /// Finds the pool by a linear name search; an unknown ID logs a warning and returns null. The
    /// info vector goes to the first Parseable on the object or its children while the object is
    /// still inactive, so the value is in place before it is enabled again.
    /// </summary>
    public GameObject ActivateObject(string objID, Vector3 pos, Vector3 info)
    {
        int ID = -1;
        for (int i = 0; i < pools.Length; i++)
        {
            if (pools[i].name.Equals(objID))
            {
                ID = i;
                break;
            }
        }
        
        if(ID == -1){
            Debug.LogWarning("Could NOT load object with ID: " + objID);
            return null;
        }
        
        var toReturn = pools[ID].pool[pools[ID].cont];
        toReturn.SetActive(false);
        toReturn.transform.localPosition = pos;
        
        Parseable parseable = toReturn.GetComponentInChildren<Parseable>();
        if (parseable != null)
        {
            parseable.SetInfoVector(info);
        }
        
        toReturn.SetActive(true);
        
        pools[ID].cont++;
        // Example: with poolSize 10 and cont 9, slot 9 is returned and cont wraps to 0, so the
        // eleventh call reuses the first object.
        if (pools[ID].cont >= pools[ID].poolSize)
            pools[ID].cont = 0;
        
        return toReturn;
    }

    public GameObject ActivateCanonShot(Vector3 pos, Quaternion rot)
    {
        int id = pools[CANON_SHOOT].cont;
        var toReturn = pools[CANON_SHOOT].pool[id];
        toReturn.SetActive(false);
        toReturn.transform.localPosition = pos;
        toReturn.transform.localRotation = rot;
        toReturn.SetActive(true);
        pools[CANON_SHOOT].cont++;
        if (pools[CANON_SHOOT].cont >= pools[CANON_SHOOT].poolSize)
            pools[CANON_SHOOT].cont = 0;
        return toReturn;
    }
    
    public GameObject ActivateGhostCanonShot(Vector3 pos, Quaternion rot)
    {
        int id = pools[GHOST_CANON_SHOOT].cont;
        var toReturn = pools[GHOST_CANON_SHOOT].pool[id];
        toReturn.SetActive(false);
        toReturn.transform.localPosition = pos;
        toReturn.transform.localRotation = rot;
        toReturn.SetActive(true);
        pools[GHOST_CANON_SHOOT].cont++;
        if (pools[GHOST_CANON_SHOOT].cont >= pools[GHOST_CANON_SHOOT].poolSize)
            pools[GHOST_CANON_SHOOT].cont = 0;
        return toReturn;
    }

    public GameObject ActivateFireBallBoss(Vector3 pos, Quaternion rot)
    {
        int id = pools[BOSS_FIREBALL].cont;
        var toReturn = pools[BOSS_FIREBALL].pool[id];
        toReturn.SetActive(false);
        toReturn.transform.localPosition = pos;
        toReturn.transform.localRotation = rot;
        toReturn.SetActive(true);
        pools[BOSS_FIREBALL].cont++;
        if (pools[BOSS_FIREBALL].cont >= pools[BOSS_FIREBALL].poolSize)
            pools[BOSS_FIREBALL].cont = 0;
        return toReturn;
    }
    
    public GameObject ActivatePlayerFireBall()
    {
        // This first value is overwritten in both branches below. Position and rotation are left
        // as the object already had them.
        var toReturn = pools[PLAYER_FIREBALL].pool[0];
        
        if (SemiSingleton<InventoryManager>.Instance.GetGhosfireActive())
        {
            int id = pools[PLAYER_GHOST_FIREBALL].cont;
            toReturn = pools[PLAYER_GHOST_FIREBALL].pool[id];
            toReturn.SetActive(false);
            toReturn.SetActive(true);
            pools[PLAYER_GHOST_FIREBALL].cont++;
            if (pools[PLAYER_GHOST_FIREBALL].cont >= pools[PLAYER_GHOST_FIREBALL].poolSize)
                pools[PLAYER_GHOST_FIREBALL].cont = 0;
        }
        else
        {
            int id = pools[PLAYER_FIREBALL].cont;
            toReturn = pools[PLAYER_FIREBALL].pool[id];
            toReturn.SetActive(false);
            toReturn.SetActive(true);
            pools[PLAYER_FIREBALL].cont++;
            if (pools[PLAYER_FIREBALL].cont >= pools[PLAYER_FIREBALL].poolSize)
                pools[PLAYER_FIREBALL].cont = 0;
        }

        return toReturn;
    }
    
    public GameObject ActivateArrow(int level = 0)
    {
        // Arrow levels are consecutive pools after ARROW_EASY: level 2 uses the pool two places
        // after it, so pool order must keep the levels together.
        int pool = ARROW + level;
        int id = pools[pool].cont;
        var toReturn = pools[pool].pool[id];
        toReturn.SetActive(false);
        toReturn.SetActive(true);
        pools[pool].cont++;
        if (pools[pool].cont >= pools[pool].poolSize)
            pools[pool].cont = 0;
        return toReturn;
    }

    public GameObject ActivateCollectable(CollectableType type, Vector3 pos)
    {
        // Types not listed in the switch fall back to the coin pool.
        int groupPool = COIN;
        switch (type)
        {
            case CollectableType.Coin:
                groupPool = COIN;
                break;
            case CollectableType.CoinBag:
                groupPool = COIN_BAG;
                break;            
            case CollectableType.HealthPotion:
                groupPool = HEALTH_POTION;
                break;
            case CollectableType.ManaPotion:
                groupPool = MANA_POTION;
                break;
        }

        int id = pools[groupPool].cont;
        var toReturn = pools[groupPool].pool[id];
        toReturn.SetActive(false);
        toReturn.transform.localPosition = pos;
        toReturn.SetActive(true);
        pools[groupPool].cont++;
        if (pools[groupPool].cont >= pools[groupPool].poolSize)
            pools[groupPool].cont = 0;
        return toReturn;
    }


    /// <summary>
    /// Hides every created object without resetting cont, so the next activation continues from the
    /// current slot.
    /// </summary>
    public void DeactivateObjects()
    {
        for (int i = 0; i < pools.Length; i++)
        {
            for (int j = 0; j < pools[i].poolSize; j++)
            {
                if (pools[i].pool[j] == null)
                    continue;
                pools[i].pool[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Calls Change on each pooled object that has a SpriteReplacer on its root, whether the object
    /// is active or not.
    /// </summary>
    public void UpdateSpritesPrefabs()
    {
        for (int i = 0; i < pools.Length; i++)
        {
            for (int j = 0; j < pools[i].poolSize; j++)
            {
                if (pools[i].pool[j] == null)
                    continue;
                if (pools[i].pool[j].GetComponent<SpriteReplacer>())
                {
                    pools[i].pool[j].GetComponent<SpriteReplacer>().Change();
                }
            }
        }
    }


    public bool GetIsPoolLoaded()
    {
        return _isPoolLoaded;
    }

    /// <summary>
    /// Returns the transforms of coins currently active in the hierarchy; the count is the list's
    /// Count. Every coin slot must be non-null.
    /// </summary>
    public System.Collections.Generic.List<Transform> GetNumberOfCoins()
    {
        System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();

        for (int i = 0; i < pools[COIN].poolSize; i++)
        {
            if (pools[COIN].pool[i].activeInHierarchy)
            {
                list.Add(pools[COIN].pool[i].transform);
            }
        }

        return list;
    }
    
    public System.Collections.Generic.List<Transform> GetNumberOfBags()
    {
        System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();

        for (int i = 0; i < pools[COIN_BAG].poolSize; i++)
        {
            if (pools[COIN_BAG].pool[i].activeInHierarchy)
            {
                list.Add(pools[COIN_BAG].pool[i].transform);
            }
        }

        return list;
    }

    /// <summary>
    /// Sums the configured poolSize values, counting slots whether or not an object was created in
    /// them.
    /// </summary>
    public int CountObjects()
    {
        int cont = 0;
        for (int i = 0; i < pools.Length; i++)
        {
            cont += pools[i].poolSize;
        }
        return cont;
    }
}
