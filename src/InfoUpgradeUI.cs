/*
 * Detail panel for an upgrade stat in the menus. FillData styles it for three cases: maximum level
 * (gold frame, particles, "max" text), level zero (gray icon, "unlock" text) and anything in
 * between (level/max text), then fills the localized texts. CloseInfo returns to the upgrades
 * canvas and tells UpgradesUI and the scrollbar that they are coming back from this panel. It then
 * opens the reward title once if SetOpenRewardTitle asked for it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class InfoUpgradeUI : MonoBehaviour
{
    public Image imgIcon;
    public Image imgFrame;
    public GameObject imgFront;

    public TextMeshProUGUI txtTitle;
    public TextMeshProUGUI txtLevel;
    public TextMeshProUGUI txtName;
    public TextMeshProUGUI txtDetails;
    public TextMeshProUGUI txtDescription;

    public ScrollbarScript scrollBar;
    /// <summary>
    /// One-shot request set by SetOpenRewardTitle and cleared after CloseInfo uses it.
    /// </summary>
    private bool _openRewardTitle;
    public void CloseInfo()
    {
        // The menu state and the coming-from-info flags are set before the upgrades canvas is
        // activated and this panel is hidden.
        SemiSingleton<UIMenuManager>.Instance.SetState(MenuState.Upgrades);
        SemiSingleton<UIMenuManager>.Instance.cnvUpgrades.GetComponent<UpgradesUI>().SetComingFromInfo(true);
        scrollBar.SetComingFromInfo(true);
        SemiSingleton<UIMenuManager>.Instance.cnvUpgrades.SetActive(true);
        SemiSingleton<UIMenuManager>.Instance.cnvBackground.SetActive(false);
        gameObject.SetActive(false);
        if (_openRewardTitle)
        {
            SemiSingleton<UIMenuManager>.Instance.OpenRewardTitle();
            _openRewardTitle = false;
        }
    }

    public void FillData(Stat statData)
    {
        // Only exact equality with maxLevels counts as maximum. Any other level takes the else
        // branch, so level 3 of 5 shows "3/5".
        if (statData.GetActualLevel() == statData.maxLevels)
        {
            GetComponentInChildren<RewardAnimation>().SetShowParticles(true);
            txtLevel.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("max");
            imgFrame.color = new Color(246f/255f, 208f/255f, 86f/255f);
            imgIcon.color = new Color(1, 1, 1);
            imgIcon.overrideSprite = statData.iconColor;
            txtLevel.color = new Color(117f / 255f, 71f / 255f, 21f / 255f);
            imgFront.SetActive(false);
        }
        else
        {
            GetComponentInChildren<RewardAnimation>().SetShowParticles(false);
            imgFrame.color = new Color(1, 1, 1);
            imgIcon.color = new Color(1, 1, 1);
            imgIcon.overrideSprite = statData.iconColor;
            txtLevel.color = new Color(10f / 255f, 18f / 255f, 25f/255f);
            imgFront.SetActive(false);
            // Level zero replaces the color icon set just above with the gray icon.
            if (statData.GetActualLevel() == 0)
            {
                txtLevel.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("unlock");
                imgIcon.color = new Color(1, 1, 1);
                imgIcon.overrideSprite = statData.iconGray;
            }
            else
            {
                txtLevel.text = string.Empty + statData.GetActualLevel() + "/" + statData.maxLevels;
            }
        }
      
        // The title is the localized stat name, a space, the localized "up" text and an
        // exclamation mark.
        txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(statData.nameKey) + " " + Singleton<LocalizationManager>.Instance.GetLocalizedValue("up") + "!"  ;
        txtDetails.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(statData.phraseKey);
        txtName.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(statData.characterKey);
        txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(statData.infoKey);
    }

    public void SetOpenRewardTitle(bool value)
    {
        _openRewardTitle = value;
    }
}
