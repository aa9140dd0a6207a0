/*
 * Lets the player move and resize on-screen control buttons inside this RectTransform, and stores
 * the layout in the save data. Pointer down picks the button nearest the touch, within 150 units.
 * Dragging moves that button on a 25-unit grid, clamped to the rect's height and to 0..1920
 * horizontally, and pointer up releases it. The positions array mirrors each button's local
 * position, and GetControlsData packs it together with size. SetControlsData applies a saved or
 * default layout to the slider, the scales and the positions, writing into the positions array
 * that Start allocates.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(PolygonCollider2D))]
public class CustomControlsEditor : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler
{
    #region Variables publicas

    /// <summary>
    /// ChangeRange indexes buttons and buttonsRange together, and positions is kept parallel to
    /// buttons.
    /// </summary>
    public CustomControlButtonEditor[] buttons;
    public RectTransform[] buttonsRange;
    [Range(0.5f, 3)]
    public float size = 1f;
    public float buttonRange = 300;
    public Vector2[] positions;
    [HideInInspector]
    public Action actualAction;
    [HideInInspector]
    public Direction actualDirection;
    #endregion

    #region Variables privadas
    private RectTransform rectControls;

    public Slider slider;

    const float minSize = 0.5f;
    const float maxSize = 2f;
    Vector2 InputDirection { get; set; }
    private CustomControlButtonEditor selectedButton;
    private Vector2 lastPos;

    private bool _init;
    #endregion
    #region Behaviour
    void Start()
    {
        positions = new Vector2[buttons.Length];
        //Inicializo el rect de control para la posicion del input
        rectControls = GetComponent<RectTransform>();

        InitMapedPositionsButtons();

        ControlsData data = SaveManager.Instance.saveData.controlsData;
        // A scale of 0 means no layout is stored, so the scene's own positions stay.
        if (data != null && data.scale != 0)
        {
            SetControlsData(data);
        }
        _init = true;
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// Apply the changes made to the controls 
    /// </summary>
    public void ApplyControls()
    {
        ControlsData data = GetControlsData();
        // The same layout object is stored as both the active and the custom controls before
        // SaveLocal is called.
        SaveManager.Instance.saveData.controlsData = data;
        SaveManager.Instance.saveData.customControlsData = data;
        SaveManager.Instance.SaveLocal();
    }

    /// <summary>
    /// Refresh the default positions of the buttons
    /// </summary>
    private void InitMapedPositionsButtons()
    { 
        positions = new Vector2[buttons.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = (Vector2)buttons[i].transform.localPosition;
        }
    }

    /// <summary>
    /// Changes the radius of each button to be clicked
    /// </summary>
    /// <param name="newSize"></param>
    public void ChangeRange(float newSize)
    {

        // Maps a slider value of 0..1 to a button scale of 0.5..2.0; e.g. 0.5 gives 1.25.
        // SetControlsData inverts this.
        size = minSize + (newSize * 1.5f);
        // Range indicator scale comes from twice buttonRange over 256; the default 300 gives
        // 2.34375.
        float scale = 2 * buttonRange / 256;
        for (int i = 0; i < buttonsRange.Length; i++)
        {
            buttons[i].transform.localScale = new Vector3(size, size, size);
            buttonsRange[i].localScale = new Vector3(scale, scale, scale);
        }
    }

    public virtual void OnPointerDown(PointerEventData data)
    {
        // Only one button can be held at a time; further presses are ignored until pointer up
        // clears the selection.
        if (selectedButton != null)
            return;

        if (GetInputClick(data))
        {
            int index = GetClostestButton();
            if (index != -1)
            {
                buttons[index].ExecuteDown();
                selectedButton = buttons[index];
            }
        }
    }

    public virtual void OnPointerUp(PointerEventData data)
    {
        if (GetInputClick(data))
        {
            // Up fires on the button nearest the release point, which can differ from the one that
            // was pressed.
            int index = GetClostestButton();
            if (index != -1)
            {
                buttons[index].ExecuteUp();
            }
        }
        // Cleared even when the release falls outside the rect, so the next press can select
        // again.
        selectedButton = null;
    }

    public virtual void OnDrag(PointerEventData data)
    {
        if (GetInputClick(data))
            if (selectedButton)
            {
                Vector2 tempPos = new Vector2(0, 0);
                // Snaps to a 25-unit grid; e.g. x 137 gives 5.48, which rounds to 5, so x becomes
                // 125.
                tempPos.x = (Mathf.Round(InputDirection.x / 25)) * 25;
                tempPos.y = (Mathf.Round(InputDirection.y / 25)) * 25;
                if (tempPos.y > rectControls.rect.height)
                {
                    tempPos.y = rectControls.rect.height;
                }
                else if (tempPos.y < 0)
                {
                    tempPos.y = 0;
                }
                // The horizontal limit is a fixed 1920, not the rect's width.
                if (tempPos.x > 1920)
                {
                    tempPos.x = 1920;
                }
                else if (tempPos.x < 0)
                {
                    tempPos.x = 0;
                }
                selectedButton.transform.localPosition = tempPos;
                // Refreshes every entry so that GetClostestButton and GetControlsData see the
                // moved button.
                for (int i = 0; i < positions.Length; i++)
                {
                    positions[i] = buttons[i].transform.localPosition;
                }
            }
    }

    /// <summary>
    /// Gets the click position
    /// </summary>
    /// <param name="data">data</param>
    /// <returns> In vector2 position of the click</returns>
    private bool GetInputClick(PointerEventData data)
    {
        Vector2 localPoint = new Vector2(0, 0);
        // Returns false when the point cannot be projected onto the rect; InputDirection then
        // keeps its previous value.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectControls, data.position, data.pressEventCamera, out localPoint))
        {
            InputDirection = new Vector2(localPoint.x, localPoint.y);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gets the closest button to the click
    /// </summary>
    /// <returns>An integer of the button in a array of buttons</returns>
    private int GetClostestButton()
    {
        int index = -1;

        int i = 0;
        float minDistance = -1;
        float dist = -1;
        // On a tie the earlier index is kept. The result is -1 when even the nearest button is
        // more than 150 units away.
        for (int j = 0; j < positions.Length; j++)
        {
            dist = Vector2.Distance(InputDirection, positions[j]);
            if (j == 0)
                minDistance = dist;
            else if (dist < minDistance)
            {
                minDistance = dist;
                i = j;
            }
        }
        if (minDistance <= 150)
            index = i;

        return index;
    }

    private void OnApplicationPause(bool pause)
    {
        // Drops the held direction when the app pauses or loses focus.
        if (pause)
            actualDirection = Direction.None;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
            actualDirection = Direction.None;
    }

    #endregion

    public ControlsData GetControlsData()
    {
        return new ControlsData(size, positions);
    }

    public void SetControlsData(ControlsData data)
    {
        size = data.scale;
        // Inverts the mapping in ChangeRange; e.g. a scale of 1.25 gives a slider value of 0.5,
        // which ChangeRange turns back into 1.25.
        slider.value = (size - minSize) / 1.5f;
        ChangeRange(slider.value);
        if (!data.hasDownButton)
        {
            // The fourth child is shown or hidden according to the layout's hasDownButton flag.
            transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            transform.GetChild(3).gameObject.SetActive(true);
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            // data.positions must hold at least buttons.Length entries.
            buttons[i].transform.localPosition = data.positions[i];
            positions[i] = data.positions[i];
        }
    }

    public void ResetToDefault()
    {
        // The default layout is picked by using the saved controlsSelectedID as an index.
        SetControlsData(GameManager.Instance.defaultControls.customControls[SaveManager.Instance.saveData.controlsSelectedID]);
    }

}
