/*
 * Scales enemy damage and life by the current level and stage, then by prestige. Each calculation
 * maps level and stage to one of nine per-level multipliers and rounds the product to an int. When
 * the saved prestige is above zero, it multiplies and rounds again using a New Game Plus
 * multiplier. CalculateDamage and CalculateLife follow the same steps and differ only in which set
 * of fields they read.
 */
using UnityEngine;

public class EnemyLevelsData : ScriptableObject {

    [Header( "Multiplicador de daño por nivel" )]
    [Space]
    [Header( "Stage 1" )]
    public float damageLevel_1_1;
    public float damageLevel_2_1;
    public float damageLevel_3_1;

    [Header( "Stage 2" )]
    public float damageLevel_1_2;
    public float damageLevel_2_2;
    public float damageLevel_3_2;

    [Header( "Stage 3" )]
    public float damageLevel_1_3;
    public float damageLevel_2_3;
    public float damageLevel_3_3;

    [Header( "Multiplicador de vida por nivel" )]
    [Space]
    [Header( "Stage 1" )]
    public float lifeLevel_1_1;
    public float lifeLevel_2_1;
    public float lifeLevel_3_1;

    [Header( "Stage 2" )]
    public float lifeLevel_1_2;
    public float lifeLevel_2_2;
    public float lifeLevel_3_2;

    [Header( "Stage 3" )]
    public float lifeLevel_1_3;
    public float lifeLevel_2_3;
    public float lifeLevel_3_3;

    /// <summary>
    /// Reads the GamePlayManager, SaveManager and GameManager singletons on every call, so all
    /// three must exist before an enemy asks for its damage.
    /// </summary>
    public int CalculateDamage( int damage ) {
        int daño = 0;
        int lvl = GamePlayManager.Instance.GetLvl();
        int stage = GamePlayManager.Instance.GetStage();
        // Flattens level and stage into one index with three levels per stage: level 2 of stage 3
        // gives 2 + 3 * 2 = 8, which selects damageLevel_2_3.
        int tmp = lvl + ( 3 * (stage - 1));

        float dt = damage;

        // An index outside 1 to 10 matches no case, so daño stays 0 and the result is 0 whatever
        // the prestige.
        switch ( tmp ) {
            case 1:
                daño = Mathf.RoundToInt( dt * damageLevel_1_1 );
            break;
            case 2:
                daño = Mathf.RoundToInt( dt * damageLevel_2_1 );
            break;
            case 3:
                daño = Mathf.RoundToInt( dt * damageLevel_3_1 );
            break;
            case 4:
                daño = Mathf.RoundToInt( dt * damageLevel_1_2 );
            break;
            case 5:
                daño = Mathf.RoundToInt( dt * damageLevel_2_2 );
            break;
            case 6:
                daño = Mathf.RoundToInt( dt * damageLevel_3_2 );
            break;
            case 7:
                daño = Mathf.RoundToInt( dt * damageLevel_1_3 );
            break;
            case 8:
                daño = Mathf.RoundToInt( dt * damageLevel_2_3 );
            break;
            case 9:
                daño = Mathf.RoundToInt( dt * damageLevel_3_3 );
            break;
            // Index 10 keeps the base damage unscaled, so level 1 of stage 4, or any pair that
            // sums to 10, skips the level multipliers.
            case 10:
                daño = damage;
            break;
        }

        // Prestige scales the already rounded result, so rounding happens twice: 10 damage at 1.24
        // gives 12, then 1.5 gives 18, not the 19 that a single rounding would give.
        if( SaveManager.Instance.saveData.Prestige > 0 ) {
            dt = daño;
            NewGamePlusData data = GameManager.Instance.newGamePlusData;

            // Prestige levels 1 to 5 each have their own multiplier, and any higher value reuses
            // the fifth.
            switch ( SaveManager.Instance.saveData.Prestige ) {
                case 1: 
                    daño = Mathf.RoundToInt( dt * data.NGEnemyDamageMultiplier );
                break;
                case 2:
                    daño = Mathf.RoundToInt( dt * data.NG2EnemyDamageMultiplier );
                break;
                case 3:
                    daño = Mathf.RoundToInt( dt * data.NG3EnemyDamageMultiplier );
                break;
                case 4:
                    daño = Mathf.RoundToInt( dt * data.NG4EnemyDamageMultiplier );
                break;
                case 5:
                    daño = Mathf.RoundToInt( dt * data.NG5EnemyDamageMultiplier );
                break;
                default:
                    daño = Mathf.RoundToInt( dt * data.NG5EnemyDamageMultiplier );    
                break;
            }
        }

        return daño;
    }

    /// <summary>
    /// Uses the same index mapping, rounding and prestige steps as CalculateDamage, but with the
    /// life multipliers; the local variable daño holds life here.
    /// </summary>
    public int CalculateLife( int life ) {
        int daño = 0;
        int lvl = GamePlayManager.Instance.GetLvl();
        int stage = GamePlayManager.Instance.GetStage();
        int tmp = lvl + ( 3 * (stage - 1));

        float dt = life;

        // An index out of range leaves the result at 0, which would give the enemy zero life.
        switch ( tmp ) {
            case 1:
                daño = Mathf.RoundToInt( dt * lifeLevel_1_1 );
            break;
            case 2:
                daño = Mathf.RoundToInt( dt * lifeLevel_2_1 );
            break;
            case 3:
                daño = Mathf.RoundToInt( dt * lifeLevel_3_1 );
            break;
            case 4:
                daño = Mathf.RoundToInt( dt * lifeLevel_1_2 );
            break;
            case 5:
                daño = Mathf.RoundToInt( dt * lifeLevel_2_2 );
            break;
            case 6:
                daño = Mathf.RoundToInt( dt * lifeLevel_3_2 );
            break;
            case 7:
                daño = Mathf.RoundToInt( dt * lifeLevel_1_3 );
            break;
            case 8:
                daño = Mathf.RoundToInt( dt * lifeLevel_2_3 );
            break;
            case 9:
                daño = Mathf.RoundToInt( dt * lifeLevel_3_3 );
            break;
            // As with damage, index 10 returns the base life unchanged before any prestige
            // multiplier.
            case 10:
                daño = life;
            break;
        }

        if( SaveManager.Instance.saveData.Prestige > 0 ) {
            dt = daño;
            NewGamePlusData data = GameManager.Instance.newGamePlusData;

            switch ( SaveManager.Instance.saveData.Prestige ) {
                case 1: 
                    daño = Mathf.RoundToInt( dt * data.NGEnemyLifeMultiplier );
                break;
                case 2:
                    daño = Mathf.RoundToInt( dt * data.NG2EnemyLifeMultiplier );
                break;
                case 3:
                    daño = Mathf.RoundToInt( dt * data.NG3EnemyLifeMultiplier );
                break;
                case 4:
                    daño = Mathf.RoundToInt( dt * data.NG4EnemyLifeMultiplier );
                break;
                case 5:
                    daño = Mathf.RoundToInt( dt * data.NG5EnemyLifeMultiplier );
                break;
                default:
                    daño = Mathf.RoundToInt( dt * data.NG5EnemyLifeMultiplier );    
                break;
            }
        }

        return daño;
    }

}
