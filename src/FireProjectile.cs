/*
 * Fires a pooled projectile that hurts the player on contact and removes itself with a
 * type-specific particle burst. Init must be called after activation to set damage, position and
 * velocity. OnEnable starts a lifetime countdown, and the projectile disappears either when that
 * countdown ends or on contact. Ghost projectiles disappear only on touching the player. Every
 * other type disappears on any trigger contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireProjectile : MonoBehaviour
{
    public TypeProjectile type;
    public EnumAudios explosionAudio;
    private int damageDone;
    private int dir;
    public float timeToDestroy = 2;

    /// <summary>
    /// Activation starts a new countdown each time. Deactivating the object stops its coroutines,
    /// so a reused projectile never keeps an old timer.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(WaitAndDestroy());
    }

    /// <summary>
    /// The knockback side is only the sign of direction.x, with 0 counting as right. The velocity
    /// is direction times speed, so a non-unit direction also scales the speed.
    /// </summary>
    public void Init(Vector2 direction, float speed, int damage, Vector3 initialPos)
    {
        damageDone = damage;
        this.transform.position = initialPos;
        GetComponent<Rigidbody2D>().velocity = direction * speed;
        if (direction.x >= 0)
        {
            dir = 1;
        }
        else
        {
            dir = -1;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        // Audio plays on every player hit. A Ghost projectile deactivates here, so the check below
        // skips it.
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            SemiSingleton<PlayerManager>.Instance.ReceiveDamage(damageDone, dir);
            if(type == TypeProjectile.Ghost) {
                PlayEffect();
                gameObject.SetActive(false);
            }
            Singleton<AudioPoolManager>.Instance.PlayAudio(explosionAudio);
        }

        // Every non-Ghost type bursts on any trigger contact, including walls. Ghost projectiles
        // pass through everything except the player.
        if (type != TypeProjectile.Ghost)
        {
            PlayEffect();
            gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Any type not matched below, such as arrows, falls back to the arrow-hit effect.
    /// </summary>
    private void PlayEffect()
    {
        if (type == TypeProjectile.Ghost)
        {
            SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_BALLGHOST_EXPLOSION, this.gameObject.transform.position);
        }
        else if (type == TypeProjectile.Canon)
        {
            SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_BALL_EXPLOSION, this.gameObject.transform.position);
        }
        else if (type == TypeProjectile.BossSmall)
        {
            SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_BOSSBALL_SMALL, this.gameObject.transform.position);
        }
        else if (type == TypeProjectile.BossBig)
        {
            SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_BOSSBALL_BIG, this.gameObject.transform.position);
        }
        else 
        {
            SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_ARROWHIT, this.gameObject.transform.position);
        }
    }

    /// <summary>
    /// The timeout plays the same burst as a collision, so a projectile that hits nothing still
    /// visibly breaks.
    /// </summary>
    IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(timeToDestroy);
        PlayEffect();
        gameObject.SetActive(false);
    }
    
}
