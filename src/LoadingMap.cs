/*
 * Runs the loading screen between levels whenever GameManager fires its loading-map callback.
 * InitLoad shows a random tip and fades the overlay from opaque to clear. GenerateMap then readies
 * the object pools, restores a saved run's level and stage, recolors the camera and sprites for a
 * new stage, and either places the boss room or asks MapGenerator to build a map. When the map is
 * ready, EndLoadingMap fades the overlay back in, and EnterDungeonAnimation hides the loader and
 * signals the dungeon start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LoadingMap : MonoBehaviour {
    
    public Image fadeImage;
    public TextMeshProUGUI txtAdvice;
    public EnterDungeonAnim roomEnterAnim;
    public GameObject roomBossPrefab;
    public Camera mainCamera;
    public Image knightImage;
    private Material _material;
    private int _hitId;

    public SpectrumAdvice spectrumAdvice;

    private LocalizedTextMeshProUGUI localizedKey;

    private int maxNumAdvice = 57;
    
    private void Awake() {
        // Registered in Awake and removed in OnDestroy, so InitLoad fires for each loading while
        // this object exists.
        Singleton<GameManager>.Instance.AddOnLoadingMapFunction(new ListenerFunction(InitLoad));
        localizedKey = txtAdvice.GetComponent<LocalizedTextMeshProUGUI>();
        _material = knightImage.material;
        _hitId = Shader.PropertyToID("_Hit");
    }

    public void OnDestroy() {
        Singleton<GameManager>.Instance.RemoveOnLoadingMapFunction(new ListenerFunction(InitLoad));
    }

    private void InitLoad() {
        if (!gameObject.activeInHierarchy) {
            gameObject.SetActive(true);
        }
        // _Hit is set to 1 on the knight's material during loading and back to 0 at the end.
        _material.SetFloat(_hitId, 1);
        // Integer Random.Range excludes its maximum, so the key runs from advice1 to advice56.
        var rnd = Random.Range(1, maxNumAdvice);

        localizedKey.key = "advice" + rnd;
        txtAdvice.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(localizedKey.key);
        FadeOut();
    }

    private void FadeOut() {
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1);
        LeanTween.alpha(fadeImage.rectTransform, 0, 1.5f).setOnComplete(GenerateMap);
    }

    private void GenerateMap() {

        if (!SemiSingleton<ObjectPoolManager>.Instance.GetIsPoolLoaded()) {
            SemiSingleton<ObjectPoolManager>.Instance.LoadPool();
        }

        if (!SemiSingleton<PopUpEffectManager>.Instance.GetIsPoolLoaded()) {
            SemiSingleton<PopUpEffectManager>.Instance.LoadPool();
        }

        // A saved run sets the level and stage and forces the stage sprites to be applied.
        if (Singleton<SaveManager>.Instance.saveData.isRunSaved) {
            SemiSingleton<GamePlayManager>.Instance.SetLvl(Singleton<SaveManager>.Instance.saveData.runData.Level);
            SemiSingleton<GamePlayManager>.Instance.SetStage(Singleton<SaveManager>.Instance.saveData.runData.Stage);
            SemiSingleton<GamePlayManager>.Instance.SetNeedToChangeSprites(true);
        }

        if (SemiSingleton<GamePlayManager>.Instance.GetNeedToChangeSprites()) {
            SemiSingleton<GamePlayManager>.Instance.SetNeedToChangeSprites(false);
            var act = SemiSingleton<GamePlayManager>.Instance.GetStage();
            // Stages other than 1 to 3 keep the current background color.
            if (act == 1) {
                mainCamera.backgroundColor = new Color(23f/255f, 26f/255f, 31f/255f);
            } else if (act == 2) {
                mainCamera.backgroundColor = new Color(30f / 255f, 24f / 255f, 28f / 255f);
            } else if (act == 3) {
                mainCamera.backgroundColor = new Color(31f / 255f, 7f / 255f, 3f / 255f);
            }
            SemiSingleton<ObjectPoolManager>.Instance.UpdateSpritesPrefabs();
            roomEnterAnim.UpdateSpritesPrefabs();
        }
        if (SemiSingleton<GamePlayManager>.Instance.GetIsBossLvl()) {
            SemiSingleton<MapGenerator>.Instance.gameObject.SetActive(false);
            var newRoom = Object.Instantiate(roomBossPrefab);
            // The boss room is a single prefab placed at a fixed spot, so loading ends at once
            // without map generation.
            newRoom.transform.position = new Vector3(132f, 186f, 0);
            mainCamera.GetComponent<CameraController>().SetActualRoom(newRoom.GetComponent<Room>());
            EndLoadingMap();
        } else {
            // Generation finishes by calling EndLoadingMap itself.
            SemiSingleton<MapGenerator>.Instance.GenerateMap(EndLoadingMap);
            spectrumAdvice.GetSentence();
        }
    }

    private void EndLoadingMap() {
        LeanTween.alpha(fadeImage.rectTransform, 1, 1.5f).setOnComplete(EnterDungeonAnimation);
    }

    private void EnterDungeonAnimation() {
        _material.SetFloat(_hitId, 0);
        gameObject.SetActive(false);
        Singleton<GameManager>.Instance.InvokeOnEnterDungeon();
        SemiSingleton<InGameUI>.Instance.OpenLevelProgress();
    }
}
