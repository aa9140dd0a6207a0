/*
 * Toggles each door's wall and trigger objects from the sibling Room component's door states, so
 * open doors show triggers and closed doors show walls.
 */
using UnityEngine;

public class GeneralRoom : MonoBehaviour
{
    public GameObject[] doorTriggers;
    public GameObject[] doorWalls;

    #region Public Methods
    public void ActivateWalls()
    {
        Room room = GetComponent<Room>();
        // Walls and triggers are matched to doors by index, so nothing changes unless a Room
        // exists and the wall array length equals the door count.
        if (room != null && doorWalls.Length == room.doors.Length)
        {
            for (int i = 0; i < room.doors.Length; i++)
            {
                doorWalls[i].SetActive(!room.doors[i].active);
                doorTriggers[i].SetActive(room.doors[i].active);
            }
        }
    }
    #endregion
}
