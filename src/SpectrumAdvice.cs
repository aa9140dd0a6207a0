/*
 * Shows a random localized tip for the current stage and level on a child text, and bobs up and
 * down forever.
 */
using UnityEngine;
using TMPro;

public class SpectrumAdvice : MonoBehaviour {

    public float moveTo;
    public float timeMove;
    private TextMeshPro txt;

    private int maxNumAdvicePerLvl = 13;

    private void Start() {
        txt = transform.GetChild(0).GetChild(0).GetComponent<TextMeshPro>();
        GetSentence();
        LeanTween.moveLocalY(gameObject, moveTo, timeMove).setLoopPingPong();
    }

    public string GetSentence() {
        var sentence = string.Empty;
        // rand runs from 0 to 12, giving keys like advice_2_3_7 for stage 2, level 3.
        var rand = Random.Range(0, maxNumAdvicePerLvl);
        sentence = "advice_" + SemiSingleton<GamePlayManager>.Instance.GetStage() + "_" + SemiSingleton<GamePlayManager>.Instance.GetLvl() + "_" + rand;

        sentence = Singleton<LocalizationManager>.Instance.GetLocalizedValue(sentence);

        // txt is assigned in Start, so this needs Start to have run.
        txt.text = sentence;

        return sentence;
    }
}
