using UnityEngine;

/*
 * * * * * * * CODIGO PARA UN EFECTO DE FADE POR INACTIVIDAD / ALTO CONSUMO * * * * * * *
 */

public class ActivateControlsWithTime : MonoBehaviour
{
	/*
	 *  * * * * * * * VARIABLES * * * * * * *
	 */

	//privadas
	private CustomControls _customControls;       //referencias a los controles personalizados
	private CanvasGroup _cnvGroup;                //referencia al CanvasGroup del padre de los botones
	private float _time;                          //variable auxiliar

	
	//se asignan en el inspector
	
	[Header("Game designer variables")]
	[Tooltip("Tiempo que pasa sin tocar ningun boton para resaltarlos")]
	public float duration = 2f;                   //time until it changes to the fadedAlpha

	public float maxAlpha = 1f;                   //the CanvasGroup alpha
    public float minAlpha = 0.5f;                 //the CanvasGroup alpha when faded

	private bool _activated = true;

	//se asignan en el inspector
	public GameObject gameTutorial;


	/*
	 * * * * * * * INICIALIZACION * * * * * * *
	 */
	
	// Use this for initialization
	private void Start () 
	{
		_customControls = GetComponent<CustomControls>(); //referencia a los controles personalizados
		_cnvGroup = GetComponent<CanvasGroup>();          //RefereNcia
		// The countdown to full alpha only runs after an input has faded the controls.
		_time = duration;

		if (!Singleton<SaveManager>.Instance.saveData.TutorialInGame && gameTutorial != null)
		{
			gameTutorial.SetActive(true);
		}
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if (_cnvGroup == null)
		{
			return;
		}

		if (!_activated)
		{
			_time -= Time.deltaTime;
			if (_time <= 0)
			{
				_activated = true;
				ActivateAllControls();
				_time = duration;
			}
		}
	}


	/*
	 * * * * * * * FUNCIONES PUBLICAS * * * * * * *
	 */

	//cuando se toca el boton
	public void InputMade()
	{
		// Every touch restarts the 2 s wait; only the first one starts the fade out.
		if (_activated)
		{
			_activated = false;
			DeactivateAllControls();
			_time = duration;
		}
		else
		{
			_time = duration;
		}
	}

	public void ActivateAllControls()
	{
		_activated = true;
		// Both tweens take 0.5 s, separate from the wait set by duration.
		LeanTween.alphaCanvas(_cnvGroup, maxAlpha, 0.5f);
	}

	public void DeactivateAllControls()
	{
		LeanTween.alphaCanvas(_cnvGroup, minAlpha, 0.5f);
		_activated = false;
	}
}
