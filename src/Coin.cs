/*
 * Coin pickup that, once Collectable allows collection, adds gold scaled by the player's earnings
 * stat and plays the gold effect and pickup sound.
 */
using UnityEngine;

public class Coin : Collectable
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

        // The value is truncated before doubling: 3 coins at goldEarnings 1.5 give 4, then 8 if
        // TreasurerItemBought is set.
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
