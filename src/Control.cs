using UnityEngine;

/*
 * SCRIPTABLE OBJECT CONTROL (AUXILIAR GENERATED TO EASE THE USAGE OF CONTROLS)
 */

public class Control : ScriptableObject 
{
	/// <summary>
	/// ID is matched by Controls.GetPosById, so each ID should be unique; only the first match is
	/// ever found.
	/// </summary>
	public int ID;
	public MovementControl movementControls;                    //movement controls
	public ActionControl actionControls;                        //action controls
}
