/*
 * Health potion that, once collectable, restores restoreHealth scaled by the player's
 * potionsUpgrade stat, then plays its sound and particle effect.
 */
using UnityEngine;

public class HealthPotion : Potion
{
    [Header("Game designer variables")]
    public int restoreHealth;
    public EnumAudios audioPickUp;

    public override void PickUp()
    {
        if (!_canPickUp)
        {
            return;
        }

        // The cast truncates: 20 health at potionsUpgrade 1.5 restores 30.
        int _total = (int)(restoreHealth * SemiSingleton<PlayerManager>.Instance.statsTemp.potionsUpgrade);

        SemiSingleton<PlayerManager>.Instance.AddLife(_total);

        Singleton<AudioPoolManager>.Instance.PlayAudio(audioPickUp);
        SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_POTIONHEALT, this.transform.position, false);   
    }
}
