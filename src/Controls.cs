using UnityEngine;

/*
 * SCRIPTABLE OBJECT CONTROLS (AUXILIAR GENERATED TO EASE THE USAGE OF CONTROLS)
 * IE: // Controls controls = Resources.Load("Controls") as Controls; 
 */
 
public class Controls : ScriptableObject
{
	/* * * * * * * VARIABLES * * * * * * */
	
	public ControlsData[] customControls;
	public Control[] controls;

	/* * * * * * * FUNCTIONS * * * * * * */
	
	public int GetPosById(int id)
	{
		// Stays -1 when no control has the ID, so callers must check for -1 before indexing.
		int pos = -1;
		for (int i = 0; i < controls.Length; i++)
		{
			if (controls[i].ID == id)
			{
				pos = i;
				break;
			}
		}
		return pos;
	}
}
