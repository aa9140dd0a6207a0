/*
 * Drops gold above the player. The coin count is coinsToSpawn times spell power, rounded up, and
 * is handed to DropCollectablesManager.DropGold.
 */
using UnityEngine;

public class Spell_MidasGreed : Spell
{
    public int coinsToSpawn;
    public float heightToSpawn;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void CastSpell()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        int coinsToSpawnTemp = Mathf.CeilToInt(coinsToSpawn * player.statsTemp.spellPower);
        // Only the height is offset, so the drop point is heightToSpawn units straight above the
        // player's position.
        Vector3 dropPosition = new Vector3(player.GetPosition().x, player.GetPosition().y + heightToSpawn, player.GetPosition().z);
        SemiSingleton<DropCollectablesManager>.Instance.DropGold(coinsToSpawnTemp, 0, dropPosition);
    }
    #endregion
}
