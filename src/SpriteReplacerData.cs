/*
 * Asset holding three stage animation frame sets plus spStages, preallocated with three sprite
 * slots.
 */
using UnityEngine;

[System.Serializable]
public class SpriteReplacerData : ScriptableObject
{
    public bool hasAnimation;
    public Sprite[] anim_stage1;
    public Sprite[] anim_stage2;
    public Sprite[] anim_stage3;
    public Sprite[] spStages = new Sprite[3];
}
