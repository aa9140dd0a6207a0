/*
 * Drives one permanent-stat upgrade button. Clicking fills the shared upgrade panel with this stat
 * and hands it the coin and gem handlers. Each handler subtracts its cost from save data and then
 * runs Upgrade. Upgrade compares the title index for the player's permanent level before and after
 * the stat upgrade to decide which menus to open, then refreshes the panel and the currency text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UpgradeStat : MonoBehaviour
{
    public Stat statData;

    public TextMeshProUGUI text;

    public Image frame, icon;
    public GameObject front;

    public Image aura;
    public GameObject gem;

    public UpgradesUI _upgradesUI;
    RoyalTittleData _titleData;

    private void Start()
    {
        statData.Start();
        // The menu manager and its reward-title canvas must already exist when this starts,
        // because the title table is cached here.
        _titleData = SemiSingleton<UIMenuManager>.Instance.cnvRewardTitle.GetComponent<RewardTitleUI>().titleData;
    }

    public void OnClick()
    {
        _upgradesUI.FillUpgradePanelInfo(statData, OnUpgradeCoins, OnUpgradeGems, false);
        _upgradesUI.OnClickAnimation(gameObject, null);

    }

    public void OnUpgradeCoins()
    {
        // The cost is read before Upgrade, so the player pays the price of the current level.
        Singleton<SaveManager>.Instance.saveData.Gold -= statData.GetActualCost();
        Upgrade();

    }

    public void OnUpgradeGems()
    {
        Singleton<SaveManager>.Instance.saveData.Gems -= statData.GetActualGemsCost();
        Upgrade();
    }

    private void Upgrade()
    {
        int _prevLvlIndex = _titleData.GetIndexFromLvl(Singleton<SaveManager>.Instance.saveData.statsPermanents.level);

        statData.Upgrade();

        int _nextLvlindex = _titleData.GetIndexFromLvl(Singleton<SaveManager>.Instance.saveData.statsPermanents.level);

        // The first and final levels show the info panel. A newly earned title is flagged on that
        // panel instead of being opened directly.
        if (statData.GetActualLevel() == 1)
        {
            SemiSingleton<UIMenuManager>.Instance.cnvInfoUpgrade.GetComponent<InfoUpgradeUI>().FillData(statData);
            SemiSingleton<UIMenuManager>.Instance.OpenInfoUpgrade();
            if (_nextLvlindex > _prevLvlIndex)
            {
                SemiSingleton<UIMenuManager>.Instance.cnvInfoUpgrade.GetComponent<InfoUpgradeUI>().SetOpenRewardTitle(true);

            }
        }
        else if (statData.GetActualLevel() == statData.maxLevels)
        {
            SemiSingleton<UIMenuManager>.Instance.cnvInfoUpgrade.GetComponent<InfoUpgradeUI>().FillData(statData);
            SemiSingleton<UIMenuManager>.Instance.OpenInfoUpgrade();

            if (_nextLvlindex > _prevLvlIndex)
            {
                SemiSingleton<UIMenuManager>.Instance.cnvInfoUpgrade.GetComponent<InfoUpgradeUI>().SetOpenRewardTitle(true);

            }

        }
        else if(_nextLvlindex > _prevLvlIndex)
        {
            SemiSingleton<UIMenuManager>.Instance.OpenRewardTitle();

        }

            _upgradesUI.UpgradeStat(statData);
        _upgradesUI.FillUpgradePanelInfo(statData, OnUpgradeCoins, OnUpgradeGems, true);
        SemiSingleton<UIMenuManager>.Instance.UpdatePlayerDataText();

    }

}
