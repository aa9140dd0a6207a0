/*
 * Fire-ball spell: on cast it scales damage by the player's spell power and launches one pooled
 * fire ball from an offset relative to the player.
 */
using UnityEngine;

public class Spell_FireBall : Spell
{
    public float movementSpeed;
    public int damageDone;
    public Vector3 initialPositionFromPlayer;
    public Sprite ghostIcon;
    public Sprite ghostIconShortcut;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void CastSpell()
    {
        if (SemiSingleton<PlayerManager>.Instance.inTesting==true)
        {
            return;
        }
        // Damage rounds up, so damageDone 10 at spellPower 1.25 deals Ceil(12.5) = 13. In testing
        // mode the method returns before any ball is taken from the pool.
        int damageDoneTemp = Mathf.CeilToInt(damageDone * SemiSingleton<PlayerManager>.Instance.statsTemp.spellPower);
        GameObject fireBall = SemiSingleton<ObjectPoolManager>.Instance.ActivatePlayerFireBall();
        fireBall.GetComponent<FireBall>().Init(movementSpeed, damageDoneTemp, initialPositionFromPlayer);
    }

    #endregion
}
