/*
 * Turns touches on a four-button action pad into an Action value and highlights the matching
 * image. Start converts each child of the colliders_ transforms into a vertex in a normalized
 * space relative to this RectTransform, building one polygon per button. OnPointerDown maps the
 * touch into that same space and picks the first polygon that contains it, while OnDrag can only
 * move an Up press onto Left or Right. OnPointerUp clears the action and fades every image, and
 * CheckToReset clears Left or Right early. Two coroutines fade the images back in and fill the
 * spell cooldown image over time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/*
 * * * * * * * CONTROLES / CONTROLS * * * * * * *
 */

public class ActionControl : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler  
{
	/* * * * * * * VARIABLES * * * * * * */

	//public
	public Vector2 InputDirection 
	{
		get;
		set;
	}

	//se asignan en el inspector
	[Header("Programer variables")]
	public CanvasGroup imgLeft;           //imagenes del canvas / images of the canvas
	public CanvasGroup imgRight;
	public CanvasGroup imgUp;
	/// <summary>
	/// imgDown is optional: every use is guarded by a check on it, so the pad also works with three
	/// buttons.
	/// </summary>
	public CanvasGroup imgDown;

	public Camera mainCamera;
	
	/// <summary>
	/// Each child's position becomes one polygon vertex, taken in child order, so the children must
	/// follow the button's outline in sequence.
	/// </summary>
	public Transform colliders_Left;       //colliders
	public Transform colliders_Right;
	public Transform colliders_Up;
	public Transform colliders_Down;

	public float alphaNormal;                   //alpha images normal / alpha normal
	public float alphaFaded;                    //alpha imags faded / alpha faded
	
	//private
	private Vector2[] buttonPoint_Left;    //puntos limites del boton / button corner points
	private Vector2[] buttonPoint_Right;   
	private Vector2[] buttonPoint_Up;
	/// <summary>
	/// Stays null when imgDown is unassigned; Start then skips building it and CheckPolygonButton
	/// tests imgDown before reading it.
	/// </summary>
	private Vector2[] buttonPoint_Down;   

	/// <summary>
	/// Its sizeDelta and pivot define the normalized space shared by the vertices and the touches.
	/// </summary>
	private RectTransform imgActions;   // RectTransform of the gameobject

	public bool isMagicInCoolDown; //indica si la magia esta en cooldown
	/// <summary>
	/// Set on the first pointer down so that further presses are ignored until OnPointerUp or
	/// CheckToReset clears it.
	/// </summary>
	private bool _pressed;
	/// <summary>
	/// Set together with _pressed but cleared only by OnPointerUp, and read through
	/// GetIsJustPressed.
	/// </summary>
	private bool _isJustpressed;

	//public
	public Action actualAction;

	/*
	 * * * * * * INICIALIZACION * * * * *
	 */

	private IEnumerator Start () 
	{
		//Calculate the scale of the controls
		if (GameManager.IsTablet())
		{
			// On tablets the whole pad is drawn at 60 percent of its size.
			transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		}

		imgActions = GetComponent<RectTransform>(); 
		InputDirection = Vector2.zero;

		actualAction = Action.None;

		// The rest of Start runs one frame later, after the other objects' Start calls have run.
		yield return null;
		
		// The camera is replaced only when the tutorial has been played; otherwise the inspector
		// value is used for the conversions below.
		if (Singleton<SaveManager>.Instance.saveData.HasPlayTutorial)
		{
			if (GamePlayManager.Instance.isBoosLvl)
			{
				mainCamera = InGameBossUI.Instance.cameraInGame;
			}
			else
			{
				mainCamera = InGameUI.Instance.cameraInGame;
			}
		}

		//left
		Vector2 pos = new Vector2(0f, 0f);
		// One vertex slot per child; a vertex whose screen point misses the rect's plane stays at
		// (0,0).
		buttonPoint_Left = new Vector2[colliders_Left.childCount]; 
		Vector2 screenPos;
		for (int i = 0; i < buttonPoint_Left.Length; i++)
		{
			screenPos = RectTransformUtility.WorldToScreenPoint (mainCamera, colliders_Left.GetChild(i).transform.position);
			if (RectTransformUtility.ScreenPointToLocalPointInRectangle(imgActions, 
			                                                            screenPos, 
			                                                            mainCamera, out pos))
			{
				// Dividing by sizeDelta gives fractions of the rect. With pivot x at 1, local x
				// runs from minus the width to 0, so -1..0 maps to -1..1 via *2+1; with pivot 0 it
				// runs 0..1 and maps via *2-1. Example: pivot 0, width 200, local x 150 gives
				// 0.75, then 0.5.
				pos.x = pos.x / imgActions.sizeDelta.x;
				pos.y = pos.y / imgActions.sizeDelta.y;
				
				float x = imgActions.pivot.x == 1f ? pos.x * 2 + 1 : pos.x * 2 - 1;
				float y = imgActions.pivot.y == 1f ? pos.y * 2 + 1 : pos.y * 2 - 1;
				
				// InputDirection only holds the value briefly here; the array entry is what is
				// kept.
				InputDirection = new Vector2(x, y);;

				buttonPoint_Left[i] = InputDirection;
			}
		}

		//right
		buttonPoint_Right = new Vector2[colliders_Right.childCount]; 
		for (int i = 0; i < buttonPoint_Right.Length; i++)
		{
			screenPos = RectTransformUtility.WorldToScreenPoint (mainCamera, colliders_Right.GetChild(i).transform.position);
			if (RectTransformUtility.ScreenPointToLocalPointInRectangle(imgActions, 
			      screenPos, 
			                                                            mainCamera, out pos))
			{
				pos.x = pos.x / imgActions.sizeDelta.x;
				pos.y = pos.y / imgActions.sizeDelta.y;
				
				float x = imgActions.pivot.x == 1f ? pos.x * 2 + 1 : pos.x * 2 - 1;
				float y = imgActions.pivot.y == 1f ? pos.y * 2 + 1 : pos.y * 2 - 1;
				
				InputDirection = new Vector2(x, y);;

				buttonPoint_Right[i] = InputDirection;
			}
		}

		//up
		buttonPoint_Up = new Vector2[colliders_Up.childCount]; 
		for (int i = 0; i < buttonPoint_Up.Length; i++)
		{
			screenPos = RectTransformUtility.WorldToScreenPoint (mainCamera, colliders_Up.GetChild(i).transform.position);
			if (RectTransformUtility.ScreenPointToLocalPointInRectangle(imgActions, 
			                                                            screenPos, 
			                                                            mainCamera, out pos))
			{
				pos.x = pos.x / imgActions.sizeDelta.x;
				pos.y = pos.y / imgActions.sizeDelta.y;
				
				float x = imgActions.pivot.x == 1f ? pos.x * 2 + 1 : pos.x * 2 - 1;
				float y = imgActions.pivot.y == 1f ? pos.y * 2 + 1 : pos.y * 2 - 1;
				
				InputDirection = new Vector2(x, y);;

				buttonPoint_Up[i] = InputDirection;
			}
		}

		//down
		if (imgDown)
		{
			buttonPoint_Down = new Vector2[colliders_Down.childCount]; 
			for (int i = 0; i < buttonPoint_Down.Length; i++)
			{
				screenPos = RectTransformUtility.WorldToScreenPoint (mainCamera, colliders_Down.GetChild(i).transform.position);
				if (RectTransformUtility.ScreenPointToLocalPointInRectangle(imgActions, 
				                                                            screenPos, 
				                                                            mainCamera, out pos))
				{
					pos.x = pos.x / imgActions.sizeDelta.x;
					pos.y = pos.y / imgActions.sizeDelta.y;

					float x = imgActions.pivot.x == 1f ? pos.x * 2 + 1 : pos.x * 2 - 1;
					float y = imgActions.pivot.y == 1f ? pos.y * 2 + 1 : pos.y * 2 - 1;

					InputDirection = new Vector2(x, y);

					buttonPoint_Down[i] = InputDirection;
				}
			}
		}
	}

	/*
	 * * * * * * INPUTS * * * * *
	 */

	//los que devuelve el sistema
	public virtual void OnPointerUp(PointerEventData ped)
	{
		// Release ends the press whichever button was hit, fading all images and letting
		// OnPointerDown accept the next press.
		InputDirection = Vector2.zero;
		actualAction = Action.None;
		imgLeft.alpha = alphaFaded;
		imgRight.alpha = alphaFaded;
		imgUp.alpha = alphaFaded;

		if (imgDown)
		{
			imgDown.alpha = alphaFaded;
		}

		_pressed = false;
		_isJustpressed = false;
	}
	
	public virtual void OnPointerDown(PointerEventData ped)
	{
		// Only the first pointer down of a press is processed; later touches are ignored while
		// _pressed is set.
		if (!_pressed)
		{
			Vector2 pos = new Vector2(0f, 0f);
			if (RectTransformUtility.ScreenPointToLocalPointInRectangle(imgActions, ped.position, ped.pressEventCamera, out pos))
			{
				pos.x = pos.x / imgActions.sizeDelta.x;
				pos.y = pos.y / imgActions.sizeDelta.y;
				
				float x = imgActions.pivot.x == 1f ? pos.x * 2 + 1 : pos.x * 2 - 1;
				float y = imgActions.pivot.y == 1f ? pos.y * 2 + 1 : pos.y * 2 - 1;
				
				InputDirection = new Vector2(x, y);;
				
				// The touch goes through the same mapping that Start applied to the vertices, so
				// it can be tested against the polygons directly.
				CheckPolygonButton(InputDirection);
			}

			// _pressed is set even when the point misses the rect, so a miss still blocks other
			// presses until release.
			_pressed = true;
			_isJustpressed = true;
		}
	}
	
	public virtual void OnDrag(PointerEventData ped)
	{
		Vector2 pos = new Vector2(0f, 0f);
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(imgActions, ped.position, ped.pressEventCamera, out pos))
		{
			pos.x = pos.x / imgActions.sizeDelta.x;
			pos.y = pos.y / imgActions.sizeDelta.y;
			
			float x = imgActions.pivot.x == 1f ? pos.x * 2 + 1 : pos.x * 2 - 1;
			float y = imgActions.pivot.y == 1f ? pos.y * 2 + 1 : pos.y * 2 - 1;
			
			InputDirection = new Vector2(x, y);
			
			// Dragging changes the action only when the press started on Up, letting it slide into
			// Left or Right; the Up image keeps its alpha.
			if ((actualAction == Action.Up) && ContainsPoint(buttonPoint_Left, InputDirection))
			{
				imgLeft.alpha = alphaNormal;
				actualAction = Action.Left;
			}
			else if ((actualAction == Action.Up) && ContainsPoint(buttonPoint_Right, InputDirection))
			{
				imgRight.alpha = alphaNormal;
				actualAction = Action.Right;
			}
		}
	}

	/// <summary>
	/// Reads the InputDirection field that OnPointerDown has just set and tests the polygons in the
	/// order Left, Right, Up, Down, stopping at the first hit. Down yields Action.Swipe. A miss
	/// leaves actualAction unchanged.
	/// </summary>
	private void CheckPolygonButton(Vector2 vector)
	{
		if (ContainsPoint(buttonPoint_Left, InputDirection))
		{
			imgLeft.alpha = alphaNormal;
			actualAction = Action.Left;
		}
		else if (ContainsPoint(buttonPoint_Right, InputDirection))
		{
			imgRight.alpha = alphaNormal;
			actualAction = Action.Right;
		}
		else if (ContainsPoint(buttonPoint_Up, InputDirection))
		{
			imgUp.alpha = alphaNormal;
			actualAction = Action.Up;
		}
		else if (imgDown && ContainsPoint(buttonPoint_Down, InputDirection))
		{
			imgDown.alpha = alphaNormal;
			actualAction = Action.Swipe;
		}
	}

	public void CheckToReset()
	{
		if (_pressed)
		{
			// Only Left and Right are cleared here, and _pressed drops so a new pointer down is
			// accepted; Up and Swipe stay until OnPointerUp.
			if (actualAction != Action.None && actualAction != Action.Up && actualAction != Action.Swipe)
			{
				InputDirection = Vector2.zero;
				actualAction = Action.None;
				_pressed = false;
			}
		}
	}

	//like the get input down
	public bool GetIsJustPressed()
	{
		return _isJustpressed;
	}

	/// <summary>
	/// True while the pad should be shown; ActivateAllAnimation checks it every frame and stops
	/// fading once it turns false.
	/// </summary>
	private bool _inActive = true;
	
	public void ActivateAllControls()
	{
		_inActive = true;
		StartCoroutine(ActivateAllAnimation());
	}
	
	public void DeactivateAllControls()
	{
		// Clearing _inActive ends a running ActivateAllAnimation at its next loop check; the image
		// of the current action keeps its alpha.
		_inActive = false;
		StopCoroutine(ActivateAllAnimation());
		if (actualAction != Action.Right)
		{
			imgRight.alpha = alphaFaded;
		}
		if (actualAction != Action.Left)
		{
			imgLeft.alpha = alphaFaded;
		}
		if (actualAction != Action.Up)
		{
			imgUp.alpha = alphaFaded;
		}
		if (imgDown && actualAction != Action.Swipe)
		{
			imgDown.alpha = alphaFaded;
		}
	}
	
	public IEnumerator ActivateAllAnimation()
	{
		// Alpha moves from alphaFaded to alphaNormal over 0.5 s of scaled time; for example, 0.25
		// s in, it is halfway between them.
		float duration = 0.5f;
		float time = 0f;
		
		float startAlpha = alphaFaded;
		float endAlpha = alphaNormal;
		
		float tempAlpha = 0f;
		
		while (_inActive && time < duration)
		{
			tempAlpha = Mathf.Lerp(startAlpha, endAlpha, time / duration);
			imgRight.alpha = tempAlpha;
			imgLeft.alpha = tempAlpha;
			imgUp.alpha = tempAlpha;
			if (imgDown)
			{
				imgDown.alpha = tempAlpha;
			}
			time += Time.deltaTime;
			yield return null;
		}

		// Frame steps rarely land exactly on the duration, so the final alpha is set here, but
		// only if the fade was not cancelled.
		if (_inActive)
		{
			imgRight.alpha = endAlpha;
			imgLeft.alpha = endAlpha;
			imgUp.alpha = endAlpha;
			if (imgDown)
			{
				imgDown.alpha = endAlpha;
			}
		}
		
		yield return null;
	}

	/// <summary>
	/// The fill runs from 0 to 1 over coolDownTime while isMagicInCoolDown is true; with
	/// coolDownTime 2, fillAmount is 0.5 after 1 s. A zero time skips the loop and hides the image
	/// at once.
	/// </summary>
	private IEnumerator WaitingCooldown(int posArray, float coolDownTime, Image fillImage)
	{
		isMagicInCoolDown = true;
		fillImage.gameObject.SetActive(true);
		fillImage.fillAmount = 0f;
		float elapsedTime = 0f;
		while (elapsedTime < coolDownTime)
		{
			elapsedTime += Time.deltaTime;
			fillImage.fillAmount = elapsedTime / coolDownTime;
			yield return 0;
		}
		fillImage.fillAmount = 1f;
		fillImage.gameObject.SetActive(false);
		isMagicInCoolDown = false;
	}

	public void StartCoolDownMagic()
	{
		// The fill image is the first child of the Right button, and the duration comes from
		// InventoryManager.
		StartCoroutine(WaitingCooldown(2, InventoryManager.Instance.GetTotalCoolDown(), imgRight.transform.GetChild(0).GetComponent<Image>()));
	}

	/*
	 * FUNCION PARA RECOGER UNA LISTA DE PARES DE PUNTOS DE UN POILIGONO Y UN PUNTO CONCRETO
	 * DEVUELVE QUE ESTA DENTRO DEL PUNTO
	 */

	//Function for clipping a point to a polygon shape
	private bool ContainsPoint(Vector2[] polyPoints, Vector2 p)
	{
		// Even-odd ray casting: a ray from p toward +x toggles inside at each edge it crosses, so
		// an odd count means p is inside. j trails i to form the edge (j, i), starting with the
		// closing edge from the last vertex to the first. An empty array returns false.
		int j = polyPoints.Length - 1;
		bool inside = false;
		for (int i = 0; i < polyPoints.Length; j = i++)
		{
			// The half-open y test skips horizontal edges, so the division never sees a zero y
			// difference, and a vertex shared by two edges is counted once.
			if (((polyPoints[i].y <= p.y && p.y < polyPoints[j].y) || (polyPoints[j].y <= p.y && p.y < polyPoints[i].y)) &&
			   (p.x < (polyPoints[j].x - polyPoints[i].x) * (p.y - polyPoints[i].y) / (polyPoints[j].y - polyPoints[i].y) + polyPoints[i].x))
				
				inside = !inside;
		}

		return inside;
	}
}
