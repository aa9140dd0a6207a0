/*
 * Coin-bag pickup that, once Collectable allows collection, adds gold to the player and plays a
 * gold particle burst and the pickup sound.
 */
using UnityEngine;

public class Bag : Collectable
{
    [Header("Game designer variables")]
    public int amoutOfCoins;
    public EnumAudios audioPickUp;

    public override void PickUp()
    {
        if (!_canPickUp)
        {
            return;
        }

        // The cast truncates. For example, 10 coins at goldEarnings 1.25 give 12, and 24 after the
        // doubling below.
        int _amoutOfCoins = (int)(amoutOfCoins * SemiSingleton<PlayerManager>.Instance.statsTemp.goldEarnings);

        if(Singleton<SaveManager>.Instance.saveData.TreasurerItemBought == true)
        {
            _amoutOfCoins *= 2;
        }

        SemiSingleton<PlayerManager>.Instance.AddGold(_amoutOfCoins, true);

        SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_GOLD, this.transform.position, false);
        Singleton<AudioPoolManager>.Instance.PlayAudio(audioPickUp);
    }
}
