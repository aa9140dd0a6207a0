using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script para desactivar un item si no es cogido despues de X tiempo.
/// </summary>
public class AutoDestroy : MonoBehaviour
{   
    public float timeToDestroy = 2f;

    /// <summary>
    /// The countdown restarts on every enable, so a reused object gets the full time again.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(WaitAndDestroy());
    }

    IEnumerator WaitAndDestroy()
    {
        // Deactivating also stops this coroutine, so a picked-up item never runs it twice.
        yield return new WaitForSeconds(timeToDestroy); 

        this.gameObject.SetActive(false);
    }
}
