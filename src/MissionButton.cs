/*
 * Opens a mission window by activating the assigned object when OpenWindow is called.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour
{
    public GameObject window;

    public void OpenWindow()
    {
        window.SetActive(true);
    }
}
