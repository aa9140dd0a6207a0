/*
 * Shows the dungeon entry panel. On each enable it fills in the entry-cost percentage and the
 * warning sentence from saved stats and localized strings. It shows or hides the prestige panel,
 * setting that panel's tier sprite and title. It then runs a chain of LeanTween callbacks: the
 * background fades in, the reward box spins and grows away, the icon pops and wobbles, the text,
 * warning and prestige panel scale in, and a particle trail brings in the key, which then bobs.
 * OnDisable cancels every tween in that chain and resets the icon's scale and rotation so the next
 * enable starts from the same state.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DungeonKeyUI : MonoBehaviour
{
    /// <summary>
    /// Set before the warning sentence is built, because that sentence reuses this label's text.
    /// </summary>
    public TextMeshProUGUI txtPercentage;

    [Header("Open Animation")]
    public float fadeTime = .2f;
    public RectTransform background;
    public GameObject icon;
    public GameObject rewardBox;
    public Color rewardBoxColor;
    public GameObject textElement;
    public GameObject imgWarning;
    public ParticleSystem rewardParticles;    
    public float boxScaleMax = 8f;
    public float boxAnimTime = .25f;
    public float iconBackTime = .2f;
    /// <summary>
    /// Passed as the delay of the icon pop that follows the reward box's disappearance in
    /// OpenAnimation.
    /// </summary>
    public float delayOnBack = -1f;
    public float textFadeInTime = .2f;
    public GameObject imgKey;
    public Image btPlayRibbon;
    public RectMask2D mask2d;
    public bool showParticles = true;
    public GameObject pnlPrestige;
    [Header("Key Entry Animation")]
    public ParticleSystem keyParticles;

    [Header("Key Idle Animation")]
    public float idleMaxPos;
    public float idleTime;
    /// <summary>
    /// Stored in Start and restored at every key entry, so a bob interrupted mid-loop never becomes
    /// the new resting point. OnEnable runs before Start, but KeyEntryAnimation is reached only
    /// after several tweens complete, by which time this value has been captured.
    /// </summary>
    private Vector3 _keyPosition;

    public LeanTweenType boxEaseType;
    public LeanTweenType txtEaseType;
    public LeanTweenType idleEaseType;

    private void Start()
    {
        _keyPosition = imgKey.transform.localPosition;
    }

    private void OnEnable()
    {
        // entryCost is a fraction, so a cost of 0.25 shows as "25%".
        txtPercentage.text = "" + SaveManager.Instance.saveData.statsPermanents.entryCost * 100 + "%";
        // The parts are joined with no spaces added, so any spacing has to come from the localized
        // strings.
        textElement.GetComponent<TextMeshProUGUI>().text = "" + LocalizationManager.Instance.GetLocalizedValue("will_lose") + txtPercentage.text + LocalizationManager.Instance.GetLocalizedValue("of_unspent");

        if (SaveManager.Instance.saveData.Prestige > 0 && pnlPrestige != null)
        {
            pnlPrestige.gameObject.SetActive(true);
            // Tiers 1 to 4 index the sprite array by tier at 160x200; tier 5 and above all use
            // entry 5 at 218x240. The array therefore needs at least six entries, and entry 0 is
            // not used here.
            if(SaveManager.Instance.saveData.Prestige < 5)
            {
                // Relies on child order in the prestige panel: child 2 holds the tier image and
                // child 1 the title text.
                pnlPrestige.transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().sprite = UIMenuManager.Instance.spritesPrestiges[SaveManager.Instance.saveData.Prestige];
                pnlPrestige.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(160, 200);
            }
            else
            {
                pnlPrestige.transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().sprite = UIMenuManager.Instance.spritesPrestiges[5];
                pnlPrestige.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(218, 240);
            }
            // Values above 5 fall to the default and share the infernal title with tier 5.
            switch (SaveManager.Instance.saveData.Prestige)
            {
                case 1:
                    pnlPrestige.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetLocalizedValue("bronze_dungeon");
                    break;
                case 2:
                    pnlPrestige.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetLocalizedValue("silver_dungeon");
                    break;
                case 3:
                    pnlPrestige.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetLocalizedValue("gold_dungeon");
                    break;
                case 4:
                    pnlPrestige.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetLocalizedValue("diamond_dungeon");
                    break;
                case 5:
                    pnlPrestige.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetLocalizedValue("infernal_dungeon");
                    break;
                default:
                    pnlPrestige.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetLocalizedValue("infernal_dungeon");
                    break;
            }
        }
        else
        {
            if (pnlPrestige != null)
            {
                pnlPrestige.gameObject.SetActive(false);
            }
        }

        OpenAnimation();
    }

    private void OnDisable()
    {
        // Canceling stops the callbacks of a half-finished chain from carrying on after the panel
        // is disabled.
        LeanTween.cancel(background);
        LeanTween.cancel(icon.gameObject);
        LeanTween.cancel(rewardBox);
        LeanTween.cancel(textElement.gameObject);
        if (pnlPrestige != null)
        {
            LeanTween.cancel(pnlPrestige);
        }
        LeanTween.cancel(imgWarning);
        LeanTween.cancel(imgKey.gameObject);
        // The particle object is active only while the key entry move is running, so only then is
        // there a tween to cancel.
        if (keyParticles.gameObject.activeSelf)
        {
            LeanTween.cancel(keyParticles.gameObject);
            keyParticles.gameObject.SetActive(false);
        }
        keyParticles.Stop();
        icon.transform.localScale = Vector3.one;
        icon.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
    }

    public void OpenAnimation()
    {
        // Sets every animated element to its hidden start state so the chain below always plays
        // from the same point.
        background.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        icon.SetActive(false);
        icon.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        Vector3 rotation = icon.transform.rotation.eulerAngles;
        // The extra 20 degree tilt is taken back out by the wobble after the icon pops.
        rotation.z += 20;
        icon.transform.rotation = Quaternion.Euler(rotation);
        rewardBox.transform.localScale = Vector3.zero;
        rewardBox.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
        rewardBox.GetComponent<Image>().color = rewardBoxColor;
        rewardBox.SetActive(true);
        textElement.transform.localScale = Vector3.zero;
        if (pnlPrestige != null)
        {
            pnlPrestige.transform.localScale = Vector3.zero;
        }
        imgWarning.transform.localScale = Vector3.zero;
        imgKey.SetActive(false);
        // The ribbon stays transparent and unmasked until the key arrives; both references are
        // optional and are handled only when both are set.
        if (btPlayRibbon != null && mask2d != null)
        {
            btPlayRibbon.color = new Color(btPlayRibbon.color.r, btPlayRibbon.color.g, btPlayRibbon.color.b, 0f);
            mask2d.enabled = false;
        }
        // Everything after this runs from completion callbacks, so each stage starts only when the
        // one before it finishes. The background fades to alpha 232/255.
        LeanTween.alpha(background, 232f / 255f, fadeTime).setOnComplete(
            () => 
            {
                if (showParticles)
                {
                    rewardParticles.transform.position = rewardBox.transform.position;
                    rewardParticles.Play();
                }
                LeanTween.rotateAround(icon, Vector3.forward, 360, boxAnimTime).setEase(boxEaseType).setDelay(.05f);
                // Spins and grows over the same boxAnimTime; only the scale tween's completion
                // drives the next stage.
                LeanTween.rotateZ(rewardBox, 860, boxAnimTime);
                LeanTween.scale(rewardBox, new Vector3(boxScaleMax, boxScaleMax, boxScaleMax), boxAnimTime).setOnComplete(
                () =>
                {
                    rewardBox.SetActive(false);
                    icon.SetActive(true);
                    LeanTween.scale(icon, new Vector3(1.5f, 1.5f, 1f), boxAnimTime / 2).setEase(boxEaseType).setDelay(delayOnBack).setOnComplete(
                        () => 
                        {
                            // The three half-length turns (45 back, 45 forward, 20 back) net 20
                            // degrees about Vector3.back, cancelling the tilt added at the start.
                            LeanTween.rotateAround(icon, Vector3.back, 45, iconBackTime / 2).setOnComplete(() =>
                            {
                                LeanTween.rotateAround(icon, Vector3.forward, 45, iconBackTime / 2).setOnComplete(
                                    () =>
                                    {
                                        LeanTween.rotateAround(icon, Vector3.back, 20, iconBackTime / 2).setEase(boxEaseType);
                                    });
                            });
                            // Runs alongside the wobble, shrinking the icon from 1.5 to 1 over the
                            // full iconBackTime. Its completion reveals the text and starts the
                            // key entry.
                            LeanTween.scale(icon, new Vector3(1f, 1f, 1f), iconBackTime).setEase(boxEaseType).setOnComplete(
                            () =>
                            {
                                LeanTween.scale(textElement, new Vector3(1f, 1f, 1f), textFadeInTime).setEase(txtEaseType);
                                LeanTween.scale(imgWarning, new Vector3(1f, 1f, 1f), textFadeInTime).setEase(txtEaseType);
                                if (pnlPrestige != null)
                                {
                                    LeanTween.scale(pnlPrestige, new Vector3(1f, 1f, 1f), textFadeInTime).setEase(txtEaseType);
                                }
                                KeyEntryAnimation();
                            });
                        });
                });            
            });
    }

    public void KeyEntryAnimation()
    {
        // Fixed local coordinates for the particle trail, from its start point to where the key
        // appears.
        Vector3 startPos = new Vector3(-1.3f, -0.66f, 0);
        Vector3 endPos = new Vector3(-2.17f, 1.96f, 0);

        imgKey.transform.localPosition = _keyPosition;
        imgKey.SetActive(false);
        keyParticles.transform.localPosition = startPos;
        keyParticles.gameObject.SetActive(true);
        keyParticles.Play();

        // When the 0.5 s move ends, the trail stops and hides, the key appears and starts bobbing,
        // and the ribbon is set to 0.45 alpha with its mask on.
        LeanTween.moveLocal(keyParticles.gameObject, endPos, 0.5f).setOnComplete(
            () =>
            {
                keyParticles.Stop();
                keyParticles.gameObject.SetActive(false);
                imgKey.SetActive(true);
                KeyIdleAnimation();
                if (btPlayRibbon != null && mask2d != null)
                {
                    btPlayRibbon.color = new Color(btPlayRibbon.color.r, btPlayRibbon.color.g, btPlayRibbon.color.b, 0.45f);
                    mask2d.enabled = true;
                }
            });
    }

    public void KeyIdleAnimation()
    {
        // Targets the current y plus idleMaxPos, and a ping-pong count of -1 loops until OnDisable
        // cancels it. For example, y 10 with idleMaxPos 5 bobs between 10 and 15.
        float y = imgKey.transform.localPosition.y + idleMaxPos;
        LeanTween.moveLocalY(imgKey, y, idleTime).setLoopPingPong(-1).setEase(idleEaseType);
    }
}
