/*
 * Damages the player on contact with a level-scaled amount, both on first overlap and on every
 * OnTriggerStay2D call while the overlap lasts, so the player's invulnerability check is what
 * spaces repeated hits.
 */
using UnityEngine;

public class EnemyTouchTrigger : MonoBehaviour
{
    public int touchDamage;
    public EnemyLevelsData levelValues;

    private int layerPlayer;

    // Start is called before the first frame update
    void Start()
    {
        // Cached once so the per-step checks skip the name lookup.
        layerPlayer = LayerMask.NameToLayer("Player");
    }

    // ---------------- COLLISION ----------------
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (SemiSingleton<PlayerManager>.Instance.GetIsInvulnerable()) return;
        // If hit player
        if (other.gameObject.layer == layerPlayer)
        {
            // The sign points from the enemy toward the player: an enemy left of the player gives
            // 1, otherwise -1.
            int dir = transform.position.x < SemiSingleton<PlayerManager>.Instance.transform.position.x ? 1 : -1;
            SemiSingleton<PlayerManager>.Instance.ReceiveDamage(levelValues.CalculateDamage(touchDamage), dir);
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (SemiSingleton<PlayerManager>.Instance.GetIsInvulnerable()) return;
        // If hit player
        if (other.gameObject.layer == layerPlayer)
        {
            int dir = transform.position.x < SemiSingleton<PlayerManager>.Instance.transform.position.x ? 1 : -1;
            SemiSingleton<PlayerManager>.Instance.ReceiveDamage(levelValues.CalculateDamage(touchDamage), dir);
        }
    }
}
