/*
 * Base class for passive powers: ActivateTalent does nothing here, and each subclass overrides it
 * to apply its effect.
 */
using UnityEngine;

public class Talent : Power
{
    public string valuesKey;
    public string[] valuesIcons;
    public TalentValueColor[] valuesColors;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public virtual void ActivateTalent()
    {

    }
    #endregion
}
