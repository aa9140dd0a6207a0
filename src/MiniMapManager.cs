/*
 * Switches between a small and a large minimap by toggling their UI objects and pointing one
 * camera at the matching render texture and orthographic size. The camera controller reads the
 * big-map flag kept here to choose between dragging and following the player. Rooms added to
 * minimapRooms can be revealed together with ShowAllMinimap.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniMapManager : SemiSingleton<MiniMapManager>
{
    public GameObject littleMiniMap;
    public GameObject bigMiniMap;

    public RenderTexture littleRenderMap;
    public RenderTexture bigRenderMap;

    public Camera mainCamera;

    private Transform _player;
    private Transform _cameraTransform;

    public List<GameObject> minimapRooms;

    private bool _showBigMiniMap;

    private void Awake()
    {
        base.Awake();

        // Creating the list in Awake means it exists before any Start runs, so rooms can be added
        // to it from other objects' Start.
        minimapRooms = new List<GameObject>();
    }

    void Start()
    {
        // The game opens in the small view, matching the flag's default of false, which Start
        // leaves unchanged.
        littleMiniMap.SetActive(true);
        bigMiniMap.SetActive(false);

        _cameraTransform = mainCamera.transform;
        _player = SemiSingleton<PlayerManager>.Instance.transform;
    }

    void Update()
    {
        // In debug builds, the O key reveals every registered room at once.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.O))
        {
            ShowAllMinimap();
        }
    }

    public void ShowLittleMinimap()
    {
        _showBigMiniMap = false;

        littleMiniMap.SetActive(!_showBigMiniMap);
        bigMiniMap.SetActive(_showBigMiniMap);
        mainCamera.targetTexture = littleRenderMap;
        // Orthographic size is half the visible height in world units, so 16 here against 50 for
        // the big map shows about three times the height.
        mainCamera.orthographicSize = 16;
    }

    public void ShowBigMinimap()
    {
        _showBigMiniMap = true;

        littleMiniMap.SetActive(!_showBigMiniMap);
        bigMiniMap.SetActive(_showBigMiniMap);
        mainCamera.targetTexture = bigRenderMap;
        mainCamera.orthographicSize = 50;
    }

    public void ShowAllMinimap()
    {
        for (int i = 0; i < minimapRooms.Count; i++)
        {
            minimapRooms[i].SetActive(true);
        }
    }

    public bool IsShowingBigMinimap()
    {
        return _showBigMiniMap;
    }
}
