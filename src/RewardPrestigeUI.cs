/*
 * Fills and animates the panel shown when a prestige tier unlocks. Each enable reads the tier from
 * the save data and builds the colored title, the details and the sprite rows. It then runs a
 * pop-in chain: background fade, image overshoot and shrink-back, then the texts and button grow
 * in and an idle pulse and float loop starts on the image. OnDisable hides the particles and
 * cancels tweens on every animated object, so the next enable begins from zero scale.
 */
using System.Collections;
using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class RewardPrestigeUI : MonoBehaviour
{
	public TextMeshProUGUI txtPrestige;
	public TextMeshProUGUI txtDetails;
	public TextMeshProUGUI txtDifficulty;
	public TextMeshProUGUI txtLoot;
	public Image imgPrestige;
	public Sprite[] spritesPrestiges;
	public Color[] prestigesColors;
	public GameObject btAwesome;
	public RectTransform background;
	public ParticleSystem rewardParticles;
	public Vector3 particlesPosition;

	public bool showParticles = false;
	public bool showSpecialParticles = false;

	private Vector3 _iconPosition;

	private SaveManager _saveManager;

	public float delayOnIcon = 0.05f;

	[Header("Open Animation")]
	public float fadeTime = 0.2f;

	public float iconScaleMax = 8f;
	public float iconAnimTime = 0.25f;
	public float iconBackTime = 0.2f;

	public float delayOnBack = -1f;

	public LeanTweenType iconEaseType;

	public float elementsScaleTime = 0.2f;

	public LeanTweenType elementsEaseType;

	public EnumAudios rewardAudio = EnumAudios.A_UI_Reward;

	[Header("Idle Animation")]
	public bool animateIdle = true;

	public float idleIconScale = 1.1f;
	public float idleIconScaleTime = 2.5f;
	public LeanTweenType idleScaleEaseType = LeanTweenType.linear;

	public float idlePosLevitate = 30f;
	public float idleLevitateTime = 3f;
	public LeanTweenType idleLevitateEaseType = LeanTweenType.easeInOutQuad;

	public float idleDelayTime = 0f;

	#region Mono

	// Use this for initialization
	void Start()
	{
		_iconPosition = imgPrestige.gameObject.transform.localPosition;
		_saveManager = Singleton<SaveManager>.Instance;
	}

	private bool _isSpell = true;

	private void OnEnable()
	{
		// OnEnable runs before Start on first activation, so the save manager is fetched here as
		// well; FillData needs it immediately.
		_saveManager = Singleton<SaveManager>.Instance;
		FillData();
		OpenAnimation();
	}

	private void OnDisable()
	{
		if (rewardParticles != null && rewardParticles.gameObject.activeSelf)
		{
			rewardParticles.gameObject.SetActive(false);
		}

		// Cancelling on each animated object stops the endless idle loops and any unfinished
		// reveal chain.
		LeanTween.cancel(imgPrestige.gameObject);
		LeanTween.cancel(background);
		LeanTween.cancel(txtPrestige.gameObject);
		LeanTween.cancel(txtDetails.gameObject);
		LeanTween.cancel(txtDifficulty.gameObject);
		LeanTween.cancel(txtLoot.gameObject);
		LeanTween.cancel(btAwesome);
	}

	#endregion

	public void FillData()
	{
		// Prestige is expected to start at 1, because the sprite and color arrays are indexed at
		// prestigeActive - 1.
		int prestigeActive = _saveManager.saveData.Prestige;

		// Any value at or above INFERNAL is clamped to INFERNAL, so the sprite, color, name and
		// sprite count never go past that tier.
		if (prestigeActive < (int)PrestigeDifficulty.INFERNAL)
		{
			imgPrestige.sprite = spritesPrestiges[prestigeActive - 1];
		}
		else
		{
			prestigeActive = (int)PrestigeDifficulty.INFERNAL;
			imgPrestige.sprite = spritesPrestiges[(int)PrestigeDifficulty.INFERNAL - 1];
		}

		Color32 color32 = prestigesColors[prestigeActive - 1];
		// Builds an RGB hex string, without alpha, for the TextMeshPro color tags; for example, r
		// 255, g 128, b 0 gives FF8000.
		string hex = color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2");
		string prestigeName = string.Empty;

		switch (prestigeActive)
		{
			case (int)PrestigeDifficulty.BRONZE:
				prestigeName = Singleton<LocalizationManager>.Instance.GetLocalizedValue("bronze_dungeons");
				break;

			case (int)PrestigeDifficulty.SILVER:
				prestigeName = Singleton<LocalizationManager>.Instance.GetLocalizedValue("silver_dungeons");
				break;

			case (int)PrestigeDifficulty.GOLD:
				prestigeName = Singleton<LocalizationManager>.Instance.GetLocalizedValue("gold_dungeons");
				break;

			case (int)PrestigeDifficulty.DIAMOND:
				prestigeName = Singleton<LocalizationManager>.Instance.GetLocalizedValue("diamond_dungeons");
				break;

			case (int)PrestigeDifficulty.INFERNAL:
				prestigeName = Singleton<LocalizationManager>.Instance.GetLocalizedValue("infernal_dungeons");
				break;

			default:
				prestigeName = Singleton<LocalizationManager>.Instance.GetLocalizedValue("infernal_dungeons");
				break;
		}

		// Spanish opens an exclamation with an inverted mark, so a colored ¡ is placed before the
		// title.
		if (Application.systemLanguage.ToString().Equals("Spanish"))
		{
			txtPrestige.text = "<color=#" + hex + ">¡</color>";
		}
		else
		{
			txtPrestige.text = string.Empty;
		}

		txtPrestige.text += "<color=#" + hex + ">" + prestigeName + "</color> " + Singleton<LocalizationManager>.Instance.GetLocalizedValue("unlocked") + "!";
		txtDetails.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("details_prestige") + " " + prestigeName + "!";

		txtDifficulty.text = string.Empty;
		txtLoot.text = string.Empty;

		// Adds one sprite tag per tier, so tier 3 puts three sprites before each label; tint makes
		// each sprite take the text color.
		for (int i = 0; i < prestigeActive; i++)
		{
			txtDifficulty.text += "<sprite=0 tint>";
			txtLoot.text += "<sprite=0 tint>";
		}

		txtDifficulty.text += Singleton<LocalizationManager>.Instance.GetLocalizedValue("difficulty");
		txtLoot.text += Singleton<LocalizationManager>.Instance.GetLocalizedValue("loot");
	}

	public void OpenAnimation()
	{
		if (showSpecialParticles)
		{
			Singleton<AudioPoolManager>.Instance.PlayAudio(rewardAudio);
		}

		background.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);

		imgPrestige.gameObject.transform.localScale = Vector3.zero;
		Vector3 iconRotation = imgPrestige.gameObject.transform.rotation.eulerAngles;
		iconRotation.z += 20f;

		txtPrestige.transform.localScale = Vector3.zero;
		txtDetails.transform.localScale = Vector3.zero;
		txtDifficulty.transform.localScale = Vector3.zero;
		txtLoot.transform.localScale = Vector3.zero;
		btAwesome.transform.localScale = Vector3.zero;

		LeanTween.alpha(background, 232 / 255.0f, fadeTime)
			.setOnComplete(delegate ()
			{
				// With showSpecialParticles, the image waits fadeTime + delayOnIcon (0.25 s with
				// defaults) after the fade. Only the sound is added here, with no special burst.
				float delay = (showSpecialParticles) ? fadeTime + delayOnIcon : 0f;
				LeanTween.scale(imgPrestige.gameObject, new Vector3(iconScaleMax, iconScaleMax, iconScaleMax), iconAnimTime)
					.setDelay(delay)
					.setOnStart(delegate ()
					{
						if (showParticles)
						{
							// rewardParticles must be assigned when showParticles is set; it is
							// placed at the fixed particlesPosition.
							rewardParticles.transform.position = particlesPosition;
							rewardParticles.gameObject.SetActive(true);
							rewardParticles.Play();
						}
					})
					.setOnComplete(delegate ()
					{
						// The texts and button grow only once the image is back at scale one.
						LeanTween.scale(imgPrestige.gameObject, Vector3.one, iconBackTime)
							.setOnComplete(delegate ()
							{
								LeanTween.scale(txtPrestige.gameObject, Vector3.one, elementsScaleTime)
									.setEase(elementsEaseType);
								LeanTween.scale(txtDetails.gameObject, Vector3.one, elementsScaleTime)
									.setEase(elementsEaseType);
								LeanTween.scale(txtDifficulty.gameObject, Vector3.one, elementsScaleTime)
									.setEase(elementsEaseType);

								LeanTween.scale(txtLoot.gameObject, Vector3.one, elementsScaleTime)
									.setEase(elementsEaseType);

								LeanTween.scale(btAwesome, Vector3.one, elementsScaleTime)
									.setEase(elementsEaseType);

								if (showParticles)
								{
									StartCoroutine(WaitForParticles());
								}

								if (animateIdle)
								{
									IdleAnimation();
								}
							});
					});
			});
	}

	public IEnumerator WaitForParticles()
	{
		if (rewardParticles.gameObject.activeSelf)
		{
			// The particles stay on for one second after the reveal before being hidden.
			yield return new WaitForSeconds(1f);
			rewardParticles.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Snaps the image to scale one and to the position stored in Start. Each idle run then floats
	/// between that y and idlePosLevitate above it (30 units with defaults), looping endlessly.
	/// </summary>
	public void IdleAnimation()
	{
		imgPrestige.gameObject.transform.localScale = Vector3.one;
		imgPrestige.gameObject.transform.localPosition = _iconPosition;

		IdleScaleAnimation();

		float newPos = imgPrestige.gameObject.transform.localPosition.y + idlePosLevitate;
		LeanTween.moveLocalY(imgPrestige.gameObject, newPos, idleLevitateTime)
			.setLoopPingPong(-1)
			.setEase(idleLevitateEaseType);
	}

	/// <summary>
	/// One pulse to idleIconScale on x and y (0 on z) and back, after which the completion callback
	/// starts the next, so idleDelayTime repeats before each pulse.
	/// </summary>
	public void IdleScaleAnimation()
	{
		LeanTween.scale(imgPrestige.gameObject, new Vector3(idleIconScale, idleIconScale, 0f), idleIconScaleTime)
			.setEase(idleScaleEaseType)
			.setDelay(idleDelayTime)
			.setLoopPingPong(1)
			.setOnComplete(IdleScaleAnimation);
	}

	/// <summary>
	/// The value is read only by the next OpenAnimation run, so set it before the panel is enabled.
	/// </summary>
	public void SetShowParticles(bool value)
	{
		showParticles = value;
	}
}
