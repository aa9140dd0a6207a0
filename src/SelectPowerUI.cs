/*
 * Runs a panel that offers three random powers, each a spell or a talent, and lets the player take
 * one. On the first Start and on every later OnEnable, FillData picks the powers, fills the three
 * buttons and sets the price. OpenAnimation then starts a coroutine that reveals the buttons one
 * by one with particles and leaves each one floating. SelectPower records the chosen index in
 * _btPowerSelected and shows its description and values. Buying, the rewarded ad and the free
 * acquire path all expect that index to already be 0–2, because they read powers[_btPowerSelected]
 * to add the power and open the reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class SelectPowerUI : MonoBehaviour
{
    [Header("Game designer variables")]
    public int priceBuy = 100;

    public EnumAudios clickAudio = EnumAudios.A_UI_Click;

    /// <summary>
    /// Successive offer prices, read through priceIterator. Must hold at least one entry or
    /// FillData fails on prices[0].
    /// </summary>
    public int[] prices;

    [Header("Open Animation")]

    public float delayOnParticles = .25f;

    /// <summary>
    /// Local scale that a button grows to while it is revealed, before shrinking back to 1 over
    /// iconBackTime.
    /// </summary>
    public float iconScaleMax = 8f;

    public float iconAnimTime = .25f;

    public float iconBackTime = .2f;

    public float delayOnBack = -1f;

    public float elementsScaleTime = .2f;

    /// <summary>
    /// Seconds the open coroutine waits between revealing one button and the next.
    /// </summary>
    public float timeBetweenButtons = 1f;

    public float opacityTime = .2f;


    [Header("Idle Animation")]
    public float idleIconScale = 1.1f;

    public float idleIconScaleTime = 2.5f;

    public LeanTweenType idleScaleEaseType = LeanTweenType.linear;


    /// <summary>
    /// Local-Y distance a button floats above its stored base position in the idle ping-pong.
    /// </summary>
    public float idlePosLevitate = 30f;

    public float idleLevitateTime = 3f;

    public LeanTweenType idleLevitateEaseType = LeanTweenType.easeInOutQuad;


    [Header("Select Animation")]

    public float selectIconScaleMax = 8f;

    public float selectIconScaleMin = 0.8f;

    public float selectIconScaleUpTime = .2f;

    public float selectIconScaleDownTime = .2f;

    public float selectOpacity = .5f;

    [Header("Smash Animation")]

    public float smashScaleInit = 10f;

    public float smashTime = .5f;

    [Header("Programmer variables")]
    public GameObject[] btPower;

    public TextMeshProUGUI txtDescription;

    public TextMeshProUGUI txtValues;

    public TextMeshProUGUI txtGold;



    public RectTransform txtSelectPower;

    public RectTransform pnlPowerData;

    public Button btBuy;

    public TextMeshProUGUI txtPrice;

    public GameObject btVideo;

    public GameObject btAcquire;


    public RectTransform btCancel;


    public ParticleSystem spellParticles;

    public ParticleSystem talentParticles;

    public ParticleSystem specialSpellParticles;

    public ParticleSystem specialTalentParticles;

    /// <summary>
    /// The r, g and b of these three colors are written as hex into TextMeshPro color tags for
    /// talent value lines. Their alpha is not used.
    /// </summary>
    public Color32 colorMoreValue;

    public Color32 colorLessValue;

    public Color32 colorNewValue;

    public LeanTweenType iconEaseType;

    public LeanTweenType elementsEaseType;

    public LeanTweenType selectIconEaseType;

    public LeanTweenType smashEaseType;

    /// <summary>
    /// The three offered powers. Indexes 0–2 match btPower and _buttonsPosition.
    /// </summary>
    private Power[] powers;

    /// <summary>
    /// Index of the selected button. It is -1 until the player picks one after each FillData.
    /// </summary>
    private int _btPowerSelected;

    /// <summary>
    /// Base local positions captured once in Start. Idle floating and deselection both return
    /// buttons to these.
    /// </summary>
    private Vector3[] _buttonsPosition;

    /// <summary>
    /// Set at the end of Start, so OnEnable skips its work on first activation. Unity calls
    /// OnEnable before Start, and without this guard the data and animation would run twice.
    /// </summary>
    private bool _init;

    /// <summary>
    /// Next index into prices. It is never reset, so each refill on this instance moves one step
    /// further until it reaches the last entry.
    /// </summary>
    private int priceIterator;

    public GameObject tutorialCanvas;

    void Start()
    {
        // Positions are saved before any tween moves the buttons. Later calls to IdleAnimation
        // snap back to these values.
        _buttonsPosition = new Vector3[3];

        _buttonsPosition[0] = btPower[0].transform.localPosition;
        _buttonsPosition[1] = btPower[1].transform.localPosition;
        _buttonsPosition[2] = btPower[2].transform.localPosition;

        FillData();

        _btPowerSelected = -1;

        OpenAnimation();

        _init = true;

        // Shows the tutorial overlay only when the save data says the select-power tutorial has
        // not been done.
        if (Singleton<SaveManager>.Instance.saveData.TutorialSelectPower == false)
            tutorialCanvas.SetActive(true);
    }

    private void OnEnable()
    {
        if (_init)
        {
            FillData();

            _btPowerSelected = -1;

            OpenAnimation();
        }
    }

    void OnDisable()
    {
        // Hides every particle object so the next opening starts without leftover effects.
        if(spellParticles != null && spellParticles.gameObject.activeSelf)
        {
            spellParticles.gameObject.SetActive(false);
        }

        if(talentParticles != null && talentParticles.gameObject.activeSelf)
        {
            talentParticles.gameObject.SetActive(false);
        }

        if (specialSpellParticles != null && specialSpellParticles.gameObject.activeSelf)
        {
            specialSpellParticles.gameObject.SetActive(false);
        }

        if (specialTalentParticles != null && specialTalentParticles.gameObject.activeSelf)
        {
            specialTalentParticles.gameObject.SetActive(false);
        }

        StopCoroutine(OpenAnimationCoroutine());

        // Cancels all tweens on the buttons, including the endless levitation loops, so a reopened
        // panel does not keep stale motion.
        LeanTween.cancel(btPower[0]);
        LeanTween.cancel(btPower[1]);
        LeanTween.cancel(btPower[2]);
    }

    public void FillData()
    {
        powers = new Power[3];

        // Expects at least three powers in the returned array, because the loop below reads
        // indexes 0–2.
        powers = InventoryManager.Instance.GetNewRandomPower();

        for (int i = 0; i < 3; i++)
        {
            btPower[i].transform.GetChild(0).GetComponent<Image>().sprite = powers[i].iconSprite;

            // When Ghostfire is active, the two fireball spell types swap their normal icon for
            // the ghost icon. All other powers keep iconSprite.
            if (InventoryManager.Instance.GetGhosfireActive())
            {
                if (powers[i].type == PowerType.Fireball)
                {
                    Spell_FireBall p = (Spell_FireBall)powers[i];
                    btPower[i].transform.GetChild(0).GetComponent<Image>().sprite = p.ghostIcon;
                }
                else if (powers[i].type == PowerType.FireballArc)
                {
                    Spell_FireBallArc p = (Spell_FireBallArc)powers[i];
                    btPower[i].transform.GetChild(0).GetComponent<Image>().sprite = p.ghostIcon;
                }
            }

            btPower[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(powers[i].nameKey);
            // The label under the name reads "spell" or "talent", tinted with the matching color
            // from InGameUI.
            if (powers[i].isSpell)
            {
                btPower[i].transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("spell");
                btPower[i].transform.GetChild(2).GetComponent<TextMeshProUGUI>().color = InGameUI.Instance.spellColor;
            }
            else
            {
                btPower[i].transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("talent");
                btPower[i].transform.GetChild(2).GetComponent<TextMeshProUGUI>().color = InGameUI.Instance.talentColor;
            }
        }

        // The price advances and then sticks at the last entry. For example, with prices {100,
        // 250, 400}, successive refills charge 100, 250, 400, 400 and so on.
        priceBuy = prices[priceIterator];

        if (priceIterator < prices.Length - 1)
        {
            priceIterator += 1;
        }

        txtPrice.text = "" + priceBuy;

        // Free path: Visionary always makes the offer free. Book of Legends makes only the first
        // selection free, since SetFirstSelectPowerDone(true) turns this condition off on later
        // refills. On this path the buy and video buttons are replaced by the acquire button.
        if (Singleton<SaveManager>.Instance.saveData.VisionaryItemBought || (Singleton<SaveManager>.Instance.saveData.BookOfLegendsItemBought && !InGameUI.Instance.GetFirstSelectPowerDone()))
        {
            btBuy.gameObject.SetActive(false);
            btVideo.gameObject.SetActive(false);
            btAcquire.SetActive(true);

            priceBuy = 0;
            InGameUI.Instance.SetFirstSelectPowerDone(true);
        }
        else
        {
            // When the player cannot afford the price, the buy button stays visible but cannot be
            // clicked, and its fill is dimmed. The video button remains available.
            if (PlayerManager.Instance.GetNGold() < priceBuy)
            {
                btBuy.gameObject.SetActive(true);
                btVideo.gameObject.SetActive(true);
                btAcquire.SetActive(false);
                btBuy.interactable = false;
                btBuy.transform.GetChild(0).GetComponent<Image>().color = new Color(45f / 255f, 45f / 255f, 45f / 255f, 1f);
            }
            else
            {
                btBuy.gameObject.SetActive(true);
                btVideo.gameObject.SetActive(true);
                btAcquire.SetActive(false);
                btBuy.interactable = true;
                btBuy.transform.GetChild(0).GetComponent<Image>().color = new Color(10f / 255f, 74f / 255f, 40f / 255f, 1f);
            }
        }

        // Gold count followed by TextMeshPro inline sprite 0.
        txtGold.text = "" + PlayerManager.Instance.GetNGold() + "<sprite=0>";
    }

    /// <summary>
    /// Sets the start state the coroutine reveals from. Buttons begin at scale zero and fully
    /// opaque. Gold, cancel and title begin transparent. The description panel is hidden until a
    /// selection is made.
    /// </summary>
    public void OpenAnimation()
    {
        btPower[0].transform.localScale = Vector3.zero;
        btPower[1].transform.localScale = Vector3.zero;
        btPower[2].transform.localScale = Vector3.zero;
        txtGold.GetComponent<CanvasGroup>().alpha = 0f;
        btCancel.GetComponent<CanvasGroup>().alpha = 0f;
        txtSelectPower.GetComponent<CanvasGroup>().alpha = 0f;
        txtSelectPower.gameObject.SetActive(true);
        btPower[0].GetComponent<CanvasGroup>().alpha = 1f;
        btPower[1].GetComponent<CanvasGroup>().alpha = 1f;
        btPower[2].GetComponent<CanvasGroup>().alpha = 1f;

        pnlPowerData.gameObject.SetActive(false);
        txtDescription.gameObject.SetActive(false);
        txtValues.gameObject.SetActive(false);

        StartCoroutine(OpenAnimationCoroutine());
    }

    public IEnumerator OpenAnimationCoroutine()
    {
        // With the defaults, button 0 starts at 0.5 s. Its scale tween starts at 0.75 s, shrinks
        // back at 1.0 s and idles from about 1.2 s. Button 1 starts at 1.5 s, and button 2 at 2.5
        // s.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 3; i++)
        {

            //particles
            if (powers[i].isSpell)
            {
                specialSpellParticles.transform.position = btPower[i].transform.position;
                specialSpellParticles.gameObject.SetActive(true);
                specialSpellParticles.Play();
            }
            else
            {
                specialTalentParticles.transform.position = btPower[i].transform.position;
                specialTalentParticles.gameObject.SetActive(true);
                specialTalentParticles.Play();
            }
            // Both callbacks read the shared loop variable i at the moment they fire. They hit the
            // intended button only while delayOnParticles + iconAnimTime is less than
            // timeBetweenButtons (0.25 + 0.25 < 1 by default).
            LeanTween.scale(btPower[i], new Vector3(iconScaleMax, iconScaleMax, iconScaleMax), iconAnimTime).setDelay(delayOnParticles).setOnStart(()=> {
                if (powers[i].isSpell)
                {
                    spellParticles.transform.position = btPower[i].transform.position;
                    spellParticles.gameObject.SetActive(true);
                    spellParticles.Play();
                }
                else
                {
                    talentParticles.transform.position = btPower[i].transform.position;
                    talentParticles.gameObject.SetActive(true);
                    talentParticles.Play();
                }
            }).setOnComplete(() => {
                // Copies i into pos at completion time, before handing it to IdleAnimation.
                LeanTween.scale(btPower[i], Vector3.one, iconBackTime);
                int pos = i;
                IdleAnimation(pos);
            });



            yield return new WaitForSeconds(timeBetweenButtons);
        }

        // Cancel, gold and title fade in only after the last button's wait has passed, which means
        // all three reveals have started.
        LeanTween.alphaCanvas(btCancel.GetComponent<CanvasGroup>(), 1f, opacityTime);
        LeanTween.alphaCanvas(txtGold.GetComponent<CanvasGroup>(), 1f, opacityTime);
        LeanTween.alphaCanvas(txtSelectPower.GetComponent<CanvasGroup>(), 1f, opacityTime);

        // Turns off all four particle objects once the sequence ends, so effects do not linger
        // behind the idle buttons.
        if (specialSpellParticles.gameObject.activeSelf)
        {
            specialSpellParticles.gameObject.SetActive(false);
        }

        if (specialTalentParticles.gameObject.activeSelf)
        {
            specialTalentParticles.gameObject.SetActive(false);
        }

        if (spellParticles.gameObject.activeSelf)
        {
            spellParticles.gameObject.SetActive(false);
        }

        if (talentParticles.gameObject.activeSelf)
        {
            talentParticles.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Snaps the button to its stored base position, then loops forever between base y and base y +
    /// idlePosLevitate. For example, with base y 0 and idlePosLevitate 30, it moves 0 → 30 → 0 over
    /// idleLevitateTime (3 s) for each leg.
    /// </summary>
    public void IdleAnimation(int pos)
    {
        btPower[pos].transform.localPosition = _buttonsPosition[pos];

        float tempMove = btPower[pos].transform.localPosition.y + idlePosLevitate;

        LeanTween.moveLocalY(btPower[pos], tempMove, idleLevitateTime).setLoopPingPong(-1).setEase(idleLevitateEaseType);
    }

    /// <summary>
    /// Clicking the button that is already selected does nothing. There are two paths. The first
    /// selection animates all three buttons and brings in the whole data panel. A later selection
    /// swaps only the old and new buttons and re-smashes the two text blocks.
    /// </summary>
    public void SelectPower(int buttonPosition)
    {
        if (buttonPosition != _btPowerSelected)
        {
            Singleton<AudioPoolManager>.Instance.PlayAudio(clickAudio);

            if (_btPowerSelected != -1)
            {
                // posAnt keeps the previous index for the fade callback, because _btPowerSelected
                // is overwritten right after.
                GameObject btScaleDown = btPower[_btPowerSelected];
                int posAnt = _btPowerSelected;

                GameObject btScaleUp = btPower[buttonPosition];

                _btPowerSelected = buttonPosition;
                // The newly chosen button was faded to selectOpacity when it lost an earlier
                // selection, so it is restored to full opacity here.
                LeanTween.alphaCanvas(btScaleUp.GetComponent<CanvasGroup>(), 1f, selectIconScaleDownTime);
                LeanTween.scale(btScaleUp, new Vector3(selectIconScaleMax, selectIconScaleMax, selectIconScaleMax), selectIconScaleUpTime).setEase(selectIconEaseType).setOnComplete(() => {
                    // Reads the field when the scale tween ends. If another button is chosen
                    // before then, the newer selection is the one started floating.
                    IdleAnimation(_btPowerSelected);
                });
                LeanTween.scale(btScaleDown, new Vector3(selectIconScaleMin, selectIconScaleMin, selectIconScaleMin), selectIconScaleDownTime).setEase(selectIconEaseType);



                // Once the old button has faded, all of its tweens are cancelled, which ends its
                // levitation loop. It then glides back to its base y.
                LeanTween.alphaCanvas(btScaleDown.GetComponent<CanvasGroup>(), selectOpacity, selectIconScaleDownTime).setOnComplete(() => {
                    LeanTween.cancel(btScaleDown);
                    LeanTween.moveLocalY(btScaleDown, _buttonsPosition[posAnt].y, selectIconScaleDownTime);
                });

                //Show description
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(powers[_btPowerSelected].descriptionKey);

                if (powers[_btPowerSelected].isSpell == false)
                {
                    Talent t = (Talent)powers[_btPowerSelected];
                    // The localized values text is split into lines. It must have at least as many
                    // lines as valuesIcons has entries, and valuesColors must be just as long,
                    // because both are indexed by v.
                    string[] values = Singleton<LocalizationManager>.Instance.GetLocalizedValue(t.valuesKey).Split('\n');
                    // X2 writes each byte as two uppercase hex digits. For example, r=255, g=82,
                    // b=82 gives "FF5252". This green value is only a fallback and is replaced
                    // whenever the switch below matches.
                    string color = colorMoreValue.r.ToString("X2") + colorMoreValue.g.ToString("X2") + colorMoreValue.b.ToString("X2");
                    int i = 0;

                    txtValues.text = string.Empty;

                    for (int v = 0; v < t.valuesIcons.Length; v++)
                    {
                        //add icons
                        char[] icons = t.valuesIcons[v].ToCharArray();

                        for (int ico = 0; ico < icons.Length; ico++)
                        {
                            // '+', '-' and 'N'/'n' pick sprites 0, 1 and 2. Any other character
                            // repeats the previous sprite, because i carries over between
                            // characters and lines. The tint attribute colors each sprite with its
                            // surrounding text color.
                            if (icons[ico] == '+')
                            {
                                i = 0;
                            }
                            else if (icons[ico] == '-')
                            {
                                i = 1;
                            }
                            else if (icons[ico] == 'N' || icons[ico] == 'n')
                            {
                                i = 2;
                            }
                            txtValues.text += "<sprite=" + i + " tint>";
                        }

                        //get color
                        switch (t.valuesColors[v])
                        {
                            case TalentValueColor.Red:
                                color = colorLessValue.r.ToString("X2") + colorLessValue.g.ToString("X2") + colorLessValue.b.ToString("X2");
                                break;
                            case TalentValueColor.Green:
                                color = colorMoreValue.r.ToString("X2") + colorMoreValue.g.ToString("X2") + colorMoreValue.b.ToString("X2");
                                break;
                            case TalentValueColor.Yellow:
                                color = colorNewValue.r.ToString("X2") + colorNewValue.g.ToString("X2") + colorNewValue.b.ToString("X2");
                                break;
                        }

                        // Each pass wraps everything built so far in a new color tag. Because
                        // TextMeshPro colors nest, earlier lines keep their inner color, while
                        // this line's icons and text take the new outer color. After two lines the
                        // result is <color=B><color=A>icons0 val0</color>\n icons1 val1</color>\n.
                        txtValues.text = "<color=#" + color + ">" + txtValues.text + values[v] + "</color>\n";
                    }
                }
                else
                {
                    Spell spell = (Spell)powers[_btPowerSelected];
                    txtValues.text = string.Empty;

                    // Mana cost and life cost each get their own line, and only when greater than
                    // zero. Mana 5 with life 0 gives one line. Both positive gives mana, a
                    // newline, then life. Both zero leaves the text empty.
                    if (spell.GetRealManaCost() > 0)
                    {
                        txtValues.text = "<sprite=3><color=#3CA3B6FF>" + spell.GetRealManaCost() + "</color>";
                    }

                    if (spell.GetRealLifeCost() > 0)
                    {
                        if (txtValues.text != string.Empty)
                            txtValues.text += "\n";

                        txtValues.text += "<sprite=4><color=#FF5252FF>" + spell.GetRealLifeCost() + "</color>";
                    }
                }

                // Text starts large and invisible, then scales to 1 while fading in over
                // smashTime, so the change reads as an impact.
                txtDescription.transform.localScale = new Vector3(smashScaleInit, smashScaleInit, smashScaleInit);
                txtDescription.GetComponent<CanvasGroup>().alpha = 0f;

                txtValues.transform.localScale = new Vector3(smashScaleInit, smashScaleInit, smashScaleInit);
                txtValues.GetComponent<CanvasGroup>().alpha = 0f;

                txtDescription.gameObject.SetActive(true);
                txtValues.gameObject.SetActive(true);

                LeanTween.scale(txtDescription.rectTransform, Vector3.one, smashTime).setEase(smashEaseType);
                LeanTween.alphaCanvas(txtDescription.GetComponent<CanvasGroup>(), 1f, smashTime);


                LeanTween.scale(txtValues.rectTransform, Vector3.one, smashTime).setEase(smashEaseType);
                LeanTween.alphaCanvas(txtValues.GetComponent<CanvasGroup>(), 1f, smashTime);
            }
            else
            {
                _btPowerSelected = buttonPosition;

                for (int i = 0; i < 3; i++)
                {
                    // pos is a per-iteration copy, so each fade callback cancels and re-centres
                    // its own button, not the last index.
                    int pos = i;

                    if (_btPowerSelected == i)
                    {
                        LeanTween.scale(btPower[i], new Vector3(selectIconScaleMax, selectIconScaleMax, selectIconScaleMax), selectIconScaleUpTime).setEase(selectIconEaseType);
                    }
                    else
                    {
                        LeanTween.scale(btPower[i], new Vector3(selectIconScaleMin, selectIconScaleMin, selectIconScaleMin), selectIconScaleDownTime).setEase(selectIconEaseType);
                        // Unselected buttons stop levitating and settle at base y within 0.1 s
                        // once their fade ends.
                        LeanTween.alphaCanvas(btPower[i].GetComponent<CanvasGroup>(), selectOpacity, selectIconScaleDownTime).setOnComplete(() => {
                            LeanTween.cancel(btPower[pos]);
                            LeanTween.moveLocalY(btPower[pos], _buttonsPosition[pos].y, 0.1f);
                        });
                    }
                }

                // On the first selection the whole data panel, rather than each text block, gets
                // the smash-in. Its contents are filled before it is activated.
                pnlPowerData.transform.localScale = new Vector3(smashScaleInit, smashScaleInit, smashScaleInit);
                pnlPowerData.GetComponent<CanvasGroup>().alpha = 0f;

                //Show description

                if (powers[_btPowerSelected].isSpell == false)
                {
                    Talent t = (Talent)powers[_btPowerSelected];
                    string[] values = Singleton<LocalizationManager>.Instance.GetLocalizedValue(t.valuesKey).Split('\n');
                    string color = colorMoreValue.r.ToString("X2") + colorMoreValue.g.ToString("X2") + colorMoreValue.b.ToString("X2");
                    int i = 0;

                    txtValues.text = string.Empty;

                    for (int v = 0; v < t.valuesIcons.Length; v++)
                    {
                        //add icons
                        char[] icons = t.valuesIcons[v].ToCharArray();

                        for (int ico = 0; ico < icons.Length; ico++)
                        {
                            if (icons[ico] == '+')
                            {
                                i = 0;
                            }
                            else if (icons[ico] == '-')
                            {
                                i = 1;
                            }
                            else if (icons[ico] == 'N' || icons[ico] == 'n')
                            {
                                i = 2;
                            }
                            txtValues.text += "<sprite=" + i + " tint>";
                        }

                        //get color
                        switch (t.valuesColors[v])
                        {
                            case TalentValueColor.Red:
                                color = colorLessValue.r.ToString("X2") + colorLessValue.g.ToString("X2") + colorLessValue.b.ToString("X2");
                                break;
                            case TalentValueColor.Green:
                                color = colorMoreValue.r.ToString("X2") + colorMoreValue.g.ToString("X2") + colorMoreValue.b.ToString("X2");
                                break;
                            case TalentValueColor.Yellow:
                                color = colorNewValue.r.ToString("X2") + colorNewValue.g.ToString("X2") + colorNewValue.b.ToString("X2");
                                break;
                        }

                        txtValues.text = "<color=#" + color + ">" + txtValues.text + values[v] + "</color>\n";
                    }
                }
                else
                {
                    Spell spell = (Spell)powers[_btPowerSelected];
                    txtValues.text = string.Empty;

                    if (spell.GetRealManaCost() > 0)
                    {
                        txtValues.text = "<sprite=3><color=#3CA3B6FF>" + spell.GetRealManaCost() + "</color>";
                    }

                    if (spell.GetRealLifeCost() > 0)
                    {
                        if (txtValues.text != string.Empty)
                            txtValues.text += "\n";

                        txtValues.text += "<sprite=4><color=#FF5252FF>" + spell.GetRealLifeCost() + "</color>";
                    }
                }

                pnlPowerData.gameObject.SetActive(true);

                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(powers[_btPowerSelected].descriptionKey);


                txtDescription.gameObject.SetActive(true);
                txtValues.gameObject.SetActive(true);

                LeanTween.scale(pnlPowerData, Vector3.one, smashTime).setEase(smashEaseType);
                LeanTween.alphaCanvas(pnlPowerData.GetComponent<CanvasGroup>(), 1f, smashTime);
            }


            // The "select a power" title is hidden on both paths once a selection exists.
            txtSelectPower.gameObject.SetActive(false);
        }
    }

    public void WatchAddForPower()
    {
        // A completed ad grants the power. The other two callbacks both go to the empty failure
        // handler, which leaves the panel as it is.
        AdManager.Instance.ShowRewardBasedVideo(WatchAddForPower_OK, WatchAddForPower_FAIL, WatchAddForPower_FAIL);
    }

    void WatchAddForPower_OK()
    {
        GetFreePower();
    }

    void WatchAddForPower_FAIL()
    {
    }

    /// <summary>
    /// Grants the selected power, counts it toward GetPower missions and then hands it to the
    /// reward screen.
    /// </summary>
    private void GetFreePower()
    {
        AddPowerToInventory();

        Singleton<MissionManager>.Instance.AddToMission(MissionType.GetPower, MissionInfo.None);
        OpenReward();
    }

    /// <summary>
    /// Gold is subtracted only when the price is positive and affordable. The selected power is
    /// added to the inventory in either case, and the reward screen opens after that.
    /// </summary>
    public void AcquirePower()
    {
        if (priceBuy > 0 && SemiSingleton<PlayerManager>.Instance.GetNGold() >= priceBuy)
        {
            SemiSingleton<PlayerManager>.Instance.SubstractGold(priceBuy);
        }

        AddPowerToInventory();

        Compulsory_Buy_OK();
    }

    void Compulsory_Buy_OK()
    {
        OpenReward();
    }

    public void CancelAndStartNewLvl()
    {
        CancelPower_OK();
    }

    /// <summary>
    /// Closes the offer through InGameUI without adding any power.
    /// </summary>
    void CancelPower_OK()
    {
        SemiSingleton<InGameUI>.Instance.DiscardReward();
    }


    private void AddPowerToInventory()
    {
        // isSpell decides the cast and the inventory list. The power must really be a Spell or
        // Talent to match that flag.
        if (powers[_btPowerSelected].isSpell)
        {
            InventoryManager.Instance.AddSpell((Spell)powers[_btPowerSelected]);
        }
        else
        {
            InventoryManager.Instance.AddTalent((Talent)powers[_btPowerSelected]);
        }
    }

    private void OpenReward()
    {
        SemiSingleton<InGameUI>.Instance.OpenReward(powers[_btPowerSelected]);
    }

    /// <summary>
    /// Maps a 1-based position to the three buttons, so 1 gives btPower[0]. Any other value returns
    /// null.
    /// </summary>
    GameObject GetButtonFromPosition(int pos)
    {
        if (pos == 1)
        {
            return btPower[0];
        }
        else if (pos == 2)
        {
            return btPower[1];
        }
        else if (pos == 3)
        {
            return btPower[2];
        }

        return null;
    }


}
