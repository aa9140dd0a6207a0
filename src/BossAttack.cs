/*
 * Holds one boss attack's settings and cooldown: UseAttack disables it, and ElapseTime adds up
 * time until timeCooldown is reached, then enables it again.
 */
using UnityEngine;

[System.Serializable]
public class BossAttack : ScriptableObject {
    public string attackName;
    public int weight;
    public float timeCooldown;
    public bool available = true;
    public AttackSource source;
    public AttackType type;

    float elapsedTime;

    public void UseAttack() {
        available = false;
    }

    void SetAvailable() {
        available = true;
    }

    public bool ElapseTime( float time ) {
        if ( !available ) {
            elapsedTime += time;
            // Leftover time is dropped: with a cooldown of 2, steps of 1.5 and 0.7 end at 0.
            if ( elapsedTime >= timeCooldown ) {
                elapsedTime = 0;
                SetAvailable();
                return true;
            }
        }
        return false;
    }
}
