/*
 * Upgrade button for one stat that works on the fake gold, level and max life fields kept on the
 * upgrade tree. Clicking fills the shared upgrade panel and hands it this component's two handlers
 * as callbacks. Each handler fills the panel again after changing the values.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FakeUpgradeStat : MonoBehaviour
{
    public Stat statData;
    public TextMeshProUGUI text;
    public Image frame;
    public Image icon;
    public GameObject front;
    public Image aura;

    public FakeUpgradeTree _upgradesUI;

    void Awake()
    {
        statData.FakeInit();
    }

    public void OnClick()
    {
        _upgradesUI.FillUpgradePanelInfo(statData, OnUpgradeCoins, OnUpgradeGems, false);
        _upgradesUI.OnClickAnimation(gameObject, null);
    }

    public void OnUpgradeCoins()
    {
        _upgradesUI.fakeMaxLife = 125f;

        // Gold is taken before FakeUpgrade runs, so the charge uses the cost read in the
        // pre-upgrade state.
        _upgradesUI.fakeGold -= statData.GetActualCost();

        statData.FakeUpgrade();

        _upgradesUI.fakeLevel++;

        _upgradesUI.txtPlayerData.text = (_upgradesUI.fakeGold) + ("<sprite=0>    0<sprite=1>      <color=#F6D056FF>Lv</color> " + (_upgradesUI.fakeLevel));

        _upgradesUI.UpgradeStat(statData);
        _upgradesUI.UpdateFakeButtons();
        _upgradesUI.FillUpgradePanelInfo(statData, OnUpgradeCoins, OnUpgradeGems, true);
    }

    public void OnUpgradeGems()
    {
        SaveManager.Instance.saveData.Gems += statData.GetActualGemsCost();
        statData.FakeUpgrade();

        _upgradesUI.UpgradeStat(statData);
        _upgradesUI.FillUpgradePanelInfo(statData, OnUpgradeCoins, OnUpgradeGems, true);
    }
}
