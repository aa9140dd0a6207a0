/*
 * Mirrors the CustomControlButton dispatch for a CustomControlsEditor parent, writing only
 * direction and action values there and calling no player code. Each action method sets its Action
 * and clears it again within the same call, while a direction stays set until ExecuteUp calls
 * NoneMovement.
 */
using UnityEngine;

public class CustomControlButtonEditor : MonoBehaviour
{
	[HideInInspector]
	public CustomControlsEditor customControls;   //variable que refenrencia a las CustomControls

	public TypeControl typeControl;           //el tipo de control que soy
	public CustomButton typeCustomButton;     // La accion que hago
	
	// Use this for initialization
	void Start () 
	{
		// Taken from the direct parent, so the object must be a child of a CustomControlsEditor.
		customControls = transform.parent.GetComponent<CustomControlsEditor>(); //inicializo la referencia
	}
	
	//Ejecuta la funcion determinada
	public void ExecuteDown()
	{
		// Unlike the runtime button, a movement press here does not touch the swipe key, and Swipe
		// is tested last among the actions.
		if (typeControl == TypeControl.Movement)
		{
			if (typeCustomButton == CustomButton.MoveLeft)
			{
				ButtonDown_DirectionLeft();
			}
			else if (typeCustomButton == CustomButton.MoveRight)
			{
				ButtonDown_DirectionRight();
			}
		}
		else
		{
			if (typeCustomButton == CustomButton.Spell)
			{
				ButtonDown_Spell();
			}
			else if (typeCustomButton == CustomButton.Sword)
			{
				ButtonDown_Sword();
			}
			else if (typeCustomButton == CustomButton.Jump)
			{
				ButtonDown_Jump();
			}
			else if (typeCustomButton == CustomButton.Swipe)
			{
				ButtonDown_Swipe();
			}
		}
	}

	public void ExecuteUp()
	{
		if (typeControl == TypeControl.Movement)
		{
			NoneMovement();
		}
		else
		{
			// A Jump release goes through ButtonUp_Jump before the action is cleared.
			if (typeCustomButton == CustomButton.Jump)
			{
				ButtonUp_Jump();
			}
			NoneAction();
		}
	}

	public void ButtonDown_DirectionLeft()
	{
		customControls.actualDirection = Direction.Left;
	}

	public void ButtonDown_DirectionRight()
	{
		customControls.actualDirection = Direction.Right;
	}

	public void PointerEnter_DirectionLeft()
	{
		customControls.actualDirection = Direction.Left;
	}

	public void PointerEnter_DirectionRight()
	{
		customControls.actualDirection = Direction.Right;
	}

	public void ButtonDown_Sword()
	{
		customControls.actualAction = Action.Left;
		NoneAction();
	}

	public void ButtonDown_Spell()
	{
		customControls.actualAction = Action.Right;
		NoneAction();
	}

	public void ButtonDown_Jump()
	{
		customControls.actualAction = Action.Up;
		NoneAction();
	}

	public void ButtonDown_Swipe()
	{
		customControls.actualAction = Action.Swipe;
		NoneAction();
	}

	public void ButtonUp_Jump()
	{
	
	}

	public void NoneAction()
	{
		customControls.actualAction = Action.None;
	}

	public void NoneMovement()
	{
		customControls.actualDirection = Direction.None;
	}
}
