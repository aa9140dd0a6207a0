/*
 * Fills an information panel for a spell or a talent. FillSpellData shows the icon, using the
 * ghost icon for fireball types while ghostfire is active, along with localized texts and costs.
 * If the spell is already equipped it shows the nice button; otherwise it wires the equip button
 * to the caller's action followed by CloseInfo. FillTalentData builds each value line from icon
 * codes, a color choice and one line of localized text. _isSpell records which fill ran last and
 * is exposed through GetIsSpell.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
public class InfoPowerUI : MonoBehaviour
{
    public Image imgIcon;

    public TextMeshProUGUI txtTitle;
    public TextMeshProUGUI txtType;
    public TextMeshProUGUI txtDescription;
    public TextMeshProUGUI txtValues;
    public Button btEquip;
    public GameObject btBack;
    public GameObject btNice;

    public Color32 colorGreenValue;
    public Color32 colorRedValue;
    public Color32 colorNewValue;

    private bool _isSpell = true;

    public void CloseInfo()
    {
        gameObject.SetActive(false);
    }

    public void FillSpellData(Spell spell,UnityAction action)
    {
        imgIcon.overrideSprite = spell.iconSprite;
        if (SemiSingleton<InventoryManager>.Instance.GetGhosfireActive())
        {
            if (spell.type == PowerType.Fireball)
            {
                Spell_FireBall spellFireball = (Spell_FireBall)spell;
                imgIcon.overrideSprite = spellFireball.ghostIcon;
               
            }
            else if (spell.type == PowerType.FireballArc)
            {
                 Spell_FireBallArc spellFireballArc = (Spell_FireBallArc)spell;
                imgIcon.overrideSprite = spellFireballArc.ghostIcon;
            }
        }
        txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(spell.nameKey);
        txtType.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("spell");
        txtType.color = SemiSingleton<InGameUI>.Instance.spellColor;
        txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(spell.descriptionKey);

        // Mana cost comes first. A line break is added only when both a mana cost and a life cost
        // are shown.
        txtValues.text = string.Empty;
        if (spell.GetRealManaCost() > 0)
        {
            txtValues.text = "<sprite=3><color=#3CA3B6FF>" + spell.GetRealManaCost() + "</color>";
        }
        if (spell.GetRealLifeCost() > 0)
        {
            if (txtValues.text != string.Empty)
            {
                txtValues.text = txtValues.text + "\n";
            }
            txtValues.text = txtValues.text + "<sprite=4><color=#FF5252FF>" + spell.GetRealLifeCost() + "</color>";
        }
        if (SemiSingleton<InventoryManager>.Instance.equippedSpell == spell)
        {
            btBack.SetActive(false);
            btNice.SetActive(true);
            btEquip.gameObject.SetActive(false);
        }
        else
        {
            btBack.SetActive(true);
            btNice.SetActive(false);
			btEquip.gameObject.SetActive(true);
            // Clearing the listeners first stops actions from earlier fills from stacking. The
            // caller's action is added before CloseInfo, so it runs first on click.
            btEquip.onClick.RemoveAllListeners();
            btEquip.onClick.AddListener(action);
            btEquip.onClick.AddListener(CloseInfo);
        }
        _isSpell = true;
    }

    public void FillTalentData(Talent talent)
    {
        imgIcon.overrideSprite = talent.iconSprite;
        txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(talent.nameKey);
        txtType.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("talent");
        txtType.color = SemiSingleton<InGameUI>.Instance.talentColor;
        txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(talent.descriptionKey);

        btBack.SetActive(false);
        btNice.SetActive(true);
        btEquip.gameObject.SetActive(false);

        // Line i of the localized values pairs with valuesIcons[i] and valuesColors[i], so the
        // text needs at least as many lines as there are icon strings.
        string[] txtValueSplit = Singleton<LocalizationManager>.Instance.GetLocalizedValue(talent.valuesKey).Split('\n');
        // Builds an RRGGBB hex string from the Color32 bytes with X2. It starts as green, and the
        // default case keeps the previous line's color.
        string color = colorGreenValue.r.ToString("X2") + colorGreenValue.g.ToString("X2") + colorGreenValue.b.ToString("X2");
        int index = 0;

        txtValues.text = string.Empty;
        for (int i = 0; i < talent.valuesIcons.Length; i++)
        {
            char[] valueSplit = talent.valuesIcons[i].ToCharArray();
            for (int j = 0; j < valueSplit.Length; j++)
            {
                // Each character adds one sprite tag: '+' gives index 0, '-' gives 1 and 'N' or
                // 'n' gives 2. Any other character repeats the last index, so "+-" produces sprite
                // 0 then sprite 1.
                if (valueSplit[j] == '+')
                {
                    index = 0;
                }
                else if (valueSplit[j] == '-')
                {
                    index = 1;
                }
                else if (valueSplit[j] == 'N' || valueSplit[j] == 'n')
                {
                    index = 2;
                }
                txtValues.text =   txtValues.text + "<sprite=" + index + " tint>";
            }

            switch (talent.valuesColors[i])
            {
                case TalentValueColor.Red:
                    color = colorRedValue.r.ToString("X2") + colorRedValue.g.ToString("X2") + colorRedValue.b.ToString("X2");
                    break;
                case TalentValueColor.Green:
                    color = colorGreenValue.r.ToString("X2") + colorGreenValue.g.ToString("X2") + colorGreenValue.b.ToString("X2");
                    break;
                case TalentValueColor.Yellow:
                    color = colorNewValue.r.ToString("X2") + colorNewValue.g.ToString("X2") + colorNewValue.b.ToString("X2");
                    break;
                default:
                    break;
            }

            // The color tag wraps everything built so far plus this line. Earlier lines therefore
            // end up inside each later tag.
            txtValues.text = "<color=#" + color + ">" + txtValues.text + txtValueSplit[i] + "</color>\n";
        }
        _isSpell = false;
    }

    public bool GetIsSpell()
    {
        return _isSpell;
    }
}
