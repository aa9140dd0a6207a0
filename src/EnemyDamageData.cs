/*
 * Asset that holds per-stage enemy stats, editable in the inspector: shoot damage, touch damage
 * and base life for stages 1 to 3. Each getter maps the stage number to its field with a switch.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/GDD/Enemigos/DamageData")]
public class EnemyDamageData : ScriptableObject
{
    [Header("Multiplicadores por niveles")]
    [Space]
    [Header("Base damage: Shoot")]
    public int damageS_st1 = 20;
    public int damageS_st2 = 40;
    public int damageS_st3 = 60;

    [Header("Base damage: Touch")]
    public int damageT_st1 = 5;
    public int damageT_st2 = 10;
    public int damageT_st3 = 15;


    [Header("Base life")]
    public int lifeT_st1 = 100;
    public int lifeT_st2 = 150;
    public int lifeT_st3 = 200;


    public int GetShootDamage(int stage)
    {
        // Any stage outside 1..3 matches no case and returns 0.
        int damage = 0;
        switch (stage)
        {
            case 1:
                damage = damageS_st1;
                break;
            case 2:
                damage = damageS_st2;
                break;
            case 3:
                damage = damageS_st3;
                break;
        }
        return damage;
    }
    public int GetTouchDamage(int stage)
    {
        // Same mapping as for shoot damage; e.g. stage 3 gives 15 by default.
        int damage = 0;
        switch (stage)
        {
            case 1:
                damage = damageT_st1;
                break;
            case 2:
                damage = damageT_st2;
                break;
            case 3:
                damage = damageT_st3;
                break;
        }
        return damage;
    }

    public int GetLifeDamage(int stage)
    {
        // Returns the base life for the stage; e.g. stage 2 gives 150 by default, and any other
        // stage gives 0.
        int life = 0;
        switch (stage)
        {
            case 1:
                life = lifeT_st1;
                break;
            case 2:
                life = lifeT_st2;
                break;
            case 3:
                life = lifeT_st3;
                break;
        }
        return life;
    }


}
