using UnityEngine;

/// <summary>
/// Barrels, boxes, cages and the like: one sword hit breaks them, they drop what the drop manager
/// rolls, and the kill counts for the stats and the Destroy missions.
/// </summary>
public class Destructible : Activable
{
    public override bool CollidedWithSword(int damage, int directionOfPlayer, bool critical)
    {
        Drop();
        SemiSingleton<StatsManager>.Instance.AddDestructibleKilled();
        itemData.destroyed = true;
        gameObject.SetActive(false);
        return true;
    }

    public virtual void Drop()
    {
        SemiSingleton<DropCollectablesManager>.Instance.TryToDrop(transform.position);
    }
}
