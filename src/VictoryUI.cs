/*
 * Victory screen after a boss that shows the gold and gem rewards from GamePlayManager and then
 * animates its panels in sequence with LeanTween. The boss panel scales up first and starts its
 * particles. When that tween completes, the coin and gem panels pop in together with their
 * particles, and the continue button follows half a second later. Trophies pulse without end, and
 * closing the screen opens the run stats and hides this object.
 */
using UnityEngine;
using TMPro;

public class VictoryUI : MonoBehaviour
{
    public TextMeshProUGUI txtGold;
    public TextMeshProUGUI txtGems;

    public GameObject contentCoins;
    public GameObject contentGems;
    public GameObject contentBoss;
    public GameObject imgLensBoss;

    public GameObject[] thropy;

    public GameObject btGo;

    public ParticleSystem psBoss;
    public ParticleSystem psGems;
    public ParticleSystem psCoins;

    // Start is called before the first frame update
    void Start()
    {
        // <sprite=0> and <sprite=1> are TextMeshPro inline sprite tags that draw icons from the
        // text's sprite asset after the amount.
        txtGold.text = SemiSingleton<GamePlayManager>.Instance.goldForKillBoss + " <sprite=0>";
        txtGems.text = SemiSingleton<GamePlayManager>.Instance.gemsForKillBoss + " <sprite=1>";

        Vector3 scaleObj = new Vector3(1, 1, 1);
        Vector3 zero = new Vector3(0, 0, 0);

        // All four objects start at scale zero so that the tweens to scale 1 appear as pop-ins,
        // and the chained assignment sets each of them.
        contentCoins.transform.localScale = contentBoss.transform.localScale = contentGems.transform.localScale = btGo.transform.localScale = zero;

        LeanTween.scale(contentBoss, scaleObj, 0.5f).setDelay(0.2f).setEaseOutBack().setOnStart(() =>
        {
            // Unity's object truth test skips particle systems that were left unassigned or
            // destroyed.
            if (psBoss)
                psBoss.Play();
        }).setOnComplete(() =>
        {

            LeanTween.scale(contentCoins, scaleObj, 0.5f).setEaseOutBack().setOnStart(() =>
            {
                if (psCoins)
                    psCoins.Play();
            });

            LeanTween.scale(contentGems, scaleObj, 0.5f).setEaseOutBack().setOnStart(() =>
           {
               if (psGems)
                   psGems.Play();
           });

            // This delay counts from the boss tween's completion, so the button starts growing at
            // 0.5 s, just as the coin and gem panels finish.
            LeanTween.scale(btGo, scaleObj, 0.5f).setEaseOutBack().setDelay(.5f);
        });

        for (int i = 0; i < thropy.Length; i++)
        {
            // Each trophy scales between its current scale and 1.1 over one second, back and forth
            // repeatedly, after a 0.2 s delay.
            LeanTween.scale(thropy[i], new Vector3(1.1f, 1.1f, 1.1f), 1f).setDelay(0.2f).setLoopPingPong();
        }
    }

    public void CloseVictoryScreen()
    {
        SemiSingleton<InGameBossUI>.Instance.OpenRunStats();
        gameObject.SetActive(false);
    }
}
