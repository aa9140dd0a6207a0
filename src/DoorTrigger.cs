/*
 * Moves the player between rooms. When the Player enters this trigger, it follows the door at
 * doorPosition in the parent Room to its linked room. The camera is set to the target room, which
 * is shown on the minimap and counted as explored the first time. Pooled objects and particles are
 * then cleared, and the current room is deactivated before the target is activated.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour
{

    public int doorPosition;

    private Room room;

    private SpriteRenderer renderer;

    void Awake()
    {
        room = GetComponentInParent<Room>();
        renderer = GetComponent<SpriteRenderer>();
        renderer.enabled = false;
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (room == null) //Esto sucede porque se equivoco en la posicion de los trigger
        {
            room = GetComponentInParent<Room>();
            return;
        }

        if (!collision.tag.Equals("Player")) return;

        room = GetComponentInParent<Room>();
        // Does nothing for an inactive door, or when the parent room is already the current room.
        if (room.doors[doorPosition].active == false || RoomStatistics.Instance.currentRoom == room) return;

        Room targetRoom = room.doors[doorPosition].room;
        Camera.main.GetComponent<CameraController>().SetActualRoom(targetRoom);
        if (targetRoom.minimapSprite != null && !targetRoom.visibleInMinimap)
        {
            targetRoom.visibleInMinimap = true;
            targetRoom.minimapSprite.gameObject.SetActive(true);
            StatsManager.Instance.AddRoomExplored();
        }

        ObjectPoolManager.Instance.DeactivateObjects();
        PopUpEffectManager.Instance.StopAllParticles();

        room.gameObject.SetActive(false);
        targetRoom.gameObject.SetActive(true);

        GamePlayManager.Instance.actualRoom = targetRoom.name + " // " + targetRoom.transform.GetComponent<VariantsData>().GetVariantsString();
    }

    public void ActiveSprite()
    {
        if (room.doors[doorPosition].active)
            renderer.enabled = true;
    }
}
