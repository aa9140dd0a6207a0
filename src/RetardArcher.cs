/*
 * Specializes the humanoid enemy into a ranged archer. On the shared attack frame it fires a
 * pooled arrow horizontally toward the side its sprite faces, and it plays skeleton sounds and
 * level-based particle pieces on hit and death.
 */
using UnityEngine;

public class RetardArcher : HumanoidEnemy
{
    EnumAudios audioHitSkeleton = EnumAudios.A_HitSkeleton;
    EnumAudios audioKillSkeleton = EnumAudios.A_KillSkeleton;


    //arrow
    [Header("Arrow Prefab")]
    public float shootFrame;
    public float arrowSpeed;

    private void SpawnArrow()
    {
        GameObject objProjectile;

        Vector3 dir;

        // The flipped sprite counts as facing left; otherwise the arrow flies right.
        if (GetComponent<SpriteRenderer>().flipX)
        {
            dir = new Vector3(-1, 0, 0);
        }
        else
        {
            dir = new Vector3(1, 0, 0);
        }



        // The spawn offset is mirrored with the facing, so the arrow leaves from the bow side. It
        // uses x -0.38144 when facing left and +0.38144 when facing right.
        Vector3 posOffset = new Vector3(-0.38144f, -0.172f, 0);
        if (dir.x == 1)
        {
            posOffset.x = -posOffset.x;
        }

        objProjectile = ObjectPoolManager.Instance.ActivateArrow(0);

        // A scale x of -1 mirrors the arrow sprite for leftward shots.
        objProjectile.transform.localScale = new Vector3(dir.x, 1, 1);

        // The arrow's damage is the data attack damage scaled through levelValues when each arrow
        // is fired.
        objProjectile.GetComponent<FireProjectile>().Init(dir, arrowSpeed, levelValues.CalculateDamage((int)data.attackDamage), transform.position + posOffset);


    }

    //ATTACK
    protected override void Attack()
    {

        SpawnArrow();
    }

    protected override void OnDie()
    {
        // Any lvl other than 2 or 3 falls back to the level-1 pieces.
        int ps = PopUpEffectManager.PS_PIECES_ARCHER1;
        if (data.lvl == 2)
        {
            ps = PopUpEffectManager.PS_PIECES_ARCHER2;                
        } else if(data.lvl == 3)
        {
            ps = PopUpEffectManager.PS_PIECES_ARCHER3;
        }
        SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(ps, transform.position);
        Singleton<AudioPoolManager>.Instance.PlayAudio(audioKillSkeleton);
        SemiSingleton<StatsManager>.Instance.AddArcherKilled();
    }

    protected override void OnHit()
    {
        Singleton<AudioPoolManager>.Instance.PlayAudio(audioHitSkeleton);
    }

}
