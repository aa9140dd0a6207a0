/*
 * Maps one on-screen button to player input. ExecuteDown and ExecuteUp branch on typeControl and
 * typeCustomButton, write a direction or action on the parent CustomControls and call
 * PlayerManager. Each action handler sets actualAction and then clears it within the same call, so
 * the player calls do the actual work.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CustomControlButton : MonoBehaviour
{
	[HideInInspector]
	public CustomControls customControls;   //variable que refenrencia a las CustomControls
	
	public TypeControl typeControl;         //el tipo de control que soy
	public CustomButton typeCustomButton;   // La accion que hago

	// Use this for initialization
	private IEnumerator Start () 
	{
		// Taken from the direct parent, so the button must sit under a CustomControls object.
		customControls = transform.parent.GetComponent<CustomControls>(); //inicializo la referencia
		yield return null;
	}
	
	//Ejecuta la funcion determinada
	public void ExecuteDown()
	{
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
			// Every movement press releases the swipe key, including types other than MoveLeft and
			// MoveRight.
			ButtonUp_Swipe();
		}
		else
		{
			if (typeCustomButton == CustomButton.Swipe)
			{
				ButtonDown_Swipe();
			}
			else
			{
				// Every action except Swipe releases the swipe key before acting.
				ButtonUp_Swipe();
			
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
			// Releasing Swipe releases the S key, and every action release ends with actualAction
			// at None.
			if (typeCustomButton == CustomButton.Swipe)
			{
				ButtonUp_Swipe();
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
		PlayerManager.Instance.sword.Swing();
		NoneAction();
	}

	public void ButtonDown_Spell()
	{
		customControls.actualAction = Action.Right;
		PlayerManager.Instance.GetComponent<SpellManager>().TryCastSpell();
		NoneAction();
	}

	public void ButtonDown_Jump()
	{
		// The space key is marked released before TryJump.
		PlayerManager.Instance.SetKeySpaceRelease(true);
		customControls.actualAction = Action.Up;
		PlayerManager.Instance.TryJump();
		NoneAction();
	}

	public void ButtonDown_Swipe()
	{
		customControls.actualAction = Action.Swipe;
		PlayerManager.Instance.SwipeDown();
		NoneAction();
	}

	public void ButtonUp_Jump()
	{
		PlayerManager.Instance.SetKeySpaceRelease(true);
	}

	public void ButtonUp_Swipe()
	{
		PlayerManager.Instance.SetKeyS(false);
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
