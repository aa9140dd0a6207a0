/*
 * Shows the end-of-level statistics panel each time its object is enabled. OnEnable records one
 * medal per category into the stats manager, then AnimateOpen fades the canvas in, counts each
 * number up from zero, pops the power icons in one at a time and finally reveals the category
 * medals and, with enough golds, the level medal. A three-finger touch stops every coroutine and
 * tween and jumps straight to the final state through FillData. Disabling the object cancels the
 * animation and resets the level stats, so each showing starts from a clean start state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EndLevelUI : MonoBehaviour {

    /// <summary>
    /// One particle system is reused for every gold medal; AnimateSingleMedal moves it onto each
    /// new gold, and it is hidden when the medal routine ends or the animation is cancelled.
    /// </summary>
    public ParticleSystem medalParticles;

    [Header("Programmer variables")]
    public TextMeshProUGUI txtLevel;

    public TextMeshProUGUI txtTimeValue, txtEnemiesValue, txtRoomsValue, txtChestsValue, txtDestrucValue, txtGold;
    public Transform powersContent;
    public GameObject imgPowerPrefab;
    public CanvasGroup cnvGroup;

    /// <summary>
    /// FillData shows this sprite for a category that earned no medal.
    /// </summary>
    public Sprite noMedalSprite;
    /// <summary>
    /// Each medal sprite array is indexed by (int)medal - 1, so its order must follow MedalType
    /// after None; a medal whose integer value is 1 reads element 0.
    /// </summary>
    public Sprite[] timeMedalSprites;
    public Sprite[] enemiesMedalSprites;
    public Sprite[] roomsMedalSprites;
    public Sprite[] chestsMedalSprites;
    public Sprite[] destrucMedalSprites;

    /// <summary>
    /// Placeholder images that stand where a medal is hidden or was not earned; whenever a medal
    /// image is shown, its back image is switched off.
    /// </summary>
    public Image imgMedalTimeBack;
    public Image imgMedalEnemiesBack;
    public Image imgMedalRoomsBack;
    public Image imgMedalChestsBack;
    public Image imgMedalDestrucBack;

    public Image imgMedalTime;
    public Image imgMedalEnemies;
    public Image imgMedalRooms;
    public Image imgMedalChests;
    public Image imgMedalDestruc;

    /// <summary>
    /// The level medal and the progress slider with its golds/needed text are shown alternately:
    /// the slider until enough golds are counted, then the medal.
    /// </summary>
    public GameObject imgLvlMedal;
    public Slider sliderMedal;
    public TextMeshProUGUI textMedal;


    private StatsManager _stats;
    private ScoreManager _score;
    private int numPowers;
    private int _touchCount = 0;
    private Coroutine _lastRoutine;


    /// <summary>
    /// UpdatePowersContent creates icons only from this index up, so inventory entries below it get
    /// none; after each call it holds the inventory size, so the next call adds icons just for
    /// powers gained since. Example: the inventory grows from 1 to 3, icons are made for indices 1
    /// and 2, and this becomes 3.
    /// </summary>
    int previousNumPowers = 1;  //pues solo tenemos un poder inicial, poder que no es editable ni tocable, es el que parte del efecto para abrir cofres

    [Header("Open Animation")]
    public float fadeTime = 0.2f;
    public float numbersAnimTime = 0.4f;

    public float powersAnimTime = 0.2f;
    /// <summary>
    /// Power icons start at this scale and transparent, then tween down to scale 1 and full
    /// opacity.
    /// </summary>
    public float powersScaleInit = 2;
    public LeanTweenType powersEase = LeanTweenType.easeSpring;
    /// <summary>
    /// Pause between the end of the gold count-up and the first medal.
    /// </summary>
    public float waitAfterNumbers = 0.5f;

    /// <summary>
    /// Used both as each medal's tween length and as the delay between one medal and the next.
    /// </summary>
    public float medalAnimTime = 0.4f;
    public float medalScaleInit = 5;
    public LeanTweenType medalEase = LeanTweenType.easeOutBack;


    /// <summary>
    /// Unity runs OnEnable before Start on the first activation, so OnEnable fetches the same
    /// managers itself when these are still null.
    /// </summary>
    void Start () {
        _stats = SemiSingleton<StatsManager>.Instance;
        _score = SemiSingleton<ScoreManager>.Instance;
    }
	
	
	void OnEnable () {
        if (_stats == null) {
            _stats = SemiSingleton<StatsManager>.Instance;
        }
        if (_score == null) {
            _score = SemiSingleton<ScoreManager>.Instance;
        }

        // Called before anything in this showing reads GetLevelTime.
        _stats.SetTimeSinceLevelStarted();
        // Medals are stored once per showing here; FillData and AnimateMedalsEntry compute the
        // same medals again for display instead of reading stored ones.
        CalculateMedals();

        AnimateOpen();
        // Resetting lets the three-finger skip fire again during this showing.
        _touchCount = 0;
    }

    void OnDisable() {
        // Cancelling before the reset keeps the count-up callbacks, which read _stats every frame,
        // from running on cleared stats.
        CancelOpenAnimation();
        _stats.ResetLevelStats();
    }

    /// <summary>
    /// The skip runs once for each showing, however many frames the fingers stay down.
    /// </summary>
    void Update () {
		/*animación para que cuando te muestran las stats del nivel, puedan tocar con tres dedos y se saltan la animación para la opción de mostrar todo al tiro*/
        if (Input.touchCount >= 3 && _touchCount == 0) {
            _touchCount++;
            CancelOpenAnimation();
            // FillData writes every final value directly, so nothing depends on how far the
            // cancelled animation had got.
            FillData();
        }	
	}

    public void CancelOpenAnimation() {
        // The first two calls pass fresh iterator instances rather than the running ones, so
        // StopAllCoroutines is what stops both the powers and the medals routines.
        StopCoroutine(AnimatePowersEntry());
        StopCoroutine(AnimateMedalsEntry());
        StopAllCoroutines();
        StopCoroutine(_lastRoutine);

        // LeanTween tweens are keyed by the GameObject they were started on, so each animated
        // target is cancelled on its own.
        LeanTween.cancel(this.gameObject);
        LeanTween.cancel(txtTimeValue.gameObject);
        LeanTween.cancel(txtEnemiesValue.gameObject);
        LeanTween.cancel(txtRoomsValue.gameObject);
        LeanTween.cancel(txtChestsValue.gameObject);
        LeanTween.cancel(txtDestrucValue.gameObject);
        LeanTween.cancel(txtGold.gameObject);

        // Icons may have been left at scale zero by AnimateOpen or mid-tween by
        // AnimatePowersEntry, so each is set to full size and opaque.
        for (int i = 0; i < powersContent.childCount; i++) {
            LeanTween.cancel(powersContent.GetChild(i).gameObject);
            powersContent.GetChild(i).transform.localScale = Vector3.one;
            powersContent.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        LeanTween.cancel(imgMedalTime.gameObject);
        LeanTween.cancel(imgMedalEnemies.gameObject);
        LeanTween.cancel(imgMedalRooms.gameObject);
        LeanTween.cancel(imgMedalChests.gameObject);
        LeanTween.cancel(imgMedalDestruc.gameObject);
        LeanTween.cancel(sliderMedal.gameObject);
        LeanTween.cancel(imgLvlMedal.gameObject);

        // AnimateSingleMedal activates the particles again when a later gold needs them.
        medalParticles.Stop();
        medalParticles.gameObject.SetActive(false);
    }

    /// <summary>
    /// Time uses its own rule from the level time; the other four categories compare what was done
    /// against what was found, such as enemies killed against enemies found.
    /// </summary>
    public void CalculateMedals() {
        MedalType medal = MedalType.None;
        medal = _score.CalculateTimeMedal(_stats.GetLevelTime());
        _stats.AddTimeMedal(medal);
        medal = _score.CalculateMedalWithValues(_stats.GetLevelEnemiesKilled(), _stats.GetLevelEnemiesFound());
        _stats.AddEnemiesMedal(medal);
        medal = _score.CalculateMedalWithValues(_stats.GetLevelRoomsExplored(), _stats.GetLevelRoomsAvailable());
        _stats.AddRoomsMedal(medal);
        medal = _score.CalculateMedalWithValues(_stats.GetLevelChestsOpened(), _stats.GetLevelChestsFound());
        _stats.AddChestsMedal(medal);
        medal = _score.CalculateMedalWithValues(_stats.GetLevelDestructibleKilled(), _stats.GetLevelDestructibleFound());
        _stats.AddDestrucMedal(medal);
    }

    /// <summary>
    /// Puts the panel into its finished state in one step: full alpha, final texts, all medal
    /// images shown without tweens, and either the level medal or the slider.
    /// </summary>
    void FillData() {
        cnvGroup.alpha = 1;

        // The level shown is GetLvl() minus one, wrapping below 1 to level 3 of the previous
        // stage; GetLvl 1 in stage 2 shows level 1-3.
        int level = SemiSingleton<GamePlayManager>.Instance.GetLvl() - 1;
        int stage = SemiSingleton<GamePlayManager>.Instance.GetStage();
        if (level < 1) {
            level = 3;
            stage--;
        }

        // Example with 3725 seconds: hours 1, minutes floor(125 / 60) = 2, seconds 3725 % 60 = 5,
        // giving "01:02:05"; the seconds keep their fraction and ToString("00") rounds it.
        float hours = Mathf.Floor(_stats.GetLevelTime() / 3600);
        float minutes = Mathf.Floor((_stats.GetLevelTime() - (hours * 3600)) / 60);
        float secs = _stats.GetLevelTime() % 60;

        txtLevel.text = "" + Singleton<LocalizationManager>.Instance.GetLocalizedValue("level") + " " + (stage) + "-" + (level);
        txtTimeValue.text = "" + hours.ToString("00") + ":" + minutes.ToString("00") + ":" + secs.ToString("00");
        txtEnemiesValue.text = "" + _stats.GetLevelEnemiesKilled() + "/" + _stats.GetLevelEnemiesFound();
        txtRoomsValue.text = "" + _stats.GetLevelRoomsExplored() + "/" + _stats.GetLevelRoomsAvailable();
        txtChestsValue.text = "" + _stats.GetLevelChestsOpened() + "/" + _stats.GetLevelChestsFound();
        txtDestrucValue.text = "" + _stats.GetLevelDestructibleKilled() + "/" + _stats.GetLevelDestructibleFound();
        // Uses the same formatter as the gold count-up, so both show the same text.
        UpdateGoldValue(SemiSingleton<PlayerManager>.Instance.GetNGold());

        // A skip can interrupt a medal tween while it is still enlarged or transparent, so scale
        // and colour are reset before showing.
        imgMedalTime.transform.localScale = Vector3.one;
        imgMedalEnemies.transform.localScale = Vector3.one;
        imgMedalRooms.transform.localScale = Vector3.one;
        imgMedalChests.transform.localScale = Vector3.one;
        imgMedalDestruc.transform.localScale = Vector3.one;
        imgLvlMedal.transform.localScale = Vector3.one;
        imgMedalTime.color = Color.white;
        imgMedalEnemies.color = Color.white;
        imgMedalRooms.color = Color.white;
        imgMedalChests.color = Color.white;
        imgMedalDestruc.color = Color.white;
        imgLvlMedal.GetComponent<Image>().color = Color.white;

        // Unlike the animated path, a missed category here shows its medal image with
        // noMedalSprite instead of its back image.
        imgMedalTimeBack.gameObject.SetActive(false);
        imgMedalEnemiesBack.gameObject.SetActive(false);
        imgMedalRoomsBack.gameObject.SetActive(false);
        imgMedalChestsBack.gameObject.SetActive(false);
        imgMedalDestrucBack.gameObject.SetActive(false);

        imgMedalTime.gameObject.SetActive(true);
        imgMedalEnemies.gameObject.SetActive(true);
        imgMedalRooms.gameObject.SetActive(true);
        imgMedalChests.gameObject.SetActive(true);
        imgMedalDestruc.gameObject.SetActive(true);

        // Same rules as CalculateMedals, counting how many categories reached gold.
        MedalType medal = MedalType.None;
        int numGolds = 0;

        medal = _score.CalculateTimeMedal(_stats.GetLevelTime());
        if (medal == MedalType.None) imgMedalTime.overrideSprite = noMedalSprite;
        else imgMedalTime.overrideSprite = timeMedalSprites[(int)medal - 1];
        if (medal == MedalType.Gold) numGolds++;

        medal = _score.CalculateMedalWithValues(_stats.GetLevelEnemiesKilled(), _stats.GetLevelEnemiesFound());
        if (medal == MedalType.None) imgMedalEnemies.overrideSprite = noMedalSprite;
        else imgMedalEnemies.overrideSprite = enemiesMedalSprites[(int)medal - 1];
        if (medal == MedalType.Gold) numGolds++;

        medal = _score.CalculateMedalWithValues(_stats.GetLevelRoomsExplored(), _stats.GetLevelRoomsAvailable());
        if (medal == MedalType.None) imgMedalRooms.overrideSprite = noMedalSprite;
        else imgMedalRooms.overrideSprite = roomsMedalSprites[(int)medal - 1];
        if (medal == MedalType.Gold) numGolds++;

        medal = _score.CalculateMedalWithValues(_stats.GetLevelChestsOpened(), _stats.GetLevelChestsFound());
        if (medal == MedalType.None) imgMedalChests.overrideSprite = noMedalSprite;
        else imgMedalChests.overrideSprite = chestsMedalSprites[(int)medal - 1];
        if (medal == MedalType.Gold) numGolds++;

        medal = _score.CalculateMedalWithValues(_stats.GetLevelDestructibleKilled(), _stats.GetLevelDestructibleFound());
        if (medal == MedalType.None) imgMedalDestruc.overrideSprite = noMedalSprite;
        else imgMedalDestruc.overrideSprite = destrucMedalSprites[(int)medal - 1];
        if (medal == MedalType.Gold) numGolds++;

        // The level medal is granted from medalsForLevelMedal golds up. If the medal animation
        // already granted it on this showing, it is only shown.
        if (numGolds >= _score.GetScoreData().medalsForLevelMedal) {
            // AnimateOpen hides the level medal at the start of every showing, so it being active
            // here means AnimateMedalsEntry has already shown and recorded it.
            bool granted = imgLvlMedal.activeSelf;
            imgLvlMedal.SetActive(true);
            sliderMedal.gameObject.SetActive(false);

            // Three levels per stage: stage 2, level 1 gives 1 + 3 * 1 = 4.
            int levelNum = level + 3*(stage-1);
            if (!granted) _stats.AddLevelMedal(levelNum);
        }
        else {
            imgLvlMedal.SetActive(false);
            sliderMedal.gameObject.SetActive(true);
            // Example: 2 golds of 3 needed fills 0.667; with no golds the value is held at 0.01,
            // the same floor used by AnimateOpen and UpdateMedalValue.
            float valueTemp = (float)numGolds;
            float totalTemp = (float)_score.GetScoreData().medalsForLevelMedal;
            float value = (float)valueTemp / (float)totalTemp;
            if (value <= 0) {
                value = 0.01f;
            }
            sliderMedal.value = value;
            textMedal.text = "" + numGolds + "/" + _score.GetScoreData().medalsForLevelMedal;
        }
    }

    /// <summary>
    /// New icons start at scale zero, so they stay invisible until AnimatePowersEntry or
    /// CancelOpenAnimation sizes them.
    /// </summary>
    public void UpdatePowersContent() {
        Power[] inventory = SemiSingleton<InventoryManager>.Instance.GetAllPowers();
        numPowers = inventory.Length;
        for (int i = previousNumPowers; i < numPowers; i++) {
            GameObject g = Instantiate(imgPowerPrefab, powersContent);
            g.name = "imgPower" + inventory[i].name;
            g.GetComponent<Image>().overrideSprite = inventory[i].iconSprite;
            g.transform.localScale = Vector3.zero;
        }

        previousNumPowers = numPowers;
    }

    /// <summary>
    /// Sets every element to its start state, then chains the steps: canvas fade, then the powers
    /// coroutine and the count-ups together, then the medals coroutine once the gold count-up
    /// completes.
    /// </summary>
    public void AnimateOpen() {
        cnvGroup.alpha = 0;

        int level = SemiSingleton<GamePlayManager>.Instance.GetLvl() - 1;
        int stage = SemiSingleton<GamePlayManager>.Instance.GetStage();
        if (level < 1) {
            level = 3;
            stage--;
        }
        txtLevel.text = "" + Singleton<LocalizationManager>.Instance.GetLocalizedValue("level") + " " + (stage) + "-" + (level);
        // Final values are read into locals here and become the targets of the count-up tweens.
        float time = _stats.GetLevelTime();
        txtTimeValue.text = "00:00:00";
        float enemiesKilled = _stats.GetLevelEnemiesKilled();
        txtEnemiesValue.text = "0/" + _stats.GetLevelEnemiesFound();
        float rooms = _stats.GetLevelRoomsExplored();
        txtRoomsValue.text = "0/" + _stats.GetLevelRoomsAvailable();
        float chests = _stats.GetLevelChestsOpened();
        txtChestsValue.text = "0/" + _stats.GetLevelChestsFound();
        float destruc = _stats.GetLevelDestructibleKilled();
        txtDestrucValue.text = "0/" + _stats.GetLevelDestructibleFound();
        txtGold.text = "0<sprite=0>";
        float gold = SemiSingleton<PlayerManager>.Instance.GetNGold();

        for (int i = 0; i < powersContent.childCount; i++) {
            powersContent.GetChild(i).localScale = Vector3.zero;
        }

        // Medals start hidden behind their back images and are revealed one by one by
        // AnimateMedalsEntry.
        imgMedalTime.gameObject.SetActive(false);
        imgMedalEnemies.gameObject.SetActive(false);
        imgMedalRooms.gameObject.SetActive(false);
        imgMedalChests.gameObject.SetActive(false);
        imgMedalDestruc.gameObject.SetActive(false);
        imgMedalTimeBack.gameObject.SetActive(true);
        imgMedalEnemiesBack.gameObject.SetActive(true);
        imgMedalRoomsBack.gameObject.SetActive(true);
        imgMedalChestsBack.gameObject.SetActive(true);
        imgMedalDestrucBack.gameObject.SetActive(true);

        sliderMedal.value = 0.01f;
        textMedal.text = "0/" + _score.GetScoreData().medalsForLevelMedal;
        imgLvlMedal.SetActive(false);
        sliderMedal.gameObject.SetActive(true);

        // _lastRoutine is first set to the powers routine, then replaced by the medals routine.
        LeanTween.alphaCanvas(cnvGroup, 1.0f, fadeTime).setOnComplete(() => {
            _lastRoutine = StartCoroutine(AnimatePowersEntry());
            // Each value tween calls its Update method every frame with a value moving from 0 to
            // the target; all share numbersAnimTime, and only the gold tween's completion starts
            // the medals.
            LeanTween.value(txtTimeValue.gameObject, UpdateTimeValue, 0, time, numbersAnimTime);
            LeanTween.value(txtEnemiesValue.gameObject, UpdateEnemiesValue, 0, enemiesKilled, numbersAnimTime);
            LeanTween.value(txtRoomsValue.gameObject, UpdateRoomsValue, 0, rooms, numbersAnimTime);
            LeanTween.value(txtChestsValue.gameObject, UpdateChestsValue, 0, chests, numbersAnimTime);
            LeanTween.value(txtDestrucValue.gameObject, UpdateDestrucValue, 0, destruc, numbersAnimTime);
            LeanTween.value(txtGold.gameObject, UpdateGoldValue, 0, gold, numbersAnimTime).setOnComplete(() => {
                _lastRoutine = StartCoroutine(AnimateMedalsEntry());
            });
        });
    }

    /// <summary>
    /// Gets fractional seconds while the tween runs and formats them as FillData does.
    /// </summary>
    public void UpdateTimeValue(float num) {
        float hours = Mathf.Floor(num / 3600);
        float minutes = Mathf.Floor((num - (hours * 3600)) / 60);
        float secs = num % 60;
        txtTimeValue.text = "" + hours.ToString("00") + ":" + minutes.ToString("00") + ":" + secs.ToString("00");
    }

    public void UpdateEnemiesValue(float num) {
        // Casting truncates, so 4.9 shows as 4 and the full count appears only when the tween
        // reaches its target.
        int number = (int)num;
        txtEnemiesValue.text = "" + number + "/" + _stats.GetLevelEnemiesFound();
    }

    public void UpdateRoomsValue(float num) {
        int number = (int)num;
        txtRoomsValue.text = "" + number + "/" + _stats.GetLevelRoomsAvailable();
    }

    public void UpdateChestsValue(float num) {
        int number = (int)num;
        txtChestsValue.text = "" + number + "/" + _stats.GetLevelChestsFound();
    }

    public void UpdateDestrucValue(float num) {
        int number = (int)num;
        txtDestrucValue.text = "" + number + "/" + _stats.GetLevelDestructibleFound();
    }
    public void UpdateGoldValue(float num) {
        int number = (int)num;
        // <sprite=0> is a TextMeshPro tag that draws the first sprite of the text's sprite asset
        // after the number.
        txtGold.text = "" + number + "<sprite=0>";
    }

    /// <summary>
    /// Each icon starts enlarged and transparent, tweens to normal, and after powersAnimTime its
    /// tween is cancelled and its final scale and colour are set exactly, so no icon stays
    /// half-animated; the whole entry lasts about childCount times powersAnimTime.
    /// </summary>
    public IEnumerator AnimatePowersEntry() {
        for (int i = 0; i < powersContent.childCount; i++) {
            powersContent.GetChild(i).transform.localScale = new Vector3(powersScaleInit, powersScaleInit, powersScaleInit);
            powersContent.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 0);

            LeanTween.scale(powersContent.GetChild(i).gameObject, new Vector3(1, 1, 1), powersAnimTime).setEase(powersEase);
            LeanTween.alpha(powersContent.GetChild(i).GetComponent<RectTransform>(), 1, powersAnimTime);
            yield return new WaitForSeconds(powersAnimTime);
            LeanTween.cancel(powersContent.GetChild(i).gameObject);
            powersContent.GetChild(i).transform.localScale = Vector3.one;
            powersContent.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// After waitAfterNumbers, reveals the five medals in order (time, enemies, rooms, chests,
    /// destructibles) medalAnimTime apart; each gold raises the count and moves the slider, and
    /// enough golds swap the slider for the level medal and record it.
    /// </summary>
    public IEnumerator AnimateMedalsEntry() {
        yield return new WaitForSeconds(waitAfterNumbers);

        MedalType medal = MedalType.None;
        int numGolds = 0;
        medal = _score.CalculateTimeMedal(_stats.GetLevelTime());
        // For None the sprite is left as it is, because AnimateSingleMedal hides that image and
        // shows the back one.
        if (medal != MedalType.None) imgMedalTime.overrideSprite = timeMedalSprites[(int)medal - 1];
        AnimateSingleMedal(medal, imgMedalTime, imgMedalTimeBack);
        if (medal == MedalType.Gold) {
            numGolds++;
            float valueTemp = (float)numGolds;
            float totalTemp = (float)_score.GetScoreData().medalsForLevelMedal;
            float valueSlider = (float)valueTemp / (float)totalTemp;
            textMedal.text = "" + numGolds + "/" + _score.GetScoreData().medalsForLevelMedal;
            // The slider tween starts from the current value, so successive golds continue from
            // where it stands; with 3 needed it moves 0.01 to 0.333, then to 0.667.
            LeanTween.value(sliderMedal.gameObject, UpdateMedalValue, sliderMedal.value, valueSlider, numbersAnimTime);
        }

        yield return new WaitForSeconds(medalAnimTime);

        medal = _score.CalculateMedalWithValues(_stats.GetLevelEnemiesKilled(), _stats.GetLevelEnemiesFound());
        if (medal != MedalType.None) imgMedalEnemies.overrideSprite = enemiesMedalSprites[(int)medal - 1];
        AnimateSingleMedal(medal, imgMedalEnemies, imgMedalEnemiesBack);
        if (medal == MedalType.Gold) {
            numGolds++;
            float valueTemp = (float)numGolds;
            float totalTemp = (float)_score.GetScoreData().medalsForLevelMedal;
            float valueSlider = (float)valueTemp / (float)totalTemp;
            textMedal.text = "" + numGolds + "/" + _score.GetScoreData().medalsForLevelMedal;
            LeanTween.value(sliderMedal.gameObject, UpdateMedalValue, sliderMedal.value, valueSlider, numbersAnimTime);
        }

        yield return new WaitForSeconds(medalAnimTime);

        medal = _score.CalculateMedalWithValues(_stats.GetLevelRoomsExplored(), _stats.GetLevelRoomsAvailable());
        if (medal != MedalType.None) imgMedalRooms.overrideSprite = roomsMedalSprites[(int)medal - 1];
        AnimateSingleMedal(medal, imgMedalRooms, imgMedalRoomsBack);
        if (medal == MedalType.Gold) {
            numGolds++;
            float valueTemp = (float)numGolds;
            float totalTemp = (float)_score.GetScoreData().medalsForLevelMedal;
            float valueSlider = (float)valueTemp / (float)totalTemp;
            textMedal.text = "" + numGolds + "/" + _score.GetScoreData().medalsForLevelMedal;
            LeanTween.value(sliderMedal.gameObject, UpdateMedalValue, sliderMedal.value, valueSlider, numbersAnimTime);
        }

        yield return new WaitForSeconds(medalAnimTime);

        medal = _score.CalculateMedalWithValues(_stats.GetLevelChestsOpened(), _stats.GetLevelChestsFound());
        if (medal != MedalType.None) imgMedalChests.overrideSprite = chestsMedalSprites[(int)medal - 1];
        AnimateSingleMedal(medal, imgMedalChests, imgMedalChestsBack);
        if (medal == MedalType.Gold) {
            numGolds++;
            float valueTemp = (float)numGolds;
            float totalTemp = (float)_score.GetScoreData().medalsForLevelMedal;
            float valueSlider = (float)valueTemp / (float)totalTemp;
            textMedal.text = "" + numGolds + "/" + _score.GetScoreData().medalsForLevelMedal;
            LeanTween.value(sliderMedal.gameObject, UpdateMedalValue, sliderMedal.value, valueSlider, numbersAnimTime);
        }

        yield return new WaitForSeconds(medalAnimTime);

        medal = _score.CalculateMedalWithValues(_stats.GetLevelDestructibleKilled(), _stats.GetLevelDestructibleFound());
        if (medal != MedalType.None) imgMedalDestruc.overrideSprite = destrucMedalSprites[(int)medal - 1];
        AnimateSingleMedal(medal, imgMedalDestruc, imgMedalDestrucBack);
        if (medal == MedalType.Gold) {
            numGolds++;
            float valueTemp = (float)numGolds;
            float totalTemp = (float)_score.GetScoreData().medalsForLevelMedal;
            float valueSlider = (float)valueTemp / (float)totalTemp;
            textMedal.text = "" + numGolds + "/" + _score.GetScoreData().medalsForLevelMedal;
            LeanTween.value(sliderMedal.gameObject, UpdateMedalValue, sliderMedal.value, valueSlider, numbersAnimTime);
        }

        // The level medal is recorded here; FillData checks whether it is active so a skip after
        // this point does not record it again.
        if (numGolds >= _score.GetScoreData().medalsForLevelMedal) {
            sliderMedal.gameObject.SetActive(false);
            imgLvlMedal.SetActive(true);
            imgLvlMedal.transform.localScale = new Vector3(medalScaleInit, medalScaleInit, medalScaleInit);
            imgLvlMedal.GetComponent<Image>().color = new Color(1, 1, 1, 0);

            LeanTween.scale(imgLvlMedal.gameObject, new Vector3(1, 1, 1), medalAnimTime).setEase(medalEase);
            LeanTween.alpha(imgLvlMedal.GetComponent<RectTransform>(), 1, medalAnimTime);

            int level = SemiSingleton<GamePlayManager>.Instance.GetLvl() - 1;
            int stage = SemiSingleton<GamePlayManager>.Instance.GetStage();
            if (level < 1) {
                level = 3;
                stage--;
            }
            // Same level and stage mapping as FillData.
            int levelNum = level + 3 * (stage - 1);
            _stats.AddLevelMedal(levelNum);
        }

        yield return new WaitForSeconds(medalAnimTime);
        
        // Hidden after one more wait, so the last gold burst can play first.
        medalParticles.gameObject.SetActive(false);
    }

    public void UpdateMedalValue(float num) {
        // Keeps the slider at 0.01 or above, matching the start value set in AnimateOpen.
        if (num <= 0) {
            num = 0.01f;
        }
        sliderMedal.value = num;
    }

    /// <summary>
    /// For None only the back image is shown; otherwise the medal, whose sprite the caller has
    /// already set, pops from medalScaleInit and transparent to normal size and opaque, and a gold
    /// also moves the particle system onto it and plays a burst.
    /// </summary>
    public void AnimateSingleMedal(MedalType medal, Image imgMedal, Image imgMedalBack) {
        if (medal == MedalType.None) {
            imgMedalBack.gameObject.SetActive(true);
            imgMedal.gameObject.SetActive(false);
        }
        else {  //pueden haber medallas
            imgMedalBack.gameObject.SetActive(false);
            imgMedal.gameObject.SetActive(true);
            imgMedal.transform.localScale = new Vector3(medalScaleInit, medalScaleInit, medalScaleInit);
            imgMedal.color = new Color(1, 1, 1, 0);
            LeanTween.scale(imgMedal.gameObject, new Vector3(1, 1, 1), medalAnimTime).setEase(medalEase);
            LeanTween.alpha(imgMedal.rectTransform, 1, medalAnimTime);

            if (medal == MedalType.Gold) {
                if (!medalParticles.gameObject.activeSelf) {
                    medalParticles.gameObject.SetActive(true);
                }
                // Because one particle system is shared, a later gold moves the effect away from
                // an earlier one.
                medalParticles.transform.position = imgMedal.transform.position;
                medalParticles.Play();
            }
        }
    }
}
