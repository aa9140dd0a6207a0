/*
 * Rolls a random item drop at a world position and spawns the result through ObjectPoolManager.
 * TryToDrop feeds the inspector chances and unit multipliers into TryToDropWithValues. That method
 * scales the multipliers by the saved Prestige level, then makes up to three nested rolls: whether
 * anything drops, potion or gold, and which potion or how many coins. The stage from
 * GamePlayManager picks which of the three multipliers applies. The rounded count goes to
 * DropHealthPotion, DropManaPotion or DropGold, and each spawns one pooled collectable per unit.
 */
using UnityEngine;

public class DropCollectablesManager : SemiSingleton<DropCollectablesManager>
{
    [Header ("Programer variables")]
    public GameObject healthPotion;
    public GameObject manaPotion;
    public GameObject coin;
    public GameObject bag;

    [Header("Game designer variables")]
    [Tooltip("Probabilidad de dropear.")]
    [Range(0, 1)]
    public float probability_maindrop = 0.4f;
    [Tooltip("Probabilidad de dropear pocion. La parte restante dropeara oro")]
    [Range(0, 1)]
    public float probability_potion = 0.3f;
    [Tooltip("Si es drop de pocion, probabilidad de dropear health. La parte restante es mana")]
    [Range(0, 1)]
    public float probability_potionHealth = 0.5f;

    /// <summary>
    /// The three coin chances are cumulative thresholds on one roll: with 0.7, 0.2 and 0.07, a roll
    /// up to 0.7 gives one coin, up to 0.9 gives two, up to 0.97 gives three, and the remaining
    /// 0.03 gives a coin plus a bag.
    /// </summary>
    [Range(0, 1)]
    [Tooltip("Si es drop de oro, probabilidad de dropear una monedas")]
    public float probability_OneCoin = 0.7f;
    [Range(0, 1)]
    [Tooltip("Si es drop de oro, probabilidad de dropear dos monedas")]
    public float probability_TwoCoins = 0.2f;
    [Range(0, 1)]
    [Tooltip("Si es drop de oro, probabilidad de dropear tres monedas")]
    public float probability_ThreeCoins = 0.07f;

    void Start()
    {
        // Needs PlayerManager to exist by Start; this replaces the main drop chance for every
        // later TryToDrop call.
        probability_maindrop = PlayerManager.Instance.statsTemp.dropChance;
    }


    // Update is called once per frame
    void Update()
    {

    }

    
    public void TryToDrop(Vector3 positionToDrop)
    {
        // All six multipliers start at 1, so without Prestige the counts are the plain 1, 2 or 3.
        TryToDropWithValues(positionToDrop, probability_maindrop, probability_potion, probability_potionHealth, probability_OneCoin, probability_TwoCoins, probability_ThreeCoins, 1, 1, 1, 1, 1, 1);
    }


    /// <summary>
    /// Multipliers 1 to 3 belong to stages 1 to 3. The coin and potion multipliers are scaled by
    /// separate Prestige factors, and the chances are used as given.
    /// </summary>
    public void TryToDropWithValues(Vector3 positionToDrop, float mainDrop, float potionDrop, float healthPotionDrop, float oneCoinDrop, float twoCoinsDrop, float threeCoinsDrop, float coinsMultiplier1, float coinsMultiplier2, float coinsMultiplier3, float potisMultiplier1, float potisMultiplier2, float potisMultiplier3)
    {
        float _randProbability;

        // Random.Range with float bounds can return both 0 and 1, and every test uses <=, so a
        // chance of 1 always passes and a chance of 0 passes only on an exact 0 roll.
        _randProbability = Random.Range(0f, 1f);


        GameObject collectablePrefab = null;

        // Prestige 0 leaves the multipliers as passed. Levels 1 to 5 multiply them by their own
        // NewGamePlusData factors, and any level above 5 reuses the level-5 factors.
        if (SaveManager.Instance.saveData.Prestige > 0)
        {
            NewGamePlusData newData = GameManager.Instance.newGamePlusData;

            switch (SaveManager.Instance.saveData.Prestige)
            {
                case 1:
                    coinsMultiplier1 *= newData.NGGoldMultiplier;
                    coinsMultiplier2 *= newData.NGGoldMultiplier;
                    coinsMultiplier3 *= newData.NGGoldMultiplier;
                    potisMultiplier1 *= newData.NGPotionsMultiplier;
                    potisMultiplier2 *= newData.NGPotionsMultiplier;
                    potisMultiplier3 *= newData.NGPotionsMultiplier;
                    break;
                case 2:
                    coinsMultiplier1 *= newData.NG2GoldMultiplier;
                    coinsMultiplier2 *= newData.NG2GoldMultiplier;
                    coinsMultiplier3 *= newData.NG2GoldMultiplier;
                    potisMultiplier1 *= newData.NG2PotionsMultiplier;
                    potisMultiplier2 *= newData.NG2PotionsMultiplier;
                    potisMultiplier3 *= newData.NG2PotionsMultiplier;
                    break;
                case 3:
                    coinsMultiplier1 *= newData.NG3GoldMultiplier;
                    coinsMultiplier2 *= newData.NG3GoldMultiplier;
                    coinsMultiplier3 *= newData.NG3GoldMultiplier;
                    potisMultiplier1 *= newData.NG3PotionsMultiplier;
                    potisMultiplier2 *= newData.NG3PotionsMultiplier;
                    potisMultiplier3 *= newData.NG3PotionsMultiplier;
                    break;
                case 4:
                    coinsMultiplier1 *= newData.NG4GoldMultiplier;
                    coinsMultiplier2 *= newData.NG4GoldMultiplier;
                    coinsMultiplier3 *= newData.NG4GoldMultiplier;
                    potisMultiplier1 *= newData.NG4PotionsMultiplier;
                    potisMultiplier2 *= newData.NG4PotionsMultiplier;
                    potisMultiplier3 *= newData.NG4PotionsMultiplier;
                    break;
                case 5:
                    coinsMultiplier1 *= newData.NG5GoldMultiplier;
                    coinsMultiplier2 *= newData.NG5GoldMultiplier;
                    coinsMultiplier3 *= newData.NG5GoldMultiplier;
                    potisMultiplier1 *= newData.NG5PotionsMultiplier;
                    potisMultiplier2 *= newData.NG5PotionsMultiplier;
                    potisMultiplier3 *= newData.NG5PotionsMultiplier;
                    break;
                default:
                    coinsMultiplier1 *= newData.NG5GoldMultiplier;
                    coinsMultiplier2 *= newData.NG5GoldMultiplier;
                    coinsMultiplier3 *= newData.NG5GoldMultiplier;
                    potisMultiplier1 *= newData.NG5PotionsMultiplier;
                    potisMultiplier2 *= newData.NG5PotionsMultiplier;
                    potisMultiplier3 *= newData.NG5PotionsMultiplier;
                    break;
            }
        }


        // The chances multiply down the tree: with 0.4, 0.3 and 0.5, a health potion drops on 0.4
        // × 0.3 × 0.5 = 6% of calls, a mana potion on another 6%, and gold on 0.4 × 0.7 = 28%.
        if (_randProbability <= mainDrop)
        {
            _randProbability = Random.Range(0f, 1f);

            if (_randProbability <= potionDrop)
            {
                _randProbability = Random.Range(0f, 1f);

                if (_randProbability <= healthPotionDrop)
                {
                    // Only stages 1, 2 and 3 have a case; any other stage value falls through
                    // every switch and drops nothing.
                    switch (GamePlayManager.Instance.GetStage())
                    {
                        case 1:
                            DropHealthPotion(Mathf.RoundToInt(1 * potisMultiplier1), positionToDrop);
                            break;
                        case 2:
                            DropHealthPotion(Mathf.RoundToInt(1 * potisMultiplier2), positionToDrop);
                            break;
                        case 3:
                            DropHealthPotion(Mathf.RoundToInt(1 * potisMultiplier3), positionToDrop);
                            break;
                    }
                }
                else
                {
                    switch (GamePlayManager.Instance.GetStage())
                    {
                        case 1:
                            DropManaPotion(Mathf.RoundToInt(1 * potisMultiplier1), positionToDrop);
                            break;
                        case 2:
                            DropManaPotion(Mathf.RoundToInt(1 * potisMultiplier2), positionToDrop);
                            break;
                        case 3:
                            DropManaPotion(Mathf.RoundToInt(1 * potisMultiplier3), positionToDrop);
                            break;
                    }
                }
            }
            else
            {
                _randProbability = Random.Range(0f, 1f);

                if (_randProbability <= oneCoinDrop)
                {
                    switch (GamePlayManager.Instance.GetStage())
                    {
                        case 1:
                            DropGold(Mathf.RoundToInt(1 * coinsMultiplier1), 0, positionToDrop);
                            break;
                        case 2:
                            DropGold(Mathf.RoundToInt(1 * coinsMultiplier2), 0, positionToDrop);
                            break;
                        case 3:
                            DropGold(Mathf.RoundToInt(1 * coinsMultiplier3), 0, positionToDrop);
                            break;
                    }
                }
                else if (_randProbability <= oneCoinDrop + twoCoinsDrop)
                {
                    switch (GamePlayManager.Instance.GetStage())
                    {
                        case 1:
                            // The count is the base amount times the stage multiplier, rounded to
                            // the nearest integer: a multiplier of 1.4 turns 1 into 1, 2 into 3
                            // (2.8) and 3 into 4 (4.2), and a multiplier below 0.5 on a single
                            // item rounds to 0.
                            DropGold(Mathf.RoundToInt(2 * coinsMultiplier1), 0, positionToDrop);
                            break;
                        case 2:
                            DropGold(Mathf.RoundToInt(2 * coinsMultiplier2), 0, positionToDrop);
                            break;
                        case 3:
                            DropGold(Mathf.RoundToInt(2 * coinsMultiplier3), 0, positionToDrop);
                            break;
                    }
                }
                else if (_randProbability <= threeCoinsDrop + twoCoinsDrop + oneCoinDrop)
                {
                    switch (GamePlayManager.Instance.GetStage())
                    {
                        case 1:
                            DropGold(Mathf.RoundToInt(3 * coinsMultiplier1), 0, positionToDrop);
                            break;
                        case 2:
                            DropGold(Mathf.RoundToInt(3 * coinsMultiplier2), 0, positionToDrop);
                            break;
                        case 3:
                            DropGold(Mathf.RoundToInt(3 * coinsMultiplier3), 0, positionToDrop);
                            break;
                    }
                }
                else
                {
                    // Reached when the roll exceeds the sum of the three coin chances; the bag
                    // count uses the same multiplier as the coin count.
                    switch (GamePlayManager.Instance.GetStage())
                    {
                        case 1:
                            DropGold(Mathf.RoundToInt(1 * coinsMultiplier1), Mathf.RoundToInt(1 * coinsMultiplier1), positionToDrop);
                            break;
                        case 2:
                            DropGold(Mathf.RoundToInt(1 * coinsMultiplier2), Mathf.RoundToInt(1 * coinsMultiplier2), positionToDrop);
                            break;
                        case 3:
                            DropGold(Mathf.RoundToInt(1 * coinsMultiplier3), Mathf.RoundToInt(1 * coinsMultiplier3), positionToDrop);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A count of zero or less spawns nothing; each unit is a separate pooled object placed at the
    /// same position.
    /// </summary>
    public void DropHealthPotion(int nPotis, Vector3 positionToDrop)
    {
        for (int i = 0; i < nPotis; i++)
        {
            ObjectPoolManager.Instance.ActivateCollectable(CollectableType.HealthPotion, positionToDrop);
        }
    }

    public void DropManaPotion(int nPotis, Vector3 positionToDrop)
    {
        for (int i = 0; i < nPotis; i++)
        {
            ObjectPoolManager.Instance.ActivateCollectable(CollectableType.ManaPotion, positionToDrop);
        }
    }

    /// <summary>
    /// Coins and bags are spawned in separate loops, so nCoins and nBags are independent; the gold
    /// branches pass 0 bags except in the remainder case.
    /// </summary>
    public void DropGold(int nCoins, int nBags, Vector3 positionToDrop)
    {
        for (int i = 0; i < nCoins; i++)
        {
            ObjectPoolManager.Instance.ActivateCollectable(CollectableType.Coin, positionToDrop);
        }

        for (int i = 0; i < nBags; i++)
        {
            ObjectPoolManager.Instance.ActivateCollectable(CollectableType.CoinBag, positionToDrop);
        }
    }
}
