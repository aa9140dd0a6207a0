/*
 * Moves a camera after the player while keeping it inside the current room, adds a timed random
 * shake, and lays out border sprites around the room. SetActualRoom stores the room, then either
 * recomputes the clamp limits through SetLevelBounds or, on boss levels, keeps the previous limits
 * and only repositions the edges. Each frame Update clamps the target position into
 * minCameraPos..maxCameraPos and adds the shake offset. Shake and StopShaking share the shake
 * state with Update, which ends a shake when its timer runs out. Room width and height are
 * multiplied by a factor of 12, and the horizontal half-extent of the view is the orthographic
 * size times the screen aspect.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [Header("Game designer variables")]
    [Tooltip("Limites del nivel (coger posicion de la camara minima y maxima)")]
    public Vector3 minCameraPos; 
    [Tooltip("Limites del nivel (coger posicion de la camara minima y maxima)")]
    public Vector3 maxCameraPos; 

    [Header("Programer variables")]
    public Transform player;
    [SerializeField]
    private Room _actualRoom;

    /// <summary>
    /// Shake state shared by Shake, StopShaking and Update: _elapsedTime counts up to _shakeTime,
    /// and _shakeAmout is the radius of the random offset.
    /// </summary>
    private float _shakeAmout;
    private float _shakeTime;
    private bool _isShaking;
    private Vector3 _shakeVector;
    private float _elapsedTime;

    /// <summary>
    /// When false, Update returns at once, which freezes both the camera and any running shake
    /// timer.
    /// </summary>
    public bool isActive;

    /// <summary>
    /// When false, the camera keeps its own x and y but is still clamped into the bounds every
    /// frame.
    /// </summary>
    public bool isFollowing
    {
        get;
        set;
    }

    /// <summary>
    /// Parent of the four edge sprites and the four rect blocks. SetEdgeSprites moves it to the
    /// room centre and places the children in its local space.
    /// </summary>
    public GameObject edges;
    public GameObject edgeBottom;
    public GameObject edgeRight;
    public GameObject edgeLeft;
    public GameObject edgeTop;
    public GameObject rectBottom;
    public GameObject rectTop;
    public GameObject rectLeft;
    public GameObject rectRight;

    /// <summary>
    /// Inset of each edge sprite from the room border.
    /// </summary>
    [Range(0, 0.5f)]
    public float margenEdges;

    /// <summary>
    /// Subtracted from the lower y limit, so the camera may sit lower than the room bottom would
    /// otherwise allow.
    /// </summary>
    public float spaceForControls = 1.5f;


    // Start is called before the first frame update
    void Start()
    {
        isActive = true;
        isFollowing = true;
        _isShaking = false;
        _shakeVector = new Vector3(0,0,0);
        _elapsedTime = 0f;

        // Bounds are computed at start only when a room was assigned in the inspector. Otherwise
        // the inspector min and max apply until SetActualRoom runs.
        if (_actualRoom != null)
        {
            SetLevelBounds();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isActive)
        {
            return;
        }

        if (_isShaking)
        {   
            _elapsedTime += Time.deltaTime;

            // A new random offset within radius _shakeAmout is picked each frame. Once the
            // duration passes, StopShaking clears the state and this same frame draws the unshaken
            // position.
            if (_elapsedTime < _shakeTime)
            {
                _shakeVector = Random.insideUnitSphere * _shakeAmout;
            }
            else
            {
                StopShaking();
            }
        }

        float _newX = transform.position.x;
        float _newY = transform.position.y;

        if (isFollowing)
        {
            _newX = player.position.x;
            _newY = player.position.y;
        }

        // When min equals max on an axis, as for rooms smaller than the view, the camera is pinned
        // to the room centre on that axis.
        _newX = Mathf.Clamp(_newX, minCameraPos.x, maxCameraPos.x);
        _newY = Mathf.Clamp(_newY, minCameraPos.y, maxCameraPos.y);

        if (_isShaking)
        {
            // The offset is added after clamping, so a shake can briefly move the view past the
            // bounds.
            transform.position = new Vector3(_newX, _newY, transform.position.z) + _shakeVector;
        }
        else
        {
            transform.position = new Vector3(_newX, _newY, transform.position.z);
        }
    }

    public void SetLevelBounds()
    {
        // Room width and height are multiplied by this factor before being compared with the view
        // size.
        float standByPixelPerUnit = 12;

        if(Singleton<SaveManager>.Instance.saveData.HasPlayTutorial == true)
        {
        }

        float _widthRoom = _actualRoom.width * standByPixelPerUnit;
        float _heightRoom = _actualRoom.height * standByPixelPerUnit;

        float _cameraOrthoSizeY = this.GetComponent<Camera>().orthographicSize;
        // Half the visible width, because orthographic size is half the visible height. For
        // example, size 5 on a 1920x1080 screen gives about 8.89.
        float _cameraOrthoSizeX = (_cameraOrthoSizeY * ((float)Screen.width / (float)Screen.height));

        float _minX, _maxX, _minY, _maxY;

        // A room narrower than the view can only be centred, so min and max both equal its x.
        // Otherwise the camera centre ranges from the left border plus half a view to the right
        // border minus half a view: a 30-wide room at x 0 with half-view 8.89 gives -6.11 to 6.11.
        if (_widthRoom < (_cameraOrthoSizeX * 2))
        {   
            _minX = _actualRoom.transform.position.x;
            _maxX = _actualRoom.transform.position.x;
        }
        else
        {
            _minX = (_actualRoom.transform.position.x - (_widthRoom / 2) + _cameraOrthoSizeX);
            _maxX = (_actualRoom.transform.position.x + (_widthRoom / 2) - _cameraOrthoSizeX);
        }

        // Same rule vertically, except that the lower limit also drops by spaceForControls, even
        // for short rooms.
        if (_heightRoom < (_cameraOrthoSizeY * 2))
        {   
            _minY = _actualRoom.transform.position.y - spaceForControls;
            _maxY = _actualRoom.transform.position.y;
        }
        else
        {
            _minY = (_actualRoom.transform.position.y - (_heightRoom / 2) + _cameraOrthoSizeY - spaceForControls);
            _maxY = (_actualRoom.transform.position.y + (_heightRoom / 2) - _cameraOrthoSizeY);
        }
            
        // Update reads only x and y from these, so z is left at 0.
        minCameraPos = new Vector3(_minX, _minY);
        maxCameraPos = new Vector3(_maxX, _maxY);

        if(edges != null)
            SetEdgeSprites();
    }
    
    /// <summary>
    /// Used on boss levels: the clamp limits stay as they were, and only the edge sprites are moved
    /// to the new room.
    /// </summary>
    private void SetBossLevelBounds()
    {
        if(edges != null)
            SetEdgeSprites();
        
    }

    /// <summary>
    /// Each edge sprite sits margenEdges inside a room border and is sized to the room width or
    /// height. Each rect block is placed just outside its edge.
    /// </summary>
    public void SetEdgeSprites()
    {
        float standByPixelPerUnit = 12;

        float _widthRoom = _actualRoom.width * standByPixelPerUnit;
        float _heightRoom = _actualRoom.height * standByPixelPerUnit;

        float _halfWidth = _widthRoom / 2;
        float _halfHeight = _heightRoom / 2;

        float _cameraOrthoSizeY = this.GetComponent<Camera>().orthographicSize;
        float _cameraOrthoSizeX = (_cameraOrthoSizeY * ((float)Screen.width / (float)Screen.height));

        float _rectThicknessHeight = 4;

        edges.transform.position = _actualRoom.transform.position;
        edgeBottom.transform.localPosition = new Vector3(edgeBottom.transform.localPosition.x, -_halfHeight + margenEdges, edgeBottom.transform.localPosition.z);
        edgeRight.transform.localPosition = new Vector3(_halfWidth - margenEdges, edgeRight.transform.localPosition.y, edgeRight.transform.localPosition.z);
        edgeLeft.transform.localPosition = new Vector3(-_halfWidth + margenEdges, edgeLeft.transform.localPosition.y, edgeLeft.transform.localPosition.z);
        edgeTop.transform.localPosition = new Vector3(edgeTop.transform.localPosition.x, _halfHeight - margenEdges, edgeTop.transform.localPosition.z);


        edgeBottom.GetComponent<SpriteRenderer>().size = new Vector2((_widthRoom + margenEdges / 2), 1);
        edgeTop.GetComponent<SpriteRenderer>().size = new Vector2((_widthRoom + margenEdges / 2), 1);

        edgeLeft.GetComponent<SpriteRenderer>().size = new Vector2((_heightRoom + margenEdges / 2), 1);
        edgeRight.GetComponent<SpriteRenderer>().size = new Vector2((_heightRoom + margenEdges / 2), 1);


        float _error = 0;

        // For a room narrower than the view, the blocks become 7 thick and each gets 14 extra
        // length.
        if (_widthRoom < (_cameraOrthoSizeX * 2))
        {   
            _rectThicknessHeight = 7;
            _error = _rectThicknessHeight * 2;
        }

        rectBottom.transform.localScale = new Vector3((_widthRoom + margenEdges / 2) + _error, _rectThicknessHeight, 1);
        rectTop.transform.localScale = new Vector3((_widthRoom + margenEdges / 2) + _error, _rectThicknessHeight, 1);

        rectLeft.transform.localScale = new Vector3(_rectThicknessHeight, (_heightRoom + margenEdges / 2) + _error, 1);
        rectRight.transform.localScale = new Vector3(_rectThicknessHeight, (_heightRoom + margenEdges / 2) + _error, 1);

        // Distance from an edge to the centre of its block, (thickness + 1) / 2. That is 2.5 for
        // thickness 4 and 4 for thickness 7.
        float semi = (_rectThicknessHeight + 1) * 0.5f;

        rectBottom.transform.localPosition = edgeBottom.transform.localPosition - new Vector3(0, semi, 0);
        rectTop.transform.localPosition = edgeTop.transform.localPosition + new Vector3(0, semi, 0);

        rectLeft.transform.localPosition = edgeLeft.transform.localPosition - new Vector3(semi, 0, 0);
        rectRight.transform.localPosition = edgeRight.transform.localPosition + new Vector3(semi, 0, 0);
    }

    /// <summary>
    /// Bounds or edges are recomputed immediately, so the room must already have its final size and
    /// position.
    /// </summary>
    public void SetActualRoom(Room room)
    {
        _actualRoom = room;

        if(SemiSingleton<GamePlayManager>.Instance.GetIsBossLvl())
        {
            SetBossLevelBounds();
        }
        else
        {
            SetLevelBounds();
        }
    }

    /// <summary>
    /// A shake replaces the running one only if its amount is at least as large, and then its timer
    /// restarts; a weaker request during a shake is ignored. For example, during a 0.3 shake,
    /// Shake(0.1, 2) leaves the 0.3 shake and its timer unchanged.
    /// </summary>
    public void Shake(float amout, float time)
    {
        if (_isShaking)
        {
            if (amout >= _shakeAmout)
            {// solo sobreescribo el valor si este vence, sino no
                _isShaking = true;
                _elapsedTime = 0f;

                _shakeAmout = amout;
                _shakeTime = time;
            }
        }
        else
        {
            _isShaking = true;
            _elapsedTime = 0f;

            _shakeAmout = amout;
            _shakeTime = time;
        }
    }
    
    /// <summary>
    /// The last offset vector is kept, but Update only adds it while shaking.
    /// </summary>
    public void StopShaking()
    {
        _isShaking = false;
        _shakeTime = 0f;
        _shakeAmout = 0f;
    }

}
