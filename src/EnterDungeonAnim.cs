using UnityEngine;

public class EnterDungeonAnim : MonoBehaviour
{
    [Header("Programer variables")]
    public GameObject playerFake;
    public GameObject door;
    public GameObject cameraFadeEgdes;
    public GameObject cnvMiniMap;
    public GameObject mainCamera;
    public GameObject room;

    private SpriteAnimationPlayerFake playerFakeAnimation;

    [Header("Desing variables")]
    public float timeCamera = 4f;
    public float timePlayer = 3f;
    public float timeDelayDoor = 2.5f;
    public float timeClosingDoor = 0.5f;


    void Start()
    {
        playerFakeAnimation = playerFake.GetComponent<SpriteAnimationPlayerFake>();
        Singleton<GameManager>.Instance.AddOnEnterDungeonFunction(new ListenerFunction(EnterDungeon));
    }

    private void OnDestroy()
    {
        Singleton<GameManager>.Instance.RemoveOnEnterDungeonFunction(new ListenerFunction(EnterDungeon));
    }

    public void EnterDungeon()
    {
        // Don't active on Boss Lvl
        if (!GamePlayManager.Instance.GetIsBossLvl())
        {
            this.gameObject.SetActive(true);
            cameraFadeEgdes.SetActive(false);
            cnvMiniMap.SetActive(false);
            MapGenerator.Instance.gameObject.SetActive(true);

            playerFake.transform.position = new Vector3(105, 176, 0);
            mainCamera.transform.position = new Vector3(105, 177, -10);
            mainCamera.GetComponent<CameraController>().isActive = false;
            // Resets the door's X scale to 1 so the closing tween always runs from 1 down to 0.32,
            // even on a repeat entry.
            door.transform.localScale = new Vector3(1, door.transform.localScale.y, 1);
            playerFakeAnimation.SetIsActive(true);
            LeanTween.moveX(playerFake, 118, timePlayer).setOnComplete(() => {
                playerFakeAnimation.SetIsActive(false);
                playerFake.GetComponent<SpriteRenderer>().sprite = playerFakeAnimation.selected.idleSprites[0];
            });

            // Audio cerrando puerta
            LeanTween.scale(door, new Vector3(0.32f, door.transform.localScale.y, 1), timeClosingDoor).setDelay(timeDelayDoor).setOnStart(() => {
                door.GetComponent<AudioSource>().Play();
            });

            // With the default timings the camera (4 s) outlasts the walk (3 s) and the door (2.5
            // s delay plus 0.5 s), so EndAnimations runs after both other tweens.
            LeanTween.moveX(mainCamera, mainCamera.GetComponent<CameraController>().minCameraPos.x, timeCamera).setOnComplete(EndAnimations);
            
        }
        
    }

    private void EndAnimations()
    {
        // No hacerlo en lvl de boss
        if (!GamePlayManager.Instance.GetIsBossLvl())
        {
            cnvMiniMap.SetActive(true);
        }
        mainCamera.GetComponent<CameraController>().isActive = true;
        cameraFadeEgdes.SetActive(true);
        // Hiding here doesn't block later entries: EnterDungeon is reached through the GameManager
        // listener and reactivates this object itself.
        this.gameObject.SetActive(false);
        Singleton<GameManager>.Instance.InvokeOnGame();
    }

    public void UpdateSpritesPrefabs()
    {
        SpriteReplacer[] spriteReplacers = room.GetComponentsInChildren<SpriteReplacer>(true);
        for (int i = 0; i < spriteReplacers.Length; i++)
        {
            spriteReplacers[i].Change();
        }
    }

}
