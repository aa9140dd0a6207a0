/*
 * Gives a UI button a press-and-release bounce with LeanTween, plus an optional aura flash.
 * Pointer down shrinks the object. Pointer up pops it larger, tweens it back to unit scale and
 * sets `scaling`, which makes Update copy the root scale onto the cached child transforms of an
 * UpgradeStat or a StoreButton every frame. When the release tween completes, or the component is
 * disabled, those children return to unit scale and the flag is cleared. The children are cached
 * in Start, so they must be assigned before it runs.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using TMPro;

public class OnClickAnimation : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
	public GameObject imgAura;

	/// <summary>
	/// Press subtracts onClickScale from x and y, and release adds onReleaseScale to the current
	/// scale. If the press tween has finished at 0.9, release jumps to 1.0 and tweens to 1. If
	/// release comes mid-press at 0.95, it jumps to 1.05 and settles back to 1.
	/// </summary>
	public float onClickScale = 0.1f;
	public float onClickScaleTime = 0.05f;
	public float onReleaseScale = 0.1f;
	public float onReleaseScaleTime = 0.2f;
	public float onReleaseAuraTime = 0.2f;
	/// <summary>
	/// The aura starts at onReleaseAuraScaleInit on every axis, grows by onReleaseAuraScale on x
	/// and y, then ping-pongs back.
	/// </summary>
	public float onReleaseAuraScaleInit = 1;
	public float onReleaseAuraScale = 0.2f;

	public LeanTweenType easeType = LeanTweenType.easeInOutSine;

	private UpgradeStat stats;
	
	private Transform txtLevel;
	private Transform imgFrame;
	private Transform imgIcon;
	private Transform imgFront;
	private Transform imgGem;

	/// <summary>
	/// True from OnRelease until OnScaleComplete or OnDisable; Update mirrors the root scale onto
	/// the children only while it is set.
	/// </summary>
	private bool scaling = false;

	public EnumAudios clickAudio = EnumAudios.A_UI_Click;

	private StoreButton store;

	private Transform storeCard;
	private Transform storeIcon;
	private Transform storeRect;
	private Transform storePrice;
	private Transform storeGems;
	private Transform storeAcquiredBacks;
	private Transform storeAcquiredTxts;
	/// <summary>
	/// Second child of the store offer panel; its x scale is kept negative so it stays mirrored
	/// horizontally.
	/// </summary>
	private Transform storePnlOffer;

	// Use this for initialization
	void Start ()
	{
		// When an UpgradeStat is present, its aura replaces any imgAura assigned in the inspector,
		// and all six of its references must be set.
		stats = GetComponent<UpgradeStat>();
		if(stats != null)
		{
			imgAura = stats.aura.gameObject;
			txtLevel = stats.text.transform;
			imgFrame = stats.frame.transform;
			imgIcon = stats.icon.transform;
			imgFront = stats.front.transform;
			imgGem = stats.gem.transform;
		}

		store = GetComponent<StoreButton>();
		// On a StoreButton, card, icon, rect and price are required; gems, acquired backs,
		// acquired texts and the offer panel are optional and stay null when absent.
		if(store != null)
		{
			storeCard = store.card.transform;
			storeIcon = store.icon.transform;
			storeRect = store.rect.transform;
			storePrice = store.price.transform;

			if(store.gems != null)
			{
				storeGems = store.gems.transform;
			}

			if(store.acquiredBacks != null)
			{
				storeAcquiredBacks = store.acquiredBacks.transform;
			}

			if(store.acquiredTxts != null)
			{
				storeAcquiredTxts = store.acquiredTxts.transform;
			}
			if(store.pnlOffer != null)
			{
				// GetChild(1) requires the offer panel to have at least two children.
				storePnlOffer = store.pnlOffer.transform.GetChild(1);
			}
		}
	}

	/// <summary>
	/// On the first enable this runs before Start, so store is still null. The lookup only matters
	/// on later enables, when pnlOffer was assigned after Start.
	/// </summary>
	void OnEnable()
	{
		if(store != null && store.pnlOffer != null && storePnlOffer == null)
		{
			storePnlOffer = store.pnlOffer.transform.GetChild(1);
		}
	}

	/// <summary>
	/// Cancels only the tweens on this object, not the aura's, and restores every cached child to
	/// rest so a disable mid-animation leaves nothing shrunk.
	/// </summary>
	void OnDisable()
	{
		LeanTween.cancel(gameObject);
		gameObject.transform.localScale = Vector3.one;

		if(stats != null)
		{
			txtLevel.localScale = Vector3.one;
			imgFrame.localScale = Vector3.one;
			imgIcon.localScale = Vector3.one;
			imgFront.localScale = Vector3.one;
			imgGem.localScale = Vector3.one;
		}

		if(store != null)
		{
			storeCard.localScale = Vector3.one;
			storeIcon.localScale = Vector3.one;
			storeRect.localScale = Vector3.one;
			storePrice.localScale = Vector3.one;

			if(storeGems != null)
			{
				storeGems.localScale = Vector3.one;
			}

			if(storeAcquiredBacks != null)
			{
				storeAcquiredBacks.localScale = Vector3.one;
			}

			if(storeAcquiredTxts != null)
			{
				storeAcquiredTxts.localScale = Vector3.one;
			}
		
			if(storePnlOffer != null)
			{
				// Rest scale for the offer child is (-1,1,1) to keep its horizontal mirror.
				storePnlOffer.localScale = new Vector3(-1,1,1);
			}
		}

		scaling = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// If both UpgradeStat and StoreButton exist, only the UpgradeStat children follow the
		// scale.
		if(scaling && stats != null)
		{
			Vector3 newScale = gameObject.transform.localScale;

			txtLevel.localScale = newScale;
			imgFrame.localScale = newScale;
			imgIcon.localScale = newScale;
			imgGem.localScale = newScale;
			imgFront.localScale = newScale;
		}

		//Store elements
		else if(scaling && store != null)
		{
			Vector3 newScale = gameObject.transform.localScale;

			storeCard.localScale = newScale;
			storeIcon.localScale = newScale;
			storeRect.localScale = newScale;
			storePrice.localScale = newScale;

			if(storeGems != null)
			{
				storeGems.localScale = newScale;
			}

			if(storeAcquiredBacks != null)
			{
				storeAcquiredBacks.localScale = newScale;
			}

			if(storeAcquiredTxts != null)
			{
				storeAcquiredTxts.localScale = newScale;
			}

			if(storePnlOffer != null)
			{
				// x is negated to keep the offer child mirrored while it follows the bounce.
				storePnlOffer.localScale = new Vector3(-newScale.x,newScale.y,newScale.z);
			}
		}
	}

	/// <summary>
	/// Needs a Button on the same object. Inside a ScrollbarScript grandparent the press animation
	/// is skipped entirely, so list items only bounce on release.
	/// </summary>
	public virtual void OnPointerDown(PointerEventData ped)
	{
		if (gameObject.GetComponent<Button>().interactable)
		{
			if (transform.parent != null && transform.parent.parent != null && transform.parent.parent.GetComponent<ScrollbarScript>() != null)
			{
				return;
			}
			
			OnClick();
		}
	}
	
	public virtual void OnPointerUp(PointerEventData ped)
	{
		if(gameObject.GetComponent<Button>().interactable)
		{
			if(transform.parent != null && transform.parent.parent != null && transform.parent.parent.GetComponent<ScrollbarScript>() != null)
			{
				// Releases that end a scroll drag are ignored so scrolling doesn't trigger the
				// bounce.
				if(transform.parent.parent.GetComponent<ScrollbarScript>().GetIsScrolling())
				{
					return;
				}
				
				OnRelease();
			}

			else
			{
				OnRelease();
			}
		}
	}

	public void OnClick ()
	{
		Singleton<AudioPoolManager>.Instance.PlayAudio(clickAudio);
		
		// Resetting to one first means repeated presses always shrink from 1 to 0.9 instead of
		// compounding; z is never changed.
		gameObject.transform.localScale = Vector3.one;

		if(store != null && storePnlOffer == null && store.pnlOffer != null)
		{
			storePnlOffer = store.pnlOffer.transform.GetChild(1);
		}

		// With the game paused at timeScale 0, the tween must ignore time scale or it would never
		// advance.
		if(Time.timeScale == 0)
		{
			LeanTween.scale(gameObject, new Vector3(gameObject.transform.localScale.x - onClickScale, gameObject.transform.localScale.y - onClickScale, gameObject.transform.localScale.z), onClickScaleTime).setIgnoreTimeScale(true);
		}

		else
		{
			LeanTween.scale(gameObject, new Vector3(gameObject.transform.localScale.x - onClickScale, gameObject.transform.localScale.y - onClickScale, gameObject.transform.localScale.z), onClickScaleTime);
		}
	}

	void OnScaleComplete()
	{
		if(stats != null)
		{
			txtLevel.localScale = Vector3.one;
			imgFrame.localScale = Vector3.one;
			imgIcon.localScale = Vector3.one;
			imgFront.localScale = Vector3.one;
			imgGem.localScale = Vector3.one;
		}

		if(store != null)
		{
			storeCard.localScale = Vector3.one;
			storeIcon.localScale = Vector3.one;
			storeRect.localScale = Vector3.one;
			storePrice.localScale = Vector3.one;

			if(storeGems != null)
			{
				storeGems.localScale = Vector3.one;
			}

			if(storeAcquiredBacks != null)
			{
				storeAcquiredBacks.localScale = Vector3.one;
			}

			if(storeAcquiredTxts != null)
			{
				storeAcquiredTxts.localScale = Vector3.one;
			}

			if(storePnlOffer != null)
			{
				storePnlOffer.localScale = new Vector3(-1,1,1);
			}
		}

		scaling = false;
	}

	public void OnRelease ()
	{
		// Cancels any unfinished press tween before the pop, so the two never fight over the
		// scale.
		LeanTween.cancel(gameObject);
		gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + onReleaseScale, gameObject.transform.localScale.y + onReleaseScale, 1);

		bool isItIgnoreTimeScale = false;

		if(Time.timeScale == 0)
		{
			isItIgnoreTimeScale = true;
		}

		// OnScaleComplete runs when this tween reaches one and snaps the children to rest;
		// `scaling` is set right after so Update mirrors it until then.
		LeanTween.scale(gameObject, Vector3.one, onReleaseScaleTime).setOnComplete(OnScaleComplete).setIgnoreTimeScale(isItIgnoreTimeScale);
		scaling = true;

		if(imgAura != null)
		{
			imgAura.transform.localScale = new Vector3(onReleaseAuraScaleInit, onReleaseAuraScaleInit, onReleaseAuraScaleInit);
			imgAura.SetActive(true);
			// setLoopPingPong(1) makes one trip out and back. The alpha fade below runs for the
			// same onReleaseAuraTime.
			LeanTween.scale(imgAura, new Vector3(imgAura.transform.localScale.x + onReleaseAuraScale, imgAura.transform.localScale.y + onReleaseAuraScale, imgAura.transform.localScale.z), onReleaseAuraTime).setEase(easeType).setLoopPingPong(1).setIgnoreTimeScale(isItIgnoreTimeScale);
			LeanTween.alpha(imgAura.GetComponent<RectTransform>(), 0f, onReleaseAuraTime).setIgnoreTimeScale(isItIgnoreTimeScale).setOnComplete(() => 
			{
				imgAura.SetActive(false);
				// After hiding, alpha is restored to 0.6 so the next release shows the aura
				// visibly again.
				imgAura.GetComponent<Image>().color = new Color(imgAura.GetComponent<Image>().color.r, imgAura.GetComponent<Image>().color.g, imgAura.GetComponent<Image>().color.b, 0.6f);
			});
		}
	}

	/// <summary>
	/// Public form of the OnEnable lookup, for an offer panel attached while this object stays
	/// enabled.
	/// </summary>
	public void SetPanelOffer()
	{
		if(store != null && store.pnlOffer != null && storePnlOffer == null)
		{
			storePnlOffer = store.pnlOffer.transform.GetChild(1);
		}
	}
}
