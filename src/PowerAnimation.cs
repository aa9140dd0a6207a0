/*
 * Runs a pop-in reveal for a spell or talent panel on each enable: the background fades in, the
 * icon overshoots and shrinks back, the other elements grow in, and an optional idle pulse and
 * float loop starts on the icon. The steps are chained through LeanTween completion callbacks.
 * OnDisable turns the particles off and cancels icon tweens, so the next enable restarts cleanly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PowerAnimation : MonoBehaviour
{
	public RectTransform background;
	public GameObject icon;
	public GameObject[] elements;
	public ParticleSystem spellParticles;
	public ParticleSystem talentParticles;
	public Vector3 particlesPosition;
	public ParticleSystem specialSpellParticles;
	public ParticleSystem specialTalentParticles;
	/// <summary>
	/// When true, tweens run on unscaled time, so the reveal keeps playing while Time.timeScale is
	/// zero.
	/// </summary>
	public bool ignoreTimeScale = false;

	private Vector3 _iconPosition;

	[Header("Open Animation")]
	public float fadeTime = 0.2f;

	public float delayOnIcon = 0.05f;

	public float iconScaleMax = 8f;
	public float iconAnimTime = 0.25f;
	public float iconBackTime = 0.2f;

	public float delayOnBack = -1f;

	public LeanTweenType iconEaseType;

	public float elementsScaleTime = 0.2f;

	public LeanTweenType elementsEaseType;

	public EnumAudios rewardAudio = EnumAudios.A_UI_Reward;

	public bool showParticles = false;
	/// <summary>
	/// Also plays rewardAudio and delays the icon by fadeTime + delayOnIcon (0.25 s with defaults),
	/// so the special burst leads.
	/// </summary>
	public bool showSpecialParticles = false;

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

	void Start()
	{
		// IdleAnimation snaps the icon back to this position, so repeated idle runs start from the
		// same place.
		_iconPosition = icon.transform.localPosition;
	}

	/// <summary>
	/// Keeps its previous value, which starts as true, when the parent has neither panel component.
	/// </summary>
	private bool _isSpell = true;

	/// <summary>
	/// The flag is read only once here, so the parent's value (for RewardPowerUI, set by FillData)
	/// must be ready before this object is enabled.
	/// </summary>
	private void OnEnable()
	{
		if (transform.parent.GetComponent<InfoPowerUI>() != null)
		{
			_isSpell = transform.parent.GetComponent<InfoPowerUI>().GetIsSpell();
		}
		else
		{
			if (transform.parent.GetComponent<RewardPowerUI>() != null)
			{
				_isSpell = transform.parent.GetComponent<RewardPowerUI>().GetIsSpell();
			}
		}

		OpenAnimation();
	}

	private void OnDisable()
	{
		if (spellParticles.gameObject.activeSelf)
		{
			spellParticles.gameObject.SetActive(false);
		}

		if (talentParticles.gameObject.activeSelf)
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

		// Stops the endless idle loops and any unfinished reveal chain on the icon.
		LeanTween.cancel(icon);
	}

	#endregion

	public void OpenAnimation()
	{
		if (showSpecialParticles)
		{
			Singleton<AudioPoolManager>.Instance.PlayAudio(rewardAudio);
		}

		background.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);

		icon.transform.localScale = Vector3.zero;
		Vector3 iconRotation = icon.transform.rotation.eulerAngles;
		iconRotation.z += 20f;

		for (int i = 0; i < elements.Length; i++)
		{
			elements[i].transform.localScale = Vector3.zero;
		}

		// Fades to alpha 232/255. Without special particles, the elements start growing after
		// fadeTime + iconAnimTime + iconBackTime, which is 0.65 s with defaults.
		LeanTween.alpha(background, 232 / 255.0f, fadeTime)
			.setIgnoreTimeScale(ignoreTimeScale)
			.setOnComplete(delegate ()
			{
				if (showSpecialParticles)
				{
					// The matching special system must be assigned whenever showSpecialParticles
					// is set.
					if (_isSpell)
					{
						specialSpellParticles.transform.position = particlesPosition;
						specialSpellParticles.gameObject.SetActive(true);
						specialSpellParticles.Play();
					}
					else
					{
						specialTalentParticles.transform.position = particlesPosition;
						specialTalentParticles.gameObject.SetActive(true);
						specialTalentParticles.Play();
					}
				}

				float delay = (showSpecialParticles) ? fadeTime + delayOnIcon : 0f;
				LeanTween.scale(icon, new Vector3(iconScaleMax, iconScaleMax, iconScaleMax), iconAnimTime)
					.setDelay(delay)
					.setIgnoreTimeScale(ignoreTimeScale)
					.setOnStart(delegate ()
					{
						// Normal particles start when the grow tween begins, after its delay.
						if (showParticles)
						{
							if (_isSpell)
							{
								spellParticles.transform.position = particlesPosition;
								spellParticles.gameObject.SetActive(true);
								spellParticles.Play();
							}
							else
							{
								talentParticles.transform.position = particlesPosition;
								talentParticles.gameObject.SetActive(true);
								talentParticles.Play();
							}
						}
					})
					.setOnComplete(delegate ()
					{
						LeanTween.scale(icon, Vector3.one, iconBackTime)
							.setIgnoreTimeScale(ignoreTimeScale)
							.setOnComplete(delegate ()
							{
								for (int i = 0; i < elements.Length; i++)
								{
									LeanTween.scale(elements[i], Vector3.one, elementsScaleTime)
										.setEase(elementsEaseType)
										.setIgnoreTimeScale(ignoreTimeScale);
								}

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

	/// <summary>
	/// Each active normal system stays on for one second before it is hidden, one after the other,
	/// so having both active means two seconds. The special systems are hidden at the end without
	/// waiting.
	/// </summary>
	public IEnumerator WaitForParticles()
	{
		if (spellParticles.gameObject.activeSelf)
		{
			yield return new WaitForSeconds(1f);
			spellParticles.gameObject.SetActive(false);
		}

		if (talentParticles.gameObject.activeSelf)
		{
			yield return new WaitForSeconds(1f);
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
	}

	public void IdleAnimation()
	{
		// Resetting first makes the float run between the stored y and idlePosLevitate above it (0
		// to 30 units with defaults). It loops endlessly because of the -1 loop count.
		icon.transform.localScale = Vector3.one;
		icon.transform.localPosition = _iconPosition;

		IdleScaleAnimation();

		float newPos = icon.transform.localPosition.y + idlePosLevitate;
		LeanTween.moveLocalY(icon, newPos, idleLevitateTime)
			.setLoopPingPong(-1)
			.setEase(idleLevitateEaseType)
			.setIgnoreTimeScale(ignoreTimeScale);
	}

	/// <summary>
	/// Scales x and y to idleIconScale (z goes to 0) and back once, then the completion callback
	/// starts the next pulse, so idleDelayTime comes before every pulse.
	/// </summary>
	public void IdleScaleAnimation()
	{
		LeanTween.scale(icon, new Vector3(idleIconScale, idleIconScale, 0f), idleIconScaleTime)
			.setEase(idleScaleEaseType)
			.setDelay(idleDelayTime)
			.setLoopPingPong(1)
			.setOnComplete(IdleScaleAnimation)
			.setIgnoreTimeScale(ignoreTimeScale);
	}

	public void SetShowParticles(bool value)
	{
		showParticles = value;
	}
}
