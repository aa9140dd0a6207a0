using UnityEngine;

/// <summary>
/// The raised spike of a SpikeHidden trap: while its collider is armed it hurts the player who
/// touches it, pushing them away from the spike.
/// </summary>
public class Spike : MonoBehaviour
{
    public int damage = 10;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            int dir = transform.position.x < SemiSingleton<PlayerManager>.Instance.transform.position.x ? 1 : -1;
            SemiSingleton<PlayerManager>.Instance.ReceiveDamage(damage, dir);
        }
    }
}
