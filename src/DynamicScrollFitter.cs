/*
 * Resizes a RectTransform to fit the rows of its GridLayoutGroup and turns scrolling on or off by
 * child count. Start caches the cell size and padding before the first resize; OnEnable resizes
 * again only after that caching, on later enables.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicScrollFitter : MonoBehaviour
{
    public bool expandY = true;
    public bool expandX = false;
    public int minChildrenToScroll = 9;
    public RectTransform myTransform;
    public GridLayoutGroup layoutGroup;
    public GameObject sliderScroll;

    Vector2 cellSize;
    RectOffset padding;

    Vector2 newScale;
    bool _init = false;

    void Start()
    {
        cellSize = layoutGroup.cellSize;
        padding = layoutGroup.padding;
        ChangeSize();
        _init = true;
    }

    void OnEnable()
    {
        if(_init)
        {
            ChangeSize();
        }
    }

    public void ChangeSize()
    {
        newScale = myTransform.sizeDelta;

        float totalChildren = this.layoutGroup.transform.childCount;
        float perLine = this.layoutGroup.constraintCount;

        // For example, 10 children at 4 per line gives 3 lines.
        int lines = Mathf.CeilToInt(totalChildren / perLine);

        if (expandX)
        {
            newScale.x = padding.left + padding.right + (cellSize.x + this.layoutGroup.spacing.x) * lines;
        }

        if (expandY)
        {
            // Spacing is counted for every line, including the last. With 10+10 padding, cell 100,
            // spacing 20 and 3 lines, the height is 380.
            newScale.y = padding.top + padding.bottom + (cellSize.y + this.layoutGroup.spacing.y) * lines;
        }

        myTransform.sizeDelta = newScale;

        // Needs a ScrollRect and a ScrollbarScript on this object whenever a slider is assigned.
        if (sliderScroll != null)
        {
            if (layoutGroup.transform.childCount < minChildrenToScroll)
            {
                sliderScroll.SetActive(false);

                GetComponent<ScrollRect>().enabled = false;
            }
            else
            {
                sliderScroll.SetActive(true);

                GetComponent<ScrollRect>().enabled = true;
            }

            GetComponent<ScrollbarScript>().Init();
        }
    }

    public void SetPosition()
    {
        myTransform.anchoredPosition = Vector3.zero;
    }

    public Vector3 GetPosition()
    {
        return myTransform.localPosition;
    }

}
