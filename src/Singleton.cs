using UnityEngine;

/// <summary>
/// Singleton pattern. Sirve para crear clases que solo puedan tener una instancia
/// </summary>
//Un singleton nos permite tener una única instancia de una clase. Dicho de otra forma, a un singleton solo se puede acceder de una forma. 
//Solo tenemos un objeto. Y este objeto tendrá que hacer todo lo que se nos ocurra.

//Aplicación de Singleton:

//MyClass.Instance.Method(); Solo se puede acceder de esta forma a esta clase. 

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    /// <summary>
    /// The first access uses an active T, otherwise it creates one. AddComponent runs Awake before
    /// returning, so a created instance also registers itself and survives scene loads.
    /// </summary>
    public static T Instance
    {
        get //Cuando le preguntan por Instance devuelve _instance
        {
            if (_instance == null) //La primera vez pasa por aquí porque _instance aún no está asignada
            {
                //Buscamos dentro de las instancias activas de T si no hemos asignado el valor

                _instance = FindObjectOfType<T>(); //Eso ya saca T

                if (_instance == null)
                {
                    GameObject newSingleton = new GameObject(typeof(T).Name);
                    _instance = newSingleton.AddComponent<T>();
                }
            }
            return _instance;
        }

    }

    /// <summary>
    /// Subclasses overriding Awake must call this. The first instance persists across scene loads,
    /// and copies that arrive with later scenes destroy their whole GameObject so the original
    /// keeps its state.
    /// </summary>
    public virtual void Awake()
    {
        if (_instance == null || _instance == this) //Si no hay ninguno asignado (o ya es esta) T queda asignado a esta instancia
        {
            _instance = this as T; //this porque va a cambiar la variable _instance la cual es estática y esta dentro de la clase Singleton genérica
            DontDestroyOnLoad(gameObject); //Cuando cargamos escena no te destruyas
        }
        else
        {
            Destroy(gameObject); //Destruyete 
        }
    }
}
