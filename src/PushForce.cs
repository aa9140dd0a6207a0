/*
 * Knockback for a Rigidbody2D. Push sets a velocity along direction and shows a hit flash, either
 * through ShaderHitController or by tinting the sprite for timeHasBeenHit. _isPushed stays true
 * until a caller reports ReachedGround, which also starts invulnerability when
 * InvulnerableAnimation is present. GetIsInGodMode reports true while the object is pushed or
 * invulnerable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script para empujar al jugador
/// </summary>
public class PushForce : MonoBehaviour
{   
    private Rigidbody2D _rb;
    private SpriteRenderer _spriteRender;
    private Color _normalColor;


    [Header("Game designer variables")]
    public float forceX = 10f;  //fuerza de empuje
    public float forceY = 10f;

    [Space]
    [Tooltip("Tiempo que estara en el color de hit justo al ser golpeado")]
    public float timeHasBeenHit = 0.1f;
    public Color _hitColor = Color.white;   //hit color shader

    private bool _isPushed = false;

    private bool _useShader = false;
    private ShaderHitController _shaderHitController;
    private InvulnerableAnimation _invulnerableAnimation;

    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _spriteRender = GetComponent<SpriteRenderer>();
        _shaderHitController = GetComponent<ShaderHitController>();
        _invulnerableAnimation = GetComponent<InvulnerableAnimation>();

        if(_shaderHitController)
            _useShader = true;
        
        if(_rb == null || _spriteRender == null)
        {
            Debug.LogError("Component " + this.name + " don't have a Rigidbody2D or a SpriteRender. Can't be pushed.");
        }

        if(_shaderHitController == null && _invulnerableAnimation == null)
        {
            Debug.LogWarning("No shader or invulnerable script attached to component");
        }

        // HasBeenHitAnimation restores this starting colour after the tint.
        _normalColor = _spriteRender.color;
    }

    private void OnEnable() 
    {
        _isPushed = false;    
    }
    
    //IsPushed es false si no ha llegado al suelo desde que se le empujo, mirar ReachedGround
    public void Push(int direction, float multiplicator = 1f)
    {   
        // With InvulnerableAnimation present, a push applies only when the object is neither
        // pushed nor invulnerable. Without it, every call overwrites the velocity. The hit effect
        // below plays in both cases, even when the push is skipped.
        if(_invulnerableAnimation != null)
        {
            if (!_isPushed && !_invulnerableAnimation.GetIsInvulnerable())
            {   
                _isPushed = true;
                // This sets the velocity rather than adding a force. Direction 1 with
                // multiplicator 0.5 and the default forces gives (5, 5), replacing the current
                // velocity.
                _rb.velocity = new Vector2(direction * forceX * multiplicator, forceY * multiplicator);
            }
        }
        else 
        {
            _isPushed = true;
            _rb.velocity = new Vector2(direction * forceX * multiplicator, forceY * multiplicator);
        }

        if(_useShader)
            _shaderHitController.ActivateHitEffect();
        else
            StartCoroutine(HasBeenHitAnimation());
    }

    //Se le pone un false en el isPushed para poder ser empujado de nuevo
    public void ReachedGround()
    {
        _isPushed = false;  

        if(_invulnerableAnimation != null)
        {
            // Invulnerability starts on landing, not at the moment of the hit.
            _invulnerableAnimation.MakeInvulnerable();
        }
    }

    /// <summary>
    /// Each run tints the sprite for timeHasBeenHit seconds, then restores _normalColor.
    /// </summary>
    IEnumerator HasBeenHitAnimation()
    {
        _spriteRender.color = _hitColor;

        yield return new WaitForSeconds(timeHasBeenHit);

        _spriteRender.color = _normalColor;

        yield return null;
    }

    public bool GetIsPushed()
    {
        return _isPushed;
    }

    /// <summary>
    /// True while airborne from a push or while invulnerable. Without InvulnerableAnimation, only
    /// the push counts.
    /// </summary>
    public bool GetIsInGodMode()
    {
        if(_isPushed || (_invulnerableAnimation != null && _invulnerableAnimation.GetIsInvulnerable()))
        {
            return true;
        }

        return false;
    }
}
