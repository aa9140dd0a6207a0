/*
 * Mirrors this component's enabled state onto one target object, showing it on enable and hiding
 * it on disable when a target is assigned.
 */
using UnityEngine;

public class ActiveWithObject : MonoBehaviour
{
    public GameObject objectToActivate;

    private void OnEnable() 
    {
        if(objectToActivate)
            objectToActivate.SetActive(true);
    }

    private void OnDisable() 
    {
        if(objectToActivate)
            objectToActivate.SetActive(false);
    }
}
