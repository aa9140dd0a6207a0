/*
 * Lists the player's acquired talents as animated buttons in a scrolling grid, or shows an info
 * text instead when there are none. The grid is built from the inventory on the first Start and
 * again on every later enable. On disable, all buttons are destroyed after their tweens are
 * cancelled, so each opening builds a new set. Buttons wait until the pause menu's own entry
 * animation ends, then pop in one at a time. Clicking a button fills the info panel and opens it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TalentsUI : MonoBehaviour
{
    public GameObject txtInfo;
    public GameObject pnlScroll;
    public GameObject prefabButtonTalent;
    public Transform pnlGrid;
    public InfoPowerUI infoUI;
    public DynamicScrollFitter dynamicScroll;
    public PauseUI pauseUI;

    /// <summary>
    /// Set in Start. OnEnable skips the rebuild until _init is true because Unity calls OnEnable
    /// before Start, while this is still null.
    /// </summary>
    InventoryManager _inventory;
    bool _init;

    [Header("Entry Animation")]

    public float entryScaleTime = 0.1f;
    public float entryRotationTime = 0.15f;
    public LeanTweenType entryEaseType = LeanTweenType.easeSpring;

    void Start()
    {
        _inventory = SemiSingleton<InventoryManager>.Instance;
        UpdatePanelTalents();
        _init = true;
    }

    void OnEnable()
    {
        if (_init)
            UpdatePanelTalents();
    }

    public void OnDisable()
    {
        StopCoroutine(AnimateEntry());

        // Each child's tweens are cancelled before it is destroyed, so no running tween is left
        // pointing at a removed button.
        for (int i = pnlGrid.childCount - 1; i >= 0; i--)
        {
            LeanTween.cancel(pnlGrid.GetChild(i).gameObject);
            Destroy(pnlGrid.GetChild(i).gameObject);
        }
    }

    public void UpdatePanelTalents()
    {
        if (_inventory.acquiredTalents.Length > 0)
        {
            txtInfo.SetActive(false);
            pnlScroll.SetActive(true);

            GameObject buttonTalent;
            for (int i = 0; i < _inventory.acquiredTalents.Length; i++)
            {
                buttonTalent = Instantiate<GameObject>(prefabButtonTalent);
                buttonTalent.transform.SetParent(pnlGrid, false);
                // Zero scale keeps new buttons invisible until AnimateEntry grows them.
                buttonTalent.transform.localScale = Vector3.zero;
                // Each listener captures its own copy of the index. Capturing i directly would
                // make every button read the final value of i, which equals Length.
                int pos = i;
                buttonTalent.GetComponent<Button>().onClick.RemoveAllListeners();
                buttonTalent.GetComponent<Button>().onClick.AddListener(() => { OpenTalentInfo(_inventory.acquiredTalents[pos]); });
                // The prefab must have the icon Image as child 0 and the name label as child 1.
                // The name text is looked up by key through LocalizationManager.
                buttonTalent.transform.GetChild(0).GetComponent<Image>().overrideSprite = _inventory.acquiredTalents[i].iconSprite;
                buttonTalent.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetLocalizedValue(_inventory.acquiredTalents[i].nameKey);
            }

            // This runs after all buttons are added, so the scroll area's size reflects the full
            // count.
            dynamicScroll.ChangeSize();
            dynamicScroll.SetPosition();

            StartCoroutine(AnimateEntry());
        }
        else
        {
            txtInfo.SetActive(true);
            pnlScroll.SetActive(false);
        }
    }

    public IEnumerator AnimateEntry()
    {
        for (int i = 0; i < pnlGrid.childCount; i++)
        {
            pnlGrid.GetChild(i).localScale = Vector3.zero;
            pnlGrid.GetChild(i).localEulerAngles = new Vector3(90, 0, 0);
        }

        // Polls once per frame while the pause menu reports its entry animation as running.
        while (pauseUI.GetIsAnimatingEntry())
        {
            yield return null;
        }

        for (int i = 0; i < pnlGrid.childCount; i++)
        {
            // setIgnoreTimeScale lets both tweens advance even when Time.timeScale is zero.
            LeanTween.scale(pnlGrid.GetChild(i).gameObject, Vector3.one, entryScaleTime).setEase(entryEaseType).setIgnoreTimeScale(true);
            LeanTween.rotateX(pnlGrid.GetChild(i).gameObject, 0, entryRotationTime).setEase(entryEaseType).setIgnoreTimeScale(true);

            // Waits for this button's tweens to finish before starting the next one. With the
            // defaults of 0.1 s scale and 0.15 s rotation, each button takes about 0.15 s.
            while (LeanTween.isTweening(pnlGrid.GetChild(i).gameObject))
            {
                yield return null;
            }

            // Cancels any leftover tween and snaps the button to its exact final scale and angle.
            LeanTween.cancel(pnlGrid.GetChild(i).gameObject);
            pnlGrid.GetChild(i).localScale = Vector3.one;
            pnlGrid.GetChild(i).localEulerAngles = Vector3.zero;
        }
    }

    public void OpenTalentInfo(Talent talent)
    {
        infoUI.FillTalentData(talent);
        SemiSingleton<InGameUI>.Instance.OpenInfoPower();
    }
}
