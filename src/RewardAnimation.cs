/*
 * Reveals a reward on each enable. A reward box spins and scales up over the fading background,
 * then disappears while the icon appears, overshoots, wobbles and settles as the other elements
 * grow in. showParticles chooses the reward sound, the box tint and the particle burst, and the
 * whole sequence is one chain of LeanTween completion callbacks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RewardAnimation : MonoBehaviour
{
	public RectTransform background;

	public GameObject icon;
	public GameObject rewardBox;
	public Color rewardBoxColor;
	public GameObject[] elements;
	public ParticleSystem rewardParticles;

	[Header("Open Animation")]
	public float fadeTime = 0.2f;

	public float boxScaleMax = 8f;
	public float boxAnimTime = 0.25f;
	public float iconBackTime = 0.2f;

	public float delayOnBack = -1f;

	public LeanTweenType boxEaseType;

	public float elementsScaleTime = 0.2f;

	public LeanTweenType elementsEaseType;

	public EnumAudios rewardAudio = EnumAudios.A_UI_Reward;

	public bool showParticles = false;

	#region Mono

	private void OnEnable()
	{
		OpenAnimation();
	}

	private void OnDisable()
	{
		// This always deactivates the particle object, so rewardParticles must be assigned.
		rewardParticles.gameObject.SetActive(false);
	}

	#endregion Mono

	public void OpenAnimation()
	{
		if (showParticles)
		{
			Singleton<AudioPoolManager>.Instance.PlayAudio(rewardAudio);
		}

		background.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);

		icon.SetActive(false);
		// The icon starts hidden and turned 20 degrees about z; the final wobble below removes
		// exactly that turn.
		icon.transform.localScale = new Vector3(2.4f, 2.4f, 1f);
		Vector3 iconRotation = icon.transform.rotation.eulerAngles;
		iconRotation.z += 20f;
		icon.transform.rotation = Quaternion.Euler(iconRotation);

		rewardBox.transform.localScale = Vector3.zero;
		rewardBox.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);

		if (showParticles)
		{
			rewardBox.GetComponent<Image>().color = rewardBoxColor;
		}
		else
		{
			rewardBox.GetComponent<Image>().color = Color.white;
		}

		rewardBox.SetActive(true);

		for (int i = 0; i < elements.Length; i++)
		{
			elements[i].transform.localScale = Vector3.zero;
		}

		LeanTween.alpha(background, 232 / 255.0f, fadeTime)
			.setOnComplete(delegate ()
			{
				if (showParticles)
				{
					rewardParticles.gameObject.SetActive(true);
					rewardParticles.transform.position = rewardBox.transform.position;
					rewardParticles.Play();
				}

				// A full 360-degree turn, so the icon ends at the angle it started from.
				LeanTween.rotateAround(icon, Vector3.forward, 360f, boxAnimTime)
					.setEase(boxEaseType)
					.setDelay(0.05f);

				LeanTween.rotateZ(rewardBox, 860f, boxAnimTime);
				
				LeanTween.scale(rewardBox, new Vector3(boxScaleMax, boxScaleMax, boxScaleMax), boxAnimTime)
					.setOnComplete(delegate ()
					{
						rewardBox.SetActive(false);
						icon.SetActive(true);

						// The icon grows to scale 3.4 over half of boxAnimTime (0.125 s with
						// defaults) before settling back.
						LeanTween.scale(icon, new Vector3(3.4f, 3.4f, 1f), boxAnimTime / 2.0f)
							.setEase(boxEaseType)
							.setDelay(delayOnBack)
							.setOnComplete(delegate ()
							{
								// The wobble of -45, +45 then -20 degrees about z nets -20,
								// cancelling the starting tilt. Each step takes iconBackTime / 2,
								// so 0.3 s in total with defaults, running alongside the 0.2 s
								// shrink to scale one.
								LeanTween.rotateAround(icon, Vector3.back, 45f, iconBackTime / 2.0f)
									.setOnComplete(delegate ()
									{
										LeanTween.rotateAround(icon, Vector3.forward, 45f, iconBackTime / 2.0f)
											.setOnComplete(delegate ()
											{
												LeanTween.rotateAround(icon, Vector3.back, 20f, iconBackTime / 2.0f)
													.setEase(boxEaseType);
											});
									});

								LeanTween.scale(icon, Vector3.one, iconBackTime)
									.setEase(boxEaseType)
									.setOnComplete(delegate ()
									{
										for (int i = 0; i < elements.Length; i++)
										{
											LeanTween.scale(elements[i], Vector3.one, elementsScaleTime)
												.setEase(elementsEaseType);
										}

										// Started whether or not showParticles is set; it only
										// waits and hides when the particles are active.
										StartCoroutine(WaitForParticles());
									});
							});
					});
			});
	}

	public IEnumerator WaitForParticles()
	{
		if (rewardParticles.gameObject.activeSelf)
		{
			yield return new WaitForSeconds(1f);
			rewardParticles.gameObject.SetActive(false);
		}
	}

	public void SetShowParticles(bool value)
	{
		showParticles = value;
	}
}
