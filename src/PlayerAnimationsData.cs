/*
 * One character's animation sprites, read by PlayerAnimations; jumpSprites is indexed up to 2, so
 * it needs three entries.
 */
using UnityEngine;

public class PlayerAnimationsData : ScriptableObject
{
    public Sprite[] runSprites;
    public Sprite[] preswingSprites;
    public Sprite[] attackSprites;
    public Sprite[] jumpSprites;
    public Sprite[] castFireballSprites;
    public Sprite[] castSpellSprites;
    public Sprite[] idleSprites;
    public Sprite pushedSprite;
    public Sprite deadSprite;
}
