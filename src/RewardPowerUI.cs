/*
 * Fills a power reward panel with the power's localized name, its icon and a spell or talent
 * label. It also keeps the spell flag that PowerAnimation reads from this parent when that child
 * is enabled.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class RewardPowerUI : MonoBehaviour
{
	public GameObject mainImage;
	public TextMeshProUGUI txtTitulo;
	public TextMeshProUGUI txtDetalles;

	private bool _isSpell = true;

	public RewardPowerUI()
	{ }

	public void OnEnable()
	{ }

	public void FillData(Power power)
	{
		txtTitulo.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(power.nameKey);
		mainImage.GetComponent<Image>().sprite = power.iconSprite;

		// While ghostfire is active, Fireball and FireballArc powers show their ghostIcon instead.
		// The casts expect those powers to be Spell_FireBall and Spell_FireBallArc.
		if (SemiSingleton<InventoryManager>.Instance.GetGhosfireActive())
		{
			if(power.type == PowerType.Fireball)
            {
				Spell_FireBall tempGhost = (Spell_FireBall)power;

				this.mainImage.GetComponent<Image>().sprite = tempGhost.ghostIcon;
            }
			else if (power.type == PowerType.FireballArc)
			{
				Spell_FireBallArc tempGhost = (Spell_FireBallArc)power;

				this.mainImage.GetComponent<Image>().sprite = tempGhost.ghostIcon;
			}
		}

		if (power.isSpell)
		{
			txtDetalles.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("spell");
			txtDetalles.color = SemiSingleton<InGameUI>.Instance.spellColor;
			_isSpell = true;
		}
		else
		{
			txtDetalles.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("talent");
			txtDetalles.color = SemiSingleton<InGameUI>.Instance.talentColor;
			_isSpell = false;
		}
	}

	public void GetIt()
	{ }

	/// <summary>
	/// Returns true until FillData sets the flag from a talent.
	/// </summary>
	public bool GetIsSpell()
	{
		return _isSpell;
	}
}
