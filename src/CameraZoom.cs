using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CameraZoom : MonoBehaviour
{
	/* 
	 * * * * * * VARIABLES * * * * * * 
	 */

	public GameObject target;
	public float zoomTime = 1f;                //time for zoom to middle point
	public float slowTimeScale = 0.15f;        // resulting timeScale for the freeze and zoom effect
	public float destinationZoom = 3f;         //end zoomed value
	public float scaleTime = 0.3f;     		 //escalado de los efectos de camara

	private Vector3 _moveSpeed;              //camera speed during zoom out movement
	private float _zoomSpeed;                //camera speed during zoom out movement
	private float _scaleTimeSpeed;           //scale timeScale speed during effects
	private Camera _camera;                  //reference camera
	private Transform _playerTransform;      //refrenence for the capsule / player transform
	private Vector3 _initZoomPosition;        //zoom initial position
	private float _originalZoom;              //initial zoom
	private float _currentTime;              //current time elapsed during zoom out
	private bool _isActive;                  //indicates the zoom start

	private Vector3 _posActualCam;
	private UnityAction onComplete;
	
	// Use this for initialization
	void Start () 
	{
		//init variables
		_camera = gameObject.GetComponent<Camera>();
		_playerTransform = PlayerManager.Instance.transform;
		_originalZoom = _camera.orthographicSize;
		_isActive = false;
		
		_zoomSpeed = 0f;
		_scaleTimeSpeed  = 0f;

		// Clears any slow motion left from an earlier zoom.
		Time.timeScale = 1f;
	}

	/* 
	 * * * * * * ZOOM FUNCTION (ONLY THIS ONE IS CALLED) * * * * * * 
	 */

	//called when we want to start an slow zoom
	public void Zoom(UnityAction callback = null)
	{
		_isActive = true;
		onComplete = callback;

		//mean we disable the camera movement
		gameObject.GetComponent<CameraController>().isActive = false;
		
		/*
		 * INIT VARIABLES AND SPEEDS
		 */
		
		//the speed get divided by Zoom time so the zooming comes to end in the given Zoom Time
		_zoomSpeed = (_camera.orthographicSize - destinationZoom) / zoomTime;
		
		// Set before any Update so the lerp starts at the current camera position.
		_initZoomPosition = _camera.transform.position; //initial position
		_posActualCam = _initZoomPosition;
		
		//init the timers
		_currentTime = 0f; //avoid update corruption
		
		
		/*
		 * INIT OTHER SPEEDS AND OTHER ACTIONS
		 */
		
		Time.timeScale = slowTimeScale; //simpley set the time to slow scale 
		// Physics steps shrink with time scale. Example: 0.15 × 0.02 = 0.003 s per step, so
		// physics stays smooth.
		Time.fixedDeltaTime = Time.timeScale * 0.02f;
	}
	
	/* * * * * * * * * * * * * * * * * * * * * * * * * * * * *  
	 * * * * * * * * * * CORE CODE / HIGH CONSUMPTION * * * * * * * * * * * * *  
	 * * * * * * * * * * CODE THAT EXECUTES WHEN ACTIVATED * * * * * * * * * * *
	 * * * * * * * * * * WORKS LIKE A UPDATE FUNCTION * * * * * * * * * *  * * * 
	 * * * * * * * * * * * * * * * * * * * * * * * * * * * * */
	
	void Update ()
	{
		//execute the zoom movement
		if (_isActive)
		{
			// If the size is already at or below destinationZoom, the next frame ends the zoom at
			// once; _zoomSpeed is then zero or negative.
			if (_camera.orthographicSize > destinationZoom)
			{
				// Uses unscaled time so the zoom lasts zoomTime real seconds despite the slow time
				// scale. Example: from size 6 to 3 in 1 s at 3 units/s.
				_camera.orthographicSize -= (_zoomSpeed * (Time.unscaledDeltaTime));
				
				_currentTime += (Time.unscaledDeltaTime);

				// Caps the lerp factor at 1, since the size can reach the end a frame after the
				// time does.
				if (_currentTime > zoomTime)
				{
					_currentTime = zoomTime;
				}
				
				//update camera position
				_posActualCam.x = Mathf.Lerp(_initZoomPosition.x, _playerTransform.position.x, _currentTime/zoomTime);
				_posActualCam.y = Mathf.Lerp(_initZoomPosition.y, _playerTransform.position.y, _currentTime/zoomTime);
				//end pos cam
				_camera.transform.position = _posActualCam;
				
				if (_camera.orthographicSize < destinationZoom)
				{
					_camera.orthographicSize = destinationZoom;
				}
			}
			else
			{
				_isActive = false;  //stops calling the zoom methods
				_camera.orthographicSize = destinationZoom;
				// The end snaps to target, not to the player followed above; z=-10 keeps the
				// camera in front of the 2D scene.
				_camera.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, -10); //we set the direct desired position (we are near already)
				Time.timeScale = 1f;
				Time.fixedDeltaTime = Time.timeScale *0.02f;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}
	}

	/// <summary>
	/// Restores size, camera follow and time, but not position; the following controller moves the
	/// camera back.
	/// </summary>
	public void Reset()
	{
		_camera.orthographicSize = _originalZoom;
		gameObject.GetComponent<CameraController>().isActive = true;

		Time.timeScale = 1f;
		Time.fixedDeltaTime = Time.timeScale * 0.02f;
	}

	/*
	 * FUNCIONES EXCLUSIVAS PARA EL ZOOM DE LA CAMARA EN EL NIVEL DE JEFE
	 */

	public void ZoomToBossLvl(Vector3 posEnd, float zoomEnd, float time)
	{
		StartCoroutine(Zomming(posEnd, zoomEnd, time));
	}

	IEnumerator Zomming(Vector3 posEnd, float zoomEnd, float time)
	{
		float elapsedTime = 0f;
		Vector3 posStart = _camera.transform.position;
		posEnd.z = posStart.z;
		// Speed is worked out from the current size; a time of 0 divides by zero.
		float speed = (zoomEnd - _camera.orthographicSize) / time;
		
		//mean we disable the camera movement
		gameObject.GetComponent<CameraController>().isActive = false;

		while (elapsedTime < time)
		{
			elapsedTime += Time.deltaTime;
			// Scaled time: this zoom slows with timeScale and stops at 0.
			_camera.orthographicSize = _camera.orthographicSize + (speed * Time.deltaTime);
			_camera.transform.position = Vector3.Lerp(posStart, posEnd, elapsedTime / time);
			yield return 0;
		}
		
		// Snaps to zoomEnd to remove the overshoot of the last frame.
		_camera.orthographicSize = zoomEnd;
		_camera.transform.position = posEnd;
		gameObject.GetComponent<CameraController>().isActive = true;
	}
}
