/*
 * Shows progress on the three current missions as a slider value, bar colour, flag icon and "n/3"
 * text, all recomputed from MissionManager. At Start it hides itself if all three save entries
 * have their reward flag set. Otherwise it refreshes and subscribes ReloadSlider so each mission
 * completion redraws it, and it removes that subscription when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MissionCompletedSlider : SemiSingleton<MissionCompletedSlider>
{
    public Image flagIcon;
    public Sprite iconIncompleted;
    public Sprite iconCompleted;

    public Slider slider;
    public Image imageBar;

    public Color colorIncompleted;
    public Color colorCompleted;

    public TextMeshProUGUI textSlider;

    private OnMissionCompleted callback;

    public void Start()
    {
        // Reads the reward flags directly from the saved mission entries, and indexes 0 to 2
        // assume exactly three of them.
        if (Singleton<MissionManager>.Instance.missionData[0].reward
            && Singleton<MissionManager>.Instance.missionData[1].reward
            && Singleton<MissionManager>.Instance.missionData[2].reward)
        {
            gameObject.SetActive(false);
            return;
        }

        ReloadSlider();

        // Keeping the delegate in a field lets OnDestroy remove the same instance that was added.
        callback = ReloadSlider;
        Singleton<MissionManager>.Instance.AddOnMissionCompletedCallback(callback);
    }

    private void OnEnable()
    {
        // OnEnable can run before Start, so this refresh depends on MissionManager already having
        // loaded missionData.
        ReloadSlider();
    }

    private void OnDestroy()
    {
        Singleton<MissionManager>.Instance.RemoveOnMissionCompletedCallback(callback);
    }

    public void ReloadSlider()
    {
        float missionsCompleted = 0;

        for (int i = 0; i < 3; i++)
        {
            if (Singleton<MissionManager>.Instance.GetMissionCompleted(i))
            {
                missionsCompleted++;
            }
        }

        // The count is a float so the division keeps fractions: two missions give 2/3, about
        // 0.667, instead of integer 0.
        float percentage = missionsCompleted / 3;

        if (missionsCompleted >= 3)
        {
            flagIcon.sprite = iconCompleted;
            slider.value = 1f;
            imageBar.color = colorCompleted;
            textSlider.text = "3/3";
        }
        else
        {
            flagIcon.sprite = iconIncompleted;
            slider.value = percentage;
            imageBar.color = colorIncompleted;
            textSlider.text = missionsCompleted + "/3";
        }
    }
}
