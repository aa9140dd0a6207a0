using UnityEngine;

//Same as Singleton but without the DontDestroyOnLoad function
public class SemiSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    /// <summary>
    /// The first access uses an active T in the scene, otherwise it creates a GameObject with T. A
    /// destroyed instance compares equal to null, so the next access finds or creates one again.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                //Buscamos dentro de las instancias activas de T si no hemos asignado el valor

                _instance = FindObjectOfType<T>(); //Eso ya saca T

                if (_instance == null)
                {
                    GameObject newSingleton = new GameObject(typeof(T).Name);
                    if (newSingleton.name.Equals("UIMenuManager"))
                    {
                        Debug.Log("e");
                    }
                    else
                    {
                        Debug.Log("Instance of"+ newSingleton.name);
                    }

                    _instance = newSingleton.AddComponent<T>();
                }
            }
            return _instance;
        }

    }

    /// <summary>
    /// Subclasses overriding Awake must call this. A duplicate destroys its whole GameObject,
    /// including any other components on it.
    /// </summary>
    public virtual void Awake()
    {
        if (_instance == null) //Si no hay ninguno asignado T queda asignado a esta instancia
        {
            _instance = this as T; 
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }
}
