/*
 * Registers this object's Room with the main camera's controller on Awake.
 */
using UnityEngine;

public class FinalBossRoom : MonoBehaviour {
	private Room _room;

	private void Awake() {
		_room = GetComponent<Room>();

		Camera.main.GetComponent<CameraController>().SetActualRoom(_room);
	}
}
