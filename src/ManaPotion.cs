/*
 * Mana potion that, once collectable, restores restoreMana scaled by the player's potionsUpgrade
 * stat, then plays its sound and particle effect.
 */
using UnityEngine;

public class ManaPotion : Potion
{
    [Header("Game designer variables")]
    public int restoreMana;
    public EnumAudios audioPickUp;

    public override void PickUp()
    {
        if (!_canPickUp)
        {
            return;
        }

        // The cast truncates toward zero: 15 mana at potionsUpgrade 1.3 restores 19.
        int _total = (int)(restoreMana * SemiSingleton<PlayerManager>.Instance.statsTemp.potionsUpgrade);

        SemiSingleton<PlayerManager>.Instance.AddMana(_total);

        Singleton<AudioPoolManager>.Instance.PlayAudio(audioPickUp);
        SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_POTIONMANA, this.transform.position, false);    
    }
}
