/*
 * Picks this object's sprite, and for animated objects its animation frames, from
 * SpriteReplacerData according to the stage reported by GamePlayManager. Change runs once at Start
 * and can be called again. ChangeAnimation only returns the stage's frames without applying them.
 */
using UnityEngine;

public class SpriteReplacer : MonoBehaviour
{
    public SpriteReplacerData data;

    private void Start()
    {
        Change();
    }

    public void Change()
    {
        int stage = GamePlayManager.Instance.GetStage();

        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        
        if (data != null)
        {
            // Stages are 1-based: stage 2 uses spStages[1], and a stage of 0 or less leaves the
            // sprite unchanged.
            if(stage-1 >= 0)
                sprite.sprite = data.spStages[stage - 1];

            if (data.hasAnimation && GetComponent<SpriteAnimation>() != null)
            {
                if (stage == 1)
                {
                    GetComponent<SpriteAnimation>().spritesAnimation = data.anim_stage1;
                }
                else if (stage == 2)
                {
                    GetComponent<SpriteAnimation>().spritesAnimation = data.anim_stage2;
                }
                else if (stage == 3)
                {
                    GetComponent<SpriteAnimation>().spritesAnimation = data.anim_stage3;
                }
            }
        }
    }
    public Sprite[] ChangeAnimation()
    {
        int stage = GamePlayManager.Instance.GetStage();
        
        if (data != null)
        {
            Sprite[] action = null;

            if (stage == 1)
            {
                action = data.anim_stage1;
            }
            else if (stage == 2)
            {
                action = data.anim_stage2;
            }
            else if (stage == 3)
            {
                action = data.anim_stage3;
            }

            // Stages other than 1, 2 or 3 also return null here.
            return action;
        }

        return null;
    }
}
