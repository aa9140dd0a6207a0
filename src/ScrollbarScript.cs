/*
 * Mirrors a ScrollRect's vertical position into a slider and tracks whether a drag is under way.
 * It resets both to the top when enabled, unless SetComingFromInfo flagged it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Scrollbar script.
/// </summary>
public class ScrollbarScript : MonoBehaviour, IBeginDragHandler, IEndDragHandler{
	public Slider slider;
	bool _scrolling;

	
	bool _init;
	bool _comingFromInfo;

	void Awake () {
	}

	void Start() {
		Init();

        _init = true;
	}

	void OnEnable() {
        if (_init) {
            // The coming-from-info flag works once: it keeps the scroll position for one enable
            // and is then cleared.
            if (!_comingFromInfo) {
                Init();
            } else {
                _comingFromInfo = false;
            }
        }
    }

	public void Init(){
		// A value of 1 is the top of the content.
		GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		slider.value = 1f;
	}

	public void OnBeginDrag(PointerEventData data) {
		_scrolling = true;
	}

	public void OnEndDrag(PointerEventData data) {
		_scrolling = false;
	}

	public void UpdateScrollbar(){
		slider.value = GetComponent<ScrollRect>().verticalNormalizedPosition;
	}

	public bool GetIsScrolling(){
		return _scrolling;
	}

	public void SetComingFromInfo(bool value) {
		_comingFromInfo = value;
	}

}
