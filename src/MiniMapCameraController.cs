/*
 * Positions the minimap camera, but only while the game is in the Game state. In the small minimap
 * it jumps to the player's x and y on every third frame. When the manager reports the big minimap,
 * it runs every frame, is dragged by the first touch and is clamped to the level bounds. Start
 * caches the player, the camera's starting z and the manager, and hands SetLevelBounds to the map
 * generator so that level generation supplies the bounds.
 */
using UnityEngine;

public class MiniMapCameraController : MonoBehaviour
{
    [Header("Game designer variables")]
    public Vector2 minCameraPos;
    public Vector2 maxCameraPos;

    [Header("Programer variables")]
    private Transform _player;
    private float _z;

    public bool isFollowing;
    public float movementSpeed;

    private MiniMapManager _mapManager;

    private Vector2 _deltaPos;

    // Start is called before the first frame update
    void Start()
    {
        _player = SemiSingleton<PlayerManager>.Instance.transform;

        // The starting z is kept so repositioning only ever changes x and y and the camera keeps
        // its depth.
        _z = transform.position.z;

        isFollowing = true;

        _mapManager = SemiSingleton<MiniMapManager>.Instance;

        SemiSingleton<MapGenerator>.Instance.minimapFunction = SetLevelBounds;
    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton<GameManager>.Instance.GetState() != State.Game)
            return;

        // Following the player runs only on frames whose count divides by 3, while the big map
        // updates every frame so drags are not skipped.
        if (Time.frameCount % 3 == 0 || _mapManager.IsShowingBigMinimap())
        {
            float x = 0;
            float z = 0;

            if (_mapManager.IsShowingBigMinimap())
            {
                x = transform.position.x;
                z = transform.position.y;

                if (Input.touchCount > 0)
                {
                    _deltaPos = Input.GetTouch(0).deltaPosition;

                    // Subtracting the delta moves the view against the finger: a touch moving 10
                    // pixels right with movementSpeed 0.1 shifts the camera 1 unit left.
                    x -= _deltaPos.x * movementSpeed;
                    z -= _deltaPos.y * movementSpeed;

                    // Clamping happens only while a touch is present; with no touch the camera
                    // keeps its current position.
                    x = Mathf.Clamp(x, minCameraPos.x, maxCameraPos.x);
                    z = Mathf.Clamp(z, minCameraPos.y, maxCameraPos.y);
                }
            }
            else
            {
                x = _player.position.x;
                z = _player.position.y;
            }

            // The local named z holds a world y value here, and the cached _z keeps the camera's
            // depth.
            transform.position = new Vector3(x, z, _z);
        }
    }

    public void SetLevelBounds(Vector2 min, Vector2 max)
    {
        minCameraPos = min;
        maxCameraPos = max;
    }
}
