/*
 * Static helpers for a game controller: they check whether the first reported joystick has a name
 * and read the raw X and Y axes.
 */
using UnityEngine;

public class JoystickController : MonoBehaviour
{

	/// <summary>
	/// Cambiar nombre de los axis segun modificacioone en mobile input
	/// </summary>
	/// <value>The string axis.</value>
	private static string stringAxisX = "Joystick 1 X";
	private static string stringAxisY = "Joystick 1 Y";
	private static string stringAxis3X = "Joystick 3 X";
	private static string stringAxis3Y = "Joystick 3 Y";

	public static bool Connected;


	public static bool IsJoystickConnected()
	{
		// An empty first name counts as not connected; Connected holds the latest result.
		if (Input.GetJoystickNames().Length > 0 &&  Input.GetJoystickNames()[0].Length > 0) {
			Connected = true;
			return true;
		}
		Connected = false;
		return false;
	}

	public static Vector2 GetJoystick()
	{
		float axisX = 0;
		float axisY = 0;
		axisX = Input.GetAxisRaw (stringAxisX);
		// Each axis falls back to joystick 3 only when the joystick 1 reading is exactly zero, so
		// a moving first stick takes priority.
		if (axisX == 0)
			axisX = Input.GetAxisRaw (stringAxis3X);
		axisY = Input.GetAxisRaw (stringAxisY);
		if (axisY == 0)
			axisY = Input.GetAxisRaw (stringAxis3Y);
		return new Vector2 (axisX, axisY);
	}
}
