/*
 * Tracks whether the player's collider is inside this sword trigger. When the owning enemy calls
 * Hit, it damages the player with a level-scaled amount. FlipSword moves the sword between its
 * authored local offset and the X-mirrored one to match the parent sprite's flipX.
 */
using UnityEngine;

public class EnemySwordTrigger : MonoBehaviour
{
    public int damage;
    private SpriteRenderer _renderer;
    private Vector3 _position;
    private Vector3 _positionFlip;
    public EnemyLevelsData levelValues;
    /// <summary>
    /// Set and cleared by the trigger callbacks; Hit deals damage only while it is true.
    /// </summary>
    bool playerIn;

    void Awake()
    {
        _position = transform.localPosition;
        // Mirrors X for the flipped pose and keeps y and z.
        _positionFlip = new Vector3(-_position.x, _position.y, _position.z);
        _renderer = GetComponentInParent<SpriteRenderer>();
    }

    // ---------------- COLLISION ----------------
    void OnTriggerEnter2D(Collider2D collision)
    {
        // If hit player
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            playerIn = true;
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            playerIn = false;
        }
    }

    public void Hit()
    {
        if (!playerIn) return;
        if (SemiSingleton<PlayerManager>.Instance.GetIsInvulnerable()) return;

        // The knockback sign follows the sprite: a flipped sprite gives -1, otherwise 1.
        int dir = _renderer.flipX ? -1 : 1;
        
        SemiSingleton<PlayerManager>.Instance.ReceiveDamage(levelValues.CalculateDamage(damage), dir);
    }

    // ---------------- FLIP ----------------
    public void FlipSword()
    {
        if(_renderer.flipX == true)
        {
            transform.localPosition = _positionFlip;
        }
        else
        {
            transform.localPosition = _position;
        }
    }
}
