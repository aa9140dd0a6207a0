using UnityEngine;

/// <summary>
/// Opens after values.hitsToOpen sword hits and drops bags and coins by the chances in values.
/// An opened chest stays where it is and ignores further hits.
/// </summary>
public class Chest : Activable
{
    public ChestValues values;

    private int _hits;

    // The pool hands the same chest object to other rooms: each spawn starts closed and unhit.
    private void OnEnable()
    {
        isDeath = false;
        _hits = 0;
    }

    public override bool CollidedWithSword(int damage, int directionOfPlayer, bool critical)
    {
        if (isDeath) return false;

        _hits++;
        if (_hits < values.hitsToOpen) return false;

        _hits = 0;
        SetOpenChest();
        itemData.destroyed = true;
        SemiSingleton<StatsManager>.Instance.AddChestsOpened();
        Drop();
        return true;
    }

    // Shows the chest opened; a chest already opened in this run is spawned this way.
    public void SetOpenChest()
    {
        isDeath = true;
    }

    // One roll picks the first, second or third outcome by their chances; past all three nothing
    // drops.
    private void Drop()
    {
        float roll = Random.value;
        DropCollectablesManager drops = SemiSingleton<DropCollectablesManager>.Instance;

        if (roll <= values.probabilityOne)
            drops.DropGold(values.coinsProbOne, values.bagsProbOne, transform.position);
        else if (roll <= values.probabilityOne + values.probabilityTwo)
            drops.DropGold(values.coinsProbTwo, values.bagsProbTwo, transform.position);
        else if (roll <= values.probabilityOne + values.probabilityTwo + values.probabilityThree)
            drops.DropGold(values.coinsProbThree, values.bagsProbThree, transform.position);
    }
}
