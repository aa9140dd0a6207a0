using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/*
 * * * * * * * CODIGO QUE SE EJECUTA EN EL MOMENTO / ALTO CONSUMO * * * * * * *
 */

public class CustomControls : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	/* * * * * * * VARIABLES * * * * * * */
	
	//public
	public Action actualAction;             //la accion seleccionada
	public Direction actualDirection;       //la direccion seleccionada

	//recoge el input de la pantalla
	private Vector2 InputDirection
	{
		get;
		set;
	}
	
	//private
	private RectTransform rectControls;     //rect del padre que contiene a los botones  
	
	//inspector / se asigna en el inspector
	public CustomControlButton[] buttons;
	public Vector2[] positions;
	
	public float minDistance = 150f;        //min distance for the two curresponding button executanting
	public float buttonsScale       = 1f;
	
	public bool usePoligonCollider  = true; //usa el poligono para detectar los botones
	public Camera mainCamera;               //la camara de la escena

	private ActivateControlsWithTime fadeControls;
	private CoolDownButton coolDownMagic;

	private bool _init;
	
	private void Start() 
	{
		positions = new Vector2[buttons.Length];    //buttons numbers
		rectControls = GetComponent<RectTransform>(); //Referencias de los botones y del padre 
		fadeControls = GetComponent<ActivateControlsWithTime>();

		// Index 1 must be the spell button for the cooldown fill; fewer than two buttons throws.
		coolDownMagic = buttons[1].GetComponent<CoolDownButton>();

		// Inspector positions are read first, then overwritten by saved data when there is any.
		InitMapedPositionsButtons();

		ControlsData temporal = Singleton<SaveManager>.Instance.saveData.controlsData;
		
		// A scale of 0 marks unsaved data, so the default layout is kept.
		if (temporal != null && temporal.scale != 0f)
			SetControlsData(temporal);

		// Without saved data the down button stays on, as in new data.
		if (temporal != null && !temporal.hasDownButton)
		{
			// Child 3 is the down button in the hierarchy order.
			transform.GetChild(3).gameObject.SetActive(false);
		}
		else
		{
			transform.GetChild(3).gameObject.SetActive(true);
		}

		if (JoystickController.Connected)
		{
			for (int i=0; i<buttons.Length; i++)
			{
				buttons[i].gameObject.SetActive(false);
			}
			// With a joystick, the touch buttons are hidden and the panel stops taking raycasts.
			GetComponent<Image>().raycastTarget = false;
		}

		_init = true;
	}
	
	//devuelve los datos customizados
	public void SetControlsData(ControlsData data)
	{
		for(int i=0;i<buttons.Length;i++)
		{			
			buttons[i].transform.localScale = new Vector3(data.scale, data.scale, data.scale);
			// data.positions must have at least buttons.Length entries, in the same order as
			// buttons.
			buttons[i].transform.localPosition = data.positions[i];
			positions[i] = data.positions[i];
		}

		if (!data.hasDownButton)
		{
			transform.GetChild(3).gameObject.SetActive(false);
		}
		else
		{
			transform.GetChild(3).gameObject.SetActive(true);
		}

	}
	
	//escala y pos
	public void SetControlsData(float range, float scale, Vector2[] pos)
	{
		Vector3 s = new Vector3(scale, scale, scale);
		
		for(int i=0;i<buttons.Length;i++)
		{	
			buttons[i].transform.localScale = s;
			buttons[i].transform.localPosition = pos[i];
			positions[i] = pos[i];
		}
		
		// range becomes the touch radius in local units used by GetClostestButton.
		minDistance = range;
	}
	
	void InitMapedPositionsButtons()
	{
		positions = new Vector2[buttons.Length];
		for (int i = 0; i < positions.Length; i++)
		{
			positions[i] = buttons[i].transform.localPosition;
		}
	}
	
	//inicializa la pulsacion de un evento de puntero
	public virtual void OnPointerDown(PointerEventData data)
	{
		if (GetInputClick(data))
		{
			int button = GetClostestButton();
			if (button != -1)
			{
				// Only action buttons are remembered, so dragging between movement buttons fires
				// every time.
				if (buttons[button].typeControl != TypeControl.Movement)
				{
					lastButton = button;
				}
				buttons[button].ExecuteDown(); //llama a la funcion boton para la accion correspondiente

				if (fadeControls)
				{
					fadeControls.InputMade();
				}
			}
			else
			{
				actualDirection = Direction.None;
				actualAction = Action.None;
			}
		}
	}
	
	//inicializa la pulsacion de un evento de puntero
	public virtual void OnPointerUp(PointerEventData data)
	{
		if (GetInputClick(data))
		{
			int button = GetClostestButton(); //recoge el mas proximo
			if (button != -1)
			{
				if (buttons[button].typeControl != TypeControl.Movement)
				{
					lastButton = button;
				}
				buttons[button].ExecuteUp();
			}
		}
		
	}
	
	//inicializa la pulsacion de un evento de drag
	public virtual void OnDrag(PointerEventData data)
	{
		if (GetInputClick(data))
		{
			int button = GetClostestButton();
			if (button != -1)
			{
				// Drag fires a button once on entry; staying over it adds nothing until the finger
				// leaves it.
				if (button != lastButton)
				{
					if (buttons[button].typeControl != TypeControl.Movement)
					{
						lastButton = button;
					}
					buttons[button].ExecuteDown();

					if (fadeControls)
					{
						fadeControls.InputMade();
					}
				}
			}
			else
			{
				actualDirection = Direction.None;
				actualAction = Action.None;
				// Leaving every button resets lastButton, so dragging back in fires again.
				lastButton = -1;
			}
		}
	}
	
	//recoge la pos en la pantalla
	bool GetInputClick(PointerEventData data)
	{
		Vector2 pos = new Vector2(0f, 0f);
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectControls, data.position, data.pressEventCamera, out pos))
		{
			// Local units of the parent rect, the same space as the stored button positions.
			InputDirection = new Vector2(pos.x, pos.y);
			return true;
		}
		return false;
	}

	int lastButton = -1;
	//comprueba el button mas proximo en funcion del punto de imput
	int GetClostestButton()
	{
		int button = -1;
		float minorDistance = float.MaxValue; //para nmo ser superado nunca
		float distance;
		for (int i=0;i<positions.Length;i++)
		{
			//obtengo la distancia entre el botne y el pounto en el que es presionado
			distance = Vector2.Distance(InputDirection, positions[i]);
			// Out of range of minDistance is ignored. On a tie the earlier index wins, since only
			// a strictly nearer button replaces it.
			if (distance <= minDistance) //si es mucho mayor que la min distance es descartado
			{
				if (distance < minorDistance) //si el nuevo boton es mas proximo - prioridad
				{
					minorDistance = distance; 	//asigno la distancia menor
					button = i;					//asigno el boton ganador
				}
				
				//si el boton ganador es el pad/swipe de mov. pongo el boton de mov. a none
				if (i==3 || i==4)
					actualDirection = Direction.None;
			}
		}
		return button;
	}
	
	//detecta que el juego no esta en foco para resetear
	void OnApplicationPause(bool pause)
	{
		// Clears movement so the player does not keep walking when the app resumes.
		if(pause)
			actualDirection = Direction.None;
	}

	void OnApplicationFocus(bool hasFocus)
	{
		if(!hasFocus)
			actualDirection = Direction.None;
	}

	public void CoolDownMagic()
	{
		if (coolDownMagic)
		{
			coolDownMagic.StartCoolDown(InventoryManager.Instance.GetTotalCoolDown());
		}
	}
}

//CLASE AUXILIAR PARA GUARDAR LOS DATOS PERSONALIZADOS
[System.Serializable]
public class ControlsData
{
	public float scale;
	public Vector2[] positions;
	public bool hasDownButton;

	public ControlsData(float scale, Vector2[] positions)
	{
		this.scale = scale;
		this.positions = positions;
		// New data always has the down button on.
		this.hasDownButton = true;
	}
}
