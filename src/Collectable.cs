using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Son objetos que se mueven por el mapa tras la muerte de un enemigo
/// </summary>
public class Collectable : MonoBehaviour
{   
    protected Collider2D _colliderTrigger;
    protected Collider2D _colliderCollision;
    protected Rigidbody2D _rb;

    private float _timer;   //para permitir el pick-up
    protected bool _canPickUp;  //si puede ser recogido

    [Header("Game designer variables")]
    public Vector2 throwMin = new Vector2(0.5f, 2f);   //fuerza con se lanza el objeto en el minimo de X y el maximo de Y
    public Vector2 throwMax = new Vector2(1,3);   //fuerza con se lanza el objeto en el minimo de X y el maximo de Y

    public float minMovementX = 0.2f;
    public float timeWaitForPickUp =  0.3f;

    private int _layerParedAtravesable;
    private int _layerPared;
    private bool _init;

    public virtual void Awake()
    {
        _colliderCollision = this.gameObject.GetComponent<Collider2D>();
        // The solid collider lands the item on the ground, while the child trigger detects the
        // player; the child at index 0 is required.
        _colliderCollision.isTrigger = false;
        _colliderCollision.enabled = true;

        _colliderTrigger = this.gameObject.transform.GetChild(0).GetComponent<Collider2D>();
        _colliderTrigger.isTrigger = true;
        // The trigger stays off until timeWaitForPickUp has passed, so the item cannot be
        // collected the instant it spawns.
        _colliderTrigger.enabled = false;
       
        _rb = this.gameObject.GetComponent<Rigidbody2D>();

        float randX = Random.Range(throwMin.x, throwMax.x);
        float randY = Random.Range(throwMin.y, throwMax.y);

        _rb.velocity = new Vector2(randX, randY);
        
        _canPickUp = false;

        // OnEnable also runs before this on the first activation, so _init keeps the throw from
        // being applied twice.
        _init = true;

        _layerParedAtravesable = LayerMask.NameToLayer("ParedAtravesable");
        _layerPared = LayerMask.NameToLayer("Pared");
    }

    public virtual void OnEnable()
    {
        if(_init == true)
        {
            _colliderCollision.isTrigger = false;
            _colliderCollision.enabled = true;

            _colliderTrigger.isTrigger = true;
            _colliderTrigger.enabled = false;

            _canPickUp = false;

            _timer = 0;

            float randX = Random.Range(throwMin.x, throwMax.x);
            float randY = Random.Range(throwMin.y, throwMax.y);

            // Enforces a minimum sideways speed so the item never drops straight down; negative
            // values below the threshold become positive.
            if(Mathf.Abs(randX) < minMovementX)
            {
                randX = minMovementX;
            }

            _rb.velocity = new Vector2(randX, randY);
        }
    }

    //Si se desactiva el objeto reseteamos su velocidad, para la proxima vez que se acticve se mueva bien.
    private void OnDisable() 
    {
        if(_rb != null)
        {
            _rb.velocity = new Vector2(0, 0);
        }    
    }

    // Update is called once per frame
    public virtual void Update()
    {   
        if (!_canPickUp)
        {
            _timer += Time.deltaTime;

            if(_timer >= timeWaitForPickUp)
            {
                _colliderTrigger.enabled = true;
                _canPickUp = true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other) 
    {   
        if(!_canPickUp)
        {
            return;
        }

        if (other.gameObject.CompareTag("Player"))
        {
            _colliderTrigger.enabled = false;

            PickUp();
            // Deactivating right after PickUp keeps the Stay callback from collecting the item a
            // second time.
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Catches a player who was already inside the trigger when pickup became allowed.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other) 
    {
        if(!_canPickUp)
        {
            return;
        }

        if (other.gameObject.CompareTag("Player"))
        {
            _colliderTrigger.enabled = false;

            PickUp();
            this.gameObject.SetActive(false);
        }
    }

    private void OnCollisionEnter2D(Collision2D other) 
    {
        if(other.gameObject.layer == _layerParedAtravesable || other.gameObject.layer == _layerPared)
        {
            // On hitting a wall, horizontal speed is removed and the trigger is turned on early,
            // though _canPickUp still waits for the timer.
            _rb.velocity = new Vector2(0, _rb.velocity.y);
            _colliderTrigger.enabled = true;
        }
    }

    IEnumerator WaitForEndSoundAndDestroy(float time)
    {
        yield return new WaitForSeconds(time); 

        this.gameObject.SetActive(false);
    }

    public virtual void PickUp(){}
}
