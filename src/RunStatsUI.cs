/*
 * Shows the end-of-run summary. On enable it pushes the final score to the ranking, saves the run,
 * then plays a chained open animation. When the fade completes it starts AnimatePrestige if a
 * prestige tier applies, which hands off to AnimateMedalsEntry. AnimateMedalsEntry counts time,
 * kills, gold and score up together, and the score tween's completion starts AnimatePowersEntry,
 * which may end with a level-multiplier bonus. Each stage is stored in _lastRoutine so
 * CancelOpenAnimation can stop it, and each bonus goes through AnimatePlusScore, which floats a
 * pooled label and adds to _actualScore; a three-finger touch skips straight to FillData.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Analytics;

public class RunStatsUI : MonoBehaviour {
	public ParticleSystem medalParticles;
    /// <summary>
    /// Pool of floating "+N" labels that AnimatePlusScore reuses in rotation through
    /// _contPlusScore.
    /// </summary>
    public Text[] txtPlusScore;

	[Header("Programmer variables")]
	public TextMeshProUGUI txtTimeValue;
	public TextMeshProUGUI txtEnemiesValue;
	public TextMeshProUGUI txtFinalScoreValue;
	public TextMeshProUGUI txtGold;
	public Transform powersContent;
	public GameObject imgPowerPrefab;
	public Image imgPrestige;
    /// <summary>
    /// Indexed by the int value of a LevelMedal; the scaled set is used for slots 3 to 5, and for
    /// slot 9 unless it holds a boss medal.
    /// </summary>
    public Sprite[] normalMedalSprites;
    public Sprite[] scaledMedalSprites;
    public Sprite bossMedal;
    public Image[] imgsLevelMedal;

    StatsManager _stats;
    ScoreManager _score;
    /// <summary>
    /// numPowers is the power count from the latest UpdatePowersContent call; previousNumPowers is
    /// where the next call starts adding icons, and it starts at 1.
    /// </summary>
    int numPowers, previousNumPowers = 1;
	Coroutine _lastRoutine;
	/// <summary>
	/// Index of the next txtPlusScore slot to use; it wraps to 0 after the last slot.
	/// </summary>
	int _contPlusScore;
	/// <summary>
	/// Score shown so far during the animation; it grows with each bonus in AnimateFinalScore and
	/// is set to the counted total when the numbers finish.
	/// </summary>
	int _actualScore;
	int _touchCount;
	/// <summary>
	/// Set once the three-finger skip has run, so holding the touch does not re-run FillData every
	/// frame.
	/// </summary>
	bool _jumpAnimation;

    #region animation variables
	[Header("Open Animation")]
    public float fadeTime = 0.2f;
    public float numbersAnimTime = 0.4f;
    public float powersAnimTime = 0.2f;
    public float powersScaleInit = 2.0f;
    public LeanTweenType powersEase = LeanTweenType.easeSpring;
    public float waitAfterNumbers = 0.5f;
    public float waitAfterMedals = 0.5f;
    public float medalAnimTime = 0.4f;
    public float medalScaleInit = 5.0f;
    public LeanTweenType medalEase = LeanTweenType.easeOutBack;
    public float plusScoreYInit = 2f;
    public float plusScoreYEnd = 10f;
    public float plusScoreXPrestige = 1f;
    public float plusScoreStartTime = 0.2f;
    public float plusScoreAnimTime = 0.2f;
    public float plusScoreWaitTime = 0.2f;
    public float finalScoreScaleInit = 1.3f;
    public float finalScoreWaitTime = 0.2f;
    public float finalScoreBackTime = 0.2f;
    #endregion

    void Start() {
        _stats = SemiSingleton<StatsManager>.Instance;
        _score = SemiSingleton<ScoreManager>.Instance;
    }
	/// <summary>
	/// OnEnable can run before Start on the first activation, so the managers are also fetched here
	/// while they are still missing.
	/// </summary>
	void OnEnable() {
        if (_stats == null) {
            _stats = SemiSingleton<StatsManager>.Instance;
        }
        if (_score == null) {
            _score = SemiSingleton<ScoreManager>.Instance;
        }
        Singleton<SocialManager>.Instance.PushRanking(_score.CalculateFinalScore());
        SemiSingleton<GamePlayManager>.Instance.SaveRun();
		AnimateOpen();
        // These resets still happen before any use, because AnimateOpen only starts the coroutines
        // that read them once its fade tween completes.
        _contPlusScore = 0;
        _actualScore = 0;
		_touchCount = 0;
	}

	/// <summary>
	/// Sends an "end_run" custom event; gold and time arrive as the displayed text with the sprite
	/// tag cut off.
	/// </summary>
	void SendAnalytics (int lvl, string gold, string time, int score) {
		Debug.Log("Send analytics");
		string eventName = "end_run";
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("lvlPlayer", lvl);
		dic.Add("gold", gold);
		dic.Add("time", time);
		dic.Add("score", score);
		Analytics.CustomEvent(eventName, dic);
	}
	/// <summary>
	/// Stops the sequence when the panel hides, so no tween or coroutine keeps writing to it.
	/// </summary>
	void OnDisable() {
        CancelOpenAnimation();
	}

	void Update() {
		// Three or more simultaneous touches skip to the final state.
		if(Input.touchCount >= 3 && !_jumpAnimation) {
			CancelOpenAnimation();
			_jumpAnimation = true;
			FillData();
		}
	}

	/// <summary>
	/// StopCoroutine with a fresh enumerator does not match running instances, so only the routine
	/// stored in _lastRoutine is actually stopped by these calls. StopAllCoroutines also stops
	/// AnimatePlusScore routines started with StartCoroutine.
	/// </summary>
	public void CancelOpenAnimation() {
        StopCoroutine(AnimatePowersEntry());
        StopCoroutine(AnimateMedalsEntry());
        StopAllCoroutines();

        if(_lastRoutine != null) {
            StopCoroutine(_lastRoutine);
        }
            

        LeanTween.cancel(gameObject);

        LeanTween.cancel(txtTimeValue.gameObject);
		LeanTween.cancel(txtEnemiesValue.gameObject);
		LeanTween.cancel(txtFinalScoreValue.gameObject);
        LeanTween.cancel(txtGold.gameObject);

        for(int i = 0; i < powersContent.childCount; i++) {
			LeanTween.cancel(powersContent.GetChild(i).gameObject);
        }

        for(int i = 0; i < imgsLevelMedal.Length; i++) {
            LeanTween.cancel(imgsLevelMedal[i].gameObject);
        }

        for(int i = 0; i < txtPlusScore.Length; i++) {
            LeanTween.cancel(txtPlusScore[i].gameObject);
            txtPlusScore[i].gameObject.SetActive(false);
        }

        if (medalParticles) {
            medalParticles.Stop();
            medalParticles.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the finished state directly for the skip path, undoing the zero scales and alphas
    /// that AnimateOpen and the entry animations set.
    /// </summary>
    void FillData() {
        for (int i = 0; i < powersContent.childCount; i++) {
            powersContent.GetChild(i).localScale = Vector3.one;
        }

        GetComponent<CanvasGroup>().alpha = 1f;

        // Prestige minus one is the tier, and tiers of 6 or more use sprite 5. For example,
        // Prestige 9 gives tier 8 and sprite 5, while Prestige 1 gives tier 0 and hides the image;
        // the sprite list comes from the boss UI or the normal in-game UI, depending on the level
        // type.
        int prest = Singleton<SaveManager>.Instance.saveData.Prestige - 1;
        if (prest > 0) {
            imgPrestige.gameObject.SetActive(true);
            if (prest < 6) {
                if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl) {
                    imgPrestige.sprite = SemiSingleton<InGameBossUI>.Instance.spritesPrestiges[prest];
                } else {
                    imgPrestige.sprite = SemiSingleton<InGameUI>.Instance.spritesPrestiges[prest];
                }
            } else {
                if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl) {
                    imgPrestige.sprite = SemiSingleton<InGameBossUI>.Instance.spritesPrestiges[5];
                } else {
                    imgPrestige.sprite = SemiSingleton<InGameUI>.Instance.spritesPrestiges[5];
                }
            }
        } else {
            imgPrestige.gameObject.SetActive(false);
        }

		// Converts seconds to hh:mm:ss. For example, 3725 gives 1 hour, floor(125 / 60) = 2
		// minutes and 3725 % 60 = 5 seconds, shown as 01:02:05.
		float hours = Mathf.Floor(_stats.GetTime() / 3600);
		float minutes = Mathf.Floor((_stats.GetTime() - hours * 3600) / 60);
		float seconds = _stats.GetTime() % 60;
		txtTimeValue.text = string.Empty + hours.ToString("00") + ":" + minutes.ToString("00") + ":"  + seconds.ToString("00") + "<sprite=0>";
		txtEnemiesValue.text = string.Empty + _stats.GetEnemiesKilled() + "/" + _stats.GetEnemiesFound();
		txtFinalScoreValue.text = string.Empty + _score.CalculateFinalScore();
		UpdateGoldValue(SemiSingleton<PlayerManager>.Instance.GetNGold());

        LevelMedal[] lMedals = _score.GetLevelMedals();
        for(int i = 0; i < imgsLevelMedal.Length; i++) {
            if(i < lMedals.Length) {
                imgsLevelMedal[i].transform.localScale = Vector3.one;
                imgsLevelMedal[i].gameObject.SetActive(true);
                // Full white restores the alpha that the entry animation sets to zero.
                imgsLevelMedal[i].color = Color.white;

                if (i == 9) {
                    if (lMedals[i] == LevelMedal.BossMedal)
                        imgsLevelMedal[i].overrideSprite = bossMedal;
                    else
                        imgsLevelMedal[i].overrideSprite = scaledMedalSprites[(int)lMedals[i]];
                } else if(i >= 3 && i <= 5) {
                    imgsLevelMedal[i].overrideSprite = scaledMedalSprites[(int)lMedals[i]];
                } else {
                    imgsLevelMedal[i].overrideSprite = normalMedalSprites[(int)lMedals[i]];
                }
            } else {
                imgsLevelMedal[i].gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Adds an icon for each power from previousNumPowers onward. Because that starts at 1, index 0
	/// of the array gets no icon here, and a count that shrinks adds or removes nothing.
	/// </summary>
	public void UpdatePowersContent(){
		Power[]  powers = SemiSingleton<InventoryManager>.Instance.GetAllPowers();
		numPowers = powers.Length;
		for(int i = previousNumPowers; i < numPowers; i++){
			GameObject powerPNG = Instantiate(imgPowerPrefab, powersContent);
			powerPNG.name = "imgPower" + powers[i].name;
			powerPNG.GetComponent<Image>().overrideSprite = powers[i].iconSprite;
			// New icons start at zero scale so they stay hidden until AnimatePowersEntry or
			// FillData scales them up.
			powerPNG.transform.localScale = Vector3.zero;
		}
		previousNumPowers = numPowers;
	}

    #region open animation
    /// <summary>
    /// Animates the data on the statsUI
    /// </summary>
    public void AnimateOpen() {
        // Resets every value to zero and hides medals, powers and prestige, so the animation
        // builds them up from an empty panel.
        GetComponent<CanvasGroup>().alpha = 0f;
	    txtTimeValue.text = "00:00:00<sprite=0>";
	    txtEnemiesValue.text = "0/" + _stats.GetEnemiesFound();
        txtGold.text = "0<sprite=0>";
		txtFinalScoreValue.text = "0";

		for (int i = 0; i < powersContent.childCount; i++){
			 powersContent.GetChild(i).localScale = Vector3.zero;
		}

		for(int i = 0; i < imgsLevelMedal.Length; i++) {
			imgsLevelMedal[i].gameObject.SetActive(false);
		}
        imgPrestige.gameObject.SetActive(false);

        // Only the end of the fade starts the next stage; a tier above 0 takes the AnimatePrestige
        // branch, which itself continues into AnimateMedalsEntry.
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1, fadeTime).setOnComplete(() => {
            int prest = Singleton<SaveManager>.Instance.saveData.Prestige - 1;
            if (prest > 0) {
                _lastRoutine = StartCoroutine(AnimatePrestige());
            } else {
                _lastRoutine = StartCoroutine(AnimateMedalsEntry());
            }
        });
    }

	public IEnumerator AnimatePrestige() {
        // Prestige is stored as one higher than the shown tier, as in FillData and the final score.
        int prest = Singleton<SaveManager>.Instance.saveData.Prestige - 1;

        if (prest > 5)
            prest = 5;

        if (prest > 0) {
            imgPrestige.gameObject.SetActive(true);
            if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl) {
                imgPrestige.sprite = SemiSingleton<InGameBossUI>.Instance.spritesPrestiges[prest];
            } else {
                imgPrestige.sprite = SemiSingleton<InGameUI>.Instance.spritesPrestiges[prest];
            }
        } else {
            imgPrestige.gameObject.SetActive(false);
        }
        
        // The image starts large and transparent, then shrinks to normal scale and fades in over
        // medalAnimTime.
        imgPrestige.transform.localScale = new Vector3(medalScaleInit, medalScaleInit, medalScaleInit);
		imgPrestige.color = new Color(1f, 1f, 1f, 0f);

        imgPrestige.gameObject.SetActive(true);

        // The label starts plusScoreXPrestige to the right and plusScoreYInit lower, which
        // AnimatePlusScore adds back, so it appears level with the image. The bonus is
        // scoreForPrestige times the capped tier, so tier 3 gives three times it.
        Vector3 pos = new Vector3(imgPrestige.transform.position.x + plusScoreXPrestige, imgPrestige.transform.position.y - plusScoreYInit, imgPrestige.transform.position.z);
        StartCoroutine(AnimatePlusScore(_score.GetScoreData().scoreForPrestige * prest, pos));

        LeanTween.scale(imgPrestige.gameObject, new Vector3(1f, 1f, 1f), medalAnimTime).setEase(medalEase);
		LeanTween.alpha(imgPrestige.rectTransform, 1f, medalAnimTime);

		yield return new WaitForSeconds(medalAnimTime);

		// Clears the image's tweens once their time has passed, before the pause and the hand-off.
		LeanTween.cancel(imgPrestige.gameObject);

		yield return new WaitForSeconds(waitAfterMedals);

		_lastRoutine = StartCoroutine(AnimateMedalsEntry());
	}

	/// <summary>
	/// Animates the medals entry.
	/// </summary>
	/// <returns>The medals entry.</returns>
    public IEnumerator AnimateMedalsEntry() {
        // Medals appear one at a time, each waiting medalAnimTime; only LevelMedal.Medal entries
        // get particles at their position and a scoreForLevelMedal bonus.
        LevelMedal[] lMedals = _score.GetLevelMedals();

        for(int i = 0; i < imgsLevelMedal.Length; i++) {
            if(i < lMedals.Length) {
                imgsLevelMedal[i].gameObject.SetActive(true);

                // Slot 9 can hold the boss medal; slots 3 to 5 and a non-boss slot 9 use the
                // scaled sprites, the rest use the normal ones.
                if (i == 9) {
                    if (lMedals[i] == LevelMedal.BossMedal)
                        imgsLevelMedal[i].overrideSprite = bossMedal;
                    else
                        imgsLevelMedal[i].overrideSprite = scaledMedalSprites[(int)lMedals[i]];
                } else if (i >= 3 && i <= 5) {
                    imgsLevelMedal[i].overrideSprite = scaledMedalSprites[(int)lMedals[i]];
                } else {
                    imgsLevelMedal[i].overrideSprite = normalMedalSprites[(int)lMedals[i]];
                }

                imgsLevelMedal[i].transform.localScale = new Vector3(medalScaleInit, medalScaleInit, medalScaleInit);
                imgsLevelMedal[i].color = new Color(1f, 1f, 1f, 0f);

                if (lMedals[i] == LevelMedal.Medal) {
                    if (!medalParticles.gameObject.activeSelf)
                        medalParticles.gameObject.SetActive(true);

                    medalParticles.transform.position = imgsLevelMedal[i].transform.position;
                    medalParticles.Play();

                    StartCoroutine(AnimatePlusScore(_score.GetScoreData().scoreForLevelMedal, imgsLevelMedal[i].transform.position));
                }

                LeanTween.scale(imgsLevelMedal[i].gameObject, new Vector3(1f, 1f, 1f), medalAnimTime).setEase(medalEase);
                LeanTween.alpha(imgsLevelMedal[i].rectTransform, 1f, medalAnimTime);

                yield return new WaitForSeconds(medalAnimTime);

                LeanTween.cancel(imgsLevelMedal[i].gameObject);

                // The particles are hidden after each medal and turned on again for the next one
                // that earns them.
                if (medalParticles.gameObject.activeSelf)
                    medalParticles.gameObject.SetActive(false);
            } else {
                imgsLevelMedal[i].gameObject.SetActive(false);
            }
        }

        yield return new WaitForSeconds(waitAfterMedals);

        float time = _stats.GetTime();
		float enemiesKilled = _stats.GetEnemiesKilled();
		float gold = SemiSingleton<PlayerManager>.Instance.GetNGold();
		// The score counts up from the bonuses already held in _actualScore to that amount plus
		// the run numbers' score; the other three values count up from 0 over the same time.
		float score = _score.CalculateNumbersFinalScore() + _actualScore;

        LeanTween.value(txtTimeValue.gameObject, (num) => { UpdateTimeValue(num); }, 0, time, numbersAnimTime);
        LeanTween.value(txtEnemiesValue.gameObject, (num) => { UpdateEnemiesValue(num); }, 0, enemiesKilled, numbersAnimTime);
        LeanTween.value(txtGold.gameObject, (num) => { UpdateGoldValue(num); }, 0, gold, numbersAnimTime);
        // Only the score tween's completion continues the chain, storing the counted total before
        // the power icons enter.
        LeanTween.value(txtFinalScoreValue.gameObject, (num) => { UpdateFinalScoreValue(num); }, _actualScore, score, numbersAnimTime).setOnComplete(() => {
			_actualScore = (int)score;
            _lastRoutine = StartCoroutine(AnimatePowersEntry());
        });
	}

	/// <summary>
	/// Animates the powers entry.
	/// </summary>
    public IEnumerator AnimatePowersEntry() {
        // Each icon enters from powersScaleInit scale and zero alpha, one every powersAnimTime,
        // and each adds a scoreForPower bonus.
        yield return new WaitForSeconds(waitAfterNumbers);

        for(int i = 0; i < powersContent.childCount; i++) {
            powersContent.GetChild(i).transform.localScale = new Vector3(powersScaleInit, powersScaleInit, powersScaleInit);
            powersContent.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

            LeanTween.scale(powersContent.GetChild(i).gameObject, new Vector3(1f, 1f, 1f), powersAnimTime).setEase(powersEase);
            LeanTween.alpha(powersContent.GetChild(i).GetComponent<RectTransform>(), 1f, powersAnimTime);

            StartCoroutine(AnimatePlusScore(_score.GetScoreData().scoreForPower, powersContent.GetChild(i).transform.position));

            yield return new WaitForSeconds(powersAnimTime);

            LeanTween.cancel(powersContent.GetChild(i).gameObject);
        }

		// This is the level multiplier's extra points: with _actualScore 1000 and a level score of
		// 1.5 it is 1500 - 1000 = 500. A positive amount goes through AnimateFinalScore, which
		// sends analytics; otherwise analytics is sent here.
		int score = (int) (_actualScore * _score.CalculateLevelScore()) - _actualScore;

		if(score > 0) {
			AnimateFinalScore(score);
		} else {
			SendAnalytics(Singleton<SaveManager>.Instance.saveData.statsPermanents.level, txtGold.text.Split('<')[0], txtTimeValue.text.Split('<')[0], _actualScore);
		}
	}
    #endregion

    #region animation update ui
    /// <summary>
    /// Animates the plus score
    /// </summary>
    /// <param name="score">Puntaje para animar</param>
    /// <param name="position">Posicion en el mundo desde donde se animara el puntaje</param>
    public IEnumerator AnimatePlusScore(int score, Vector3 position) {
        // The slot index is taken before the increment and captured by the fade-out callback, so
        // overlapping routines each hide their own label.
        int pos = _contPlusScore;
        _contPlusScore++;

        txtPlusScore[pos].text = "+" + score;
        // The label starts plusScoreYInit above the given position and stays hidden for
        // plusScoreStartTime. After plusScoreWaitTime it rises by plusScoreYEnd while fading out.
        Vector3 v = new Vector3(position.x, position.y + plusScoreYInit, position.z);
        txtPlusScore[pos].transform.position = v;
        txtPlusScore[pos].color = new Color(txtPlusScore[pos].color.r, txtPlusScore[pos].color.g, txtPlusScore[pos].color.b, 1f);
        
        yield return new WaitForSeconds(plusScoreStartTime);

        txtPlusScore[pos].gameObject.SetActive(true);
        LeanTween.moveY(txtPlusScore[pos].gameObject, txtPlusScore[pos].transform.position.y + plusScoreYEnd, plusScoreAnimTime).setDelay(plusScoreWaitTime);
        LeanTween.alphaText(txtPlusScore[pos].rectTransform, 0f, plusScoreAnimTime).setDelay(plusScoreWaitTime).setOnComplete(() => {
            txtPlusScore[pos].gameObject.SetActive(false);
        });

        // After the last slot, the next call uses slot 0 again.
        if (_contPlusScore > txtPlusScore.Length - 1) {
            _contPlusScore = 0;
        }
        
        // The bonus is added to the total as the label appears.
        AnimateFinalScore(score);
    }
    /// <summary>
    /// Animates the final score
    /// </summary>
    /// <param name="score">Puntaje a animar</param>
    public void AnimateFinalScore(int score) {
        // Adds the bonus and shows the new total at once, with a scale pop that settles back to
        // one.
        _actualScore += score;

        // Stops a running count-up so it does not overwrite the new total.
        if(LeanTween.isTweening(txtFinalScoreValue.gameObject))
            LeanTween.cancel(txtFinalScoreValue.gameObject);

        txtFinalScoreValue.text = string.Empty + _actualScore;
        txtFinalScoreValue.transform.localScale = new Vector3(finalScoreScaleInit, finalScoreScaleInit, finalScoreScaleInit);
        LeanTween.scale(txtFinalScoreValue.gameObject, Vector3.one, finalScoreBackTime).setDelay(finalScoreWaitTime);
        // Analytics is sent on every bonus, each time carrying the running total.
        SendAnalytics(Singleton<SaveManager>.Instance.saveData.statsPermanents.level, txtGold.text.Split('<')[0], txtTimeValue.text.Split('<')[0], _actualScore);
    }

    /// <summary>
    /// Tween callback; the float is split into hh:mm:ss the same way as in FillData.
    /// </summary>
    public void UpdateTimeValue(float num) {
        float hours = Mathf.Floor(num / 3600);
        float minutes = Mathf.Floor((num - hours * 3600) / 60);
        float seconds = num % 60;
        txtTimeValue.text = string.Empty + hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00") + "<sprite=0>";
    }

    public void UpdateEnemiesValue(float num) {
        // The tweened float is truncated toward zero before display, as are gold and score below.
        int enemiesKilled = (int)num;
        txtEnemiesValue.text = string.Empty + enemiesKilled + "/" + _stats.GetEnemiesFound();
    }

    public void UpdateGoldValue(float num) {
        int gold = (int)num;
        txtGold.text = string.Empty + gold + "<sprite=0>";
    }

    public void UpdateFinalScoreValue(float num) {
        int score = (int)num;
        txtFinalScoreValue.text = string.Empty + score;
    }
    #endregion
}
