/*
 * Fans out three pooled fire balls from one offset: one straight, one at +angle and one at -angle,
 * all with the same speed and spell-power-scaled damage.
 */
using UnityEngine;

public class Spell_FireBallArc : Spell
{
    public float movementSpeed;
    public int damageDone;
    public Vector3 initialPositionFromPlayer;
    public float angle;
    public Sprite ghostIcon;
    public Sprite ghostIconShortcut;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void CastSpell()
    {
        // Damage is computed once and rounded up, so all three balls carry the same value; for
        // example damageDone 8 at spellPower 1.5 gives 12 each.
        int damageDoneTemp = Mathf.CeilToInt(damageDone * SemiSingleton<PlayerManager>.Instance.statsTemp.spellPower);
        GameObject[] fireBalls = new GameObject[3];
        fireBalls[0] = SemiSingleton<ObjectPoolManager>.Instance.ActivatePlayerFireBall();
        fireBalls[0].GetComponent<FireBall>().InitWithDirection(movementSpeed, damageDoneTemp, initialPositionFromPlayer, 0);

        fireBalls[1] = SemiSingleton<ObjectPoolManager>.Instance.ActivatePlayerFireBall();
        // The mirrored angles make the spread symmetric around the straight shot.
        fireBalls[1].GetComponent<FireBall>().InitWithDirection(movementSpeed, damageDoneTemp, initialPositionFromPlayer, angle);

        fireBalls[2] = SemiSingleton<ObjectPoolManager>.Instance.ActivatePlayerFireBall();
        fireBalls[2].GetComponent<FireBall>().InitWithDirection(movementSpeed, damageDoneTemp, initialPositionFromPlayer, -angle);
    }

    #endregion
}
