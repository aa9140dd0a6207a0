using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingBossScene : MonoBehaviour
{
    [Header("Programer variables")]
    public Image fadeImage;
    public TextMeshProUGUI txtAdvice;
    public Image knightImage;
    public Camera mainCamera;
    public Room bossRoom;
    public GameObject playerFake;
    public PlayerManager player;
    public GameObject boss;
    public GameObject[] objectsToActivate;

    Material _material;

    BossEnterAnim bossEnterAnim;
    int _hitId;

    [Header("Design variables")]
    public float timeEntryPlayer = 3f;

    /// <summary>
    /// Random.Range(1, maxNumAdvice) excludes the upper bound, so the keys used run from advice1 to
    /// advice56.
    /// </summary>
    int maxNumAdvice = 57;//maximum number of advice

    // Start is called before the first frame update
    void Start()
    {
        _material = knightImage.material;
        // The property ID is looked up once and reused for both the set here and the reset when
        // the fade completes.
        _hitId = Shader.PropertyToID("_Hit");
        _material.SetFloat(_hitId, 1f);

        if(boss)
        {
            bossEnterAnim = boss.GetComponent<BossEnterAnim>();
        }

        int numAdvice = Random.Range(1, maxNumAdvice);
        string advice = Singleton<LocalizationManager>.Instance.GetLocalizedValue("advice" + numAdvice);
        // If no localized text comes back, the tip text stays as it was set in the scene.
        if(advice != null)
        {
            txtAdvice.text = advice;
        }
        // Only alpha is forced to 1, so the screen starts fully covered in the image's own colour.
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1f);
        LeanTween.alpha(fadeImage.rectTransform, 0f, 5f).setOnComplete( () => 
        {
            StartLoadingBoss();
        });
    }

    void StartLoadingBoss()
    {
        for(int i = 0; i < objectsToActivate.Length; i++)
        {
            objectsToActivate[i].SetActive(true);
        }

        // Each pool loads only if it is not loaded yet, so a pool that is already loaded is not
        // loaded a second time.
        if(SemiSingleton<ObjectPoolManager>.Instance.GetIsPoolLoaded() == false)
            SemiSingleton<ObjectPoolManager>.Instance.LoadPool();
        
        //Start pool PopUpes
        if(SemiSingleton<PopUpEffectManager>.Instance.GetIsPoolLoaded() == false)
            SemiSingleton<PopUpEffectManager>.Instance.LoadPool();

        LeanTween.alpha(fadeImage.rectTransform, 1f, 1f).setOnComplete(() => 
        {
            // Hides everything under this object's CanvasGroup at once; the object itself stays
            // active until EndBossAnimation.
            GetComponent<CanvasGroup>().alpha = 0f;

            _material.SetFloat(_hitId, 0f);

            // activate fake player
            PlayerFakeAnimation();
            // activate Boss
            BossAnimation();
        });
    }

    void PlayerFakeAnimation()
    {
        //add play zapatos
        Singleton<AudioPoolManager>.Instance.PlayAudio(EnumAudios.A_Steps);
        LeanTween.moveLocalX(player.gameObject, 0f, timeEntryPlayer);
        LeanTween.moveLocalX(playerFake, 0f, timeEntryPlayer).setOnComplete( () => 
        {
            playerFake.GetComponent<SpriteAnimationPlayerFake>().Iddle();
            Singleton<AudioPoolManager>.Instance.StopAudio(EnumAudios.A_Steps);
        });
    }

    void BossAnimation()
    {
        boss.SetActive(true);

        boss.transform.GetChild(0).GetComponent<FinalBoss>().ResetHitsEfect();

        // EndBossAnimation is the boss entry's completion callback, so the handover to gameplay
        // waits on the boss's vertical move, not on the player walk.
        bossEnterAnim.EnterAnimation(EndBossAnimation);
    }

    void EndBossAnimation()
    {
        Singleton<GameManager>.Instance.InvokeOnGame();
        SemiSingleton<InGameBossUI>.Instance.cnvGame.SetActive(true);
        player.gameObject.SetActive(true);
        playerFake.SetActive(false);

        // Disabled last, after the real player and the game HUD are active.
        this.gameObject.SetActive(false);
    }
}
