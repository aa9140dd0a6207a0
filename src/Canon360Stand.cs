/*
 * Reactivates the assigned canon whenever this stand is enabled and the canon is inactive.
 */
using UnityEngine;

public class Canon360Stand : MonoBehaviour
{
    public GameObject canon;
    private void OnEnable()
    {
        if (canon != null && !canon.activeInHierarchy)
        {
            canon.SetActive(true);
        }
    }
}
