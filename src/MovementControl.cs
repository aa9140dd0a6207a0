using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Clase encargada del movimiento del player
/// </summary>
[RequireComponent(typeof(MobileInputController))]
public class MovementControl : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler
{
    #region Programer variables

    [Header("Programer variables")]
    /// <summary>
    /// Images de los botones izquierda derecha
    /// </summary>
    public Image imgLeft;
    public Image imgRight;
    public Image imgDown;

    /// <summary>
    /// Direccion de movimiento actual del player
    /// </summary>
    public Direction actualDirection;

    public Camera mainCamera;
    public bool usePolygonColliders;

    public Transform colliders_Left;
    public Transform colliders_Right;
    public Transform colliders_Down;

    private Vector2[] buttonPoint_Left;
    private Vector2[] buttonPoint_Right;
    private Vector2[] buttonPoint_Down;
    private RectTransform imgActions;

    /// <summary>
    /// Direccion que indica en que direccion se mueve el joystick
    /// </summary>
    public Vector2 InputDirection { get; set; }

    /// <summary>
    /// Rect de la imagen
    /// </summary>
    private RectTransform imgMovement;

    /// <summary>
    /// Colores para el movimiento del fade animation
    /// </summary>
    private Color colorNormal = new Color(1, 1, 1, 1), colorhaFaded = new Color(1, 1, 1, 0.23f);

    /// <summary>
    /// For controll the alpha if is some times disabled "Bouncing"
    /// </summary>
    private bool _inActive = true;

    /// <summary>
    /// Punteros activos
    /// </summary>
    private List<PointerEventData> _pointerList;

    #endregion

    #region Start.OnPointerDown.OnDrag.OnUp behaviour
    /// <summary>
    /// Al iniciar obtenemos el componente RectTransform
    /// </summary>
    IEnumerator Start()
    {
        // Tablets shrink the control area to 60% on x and y.
        if (GameManager.IsTablet())
            this.transform.localScale = new Vector3(0.6f, 0.6f, 1);

        _pointerList = new List<PointerEventData>();

        //Obtiene el recttransform de la imagen del joystick
        imgMovement = GetComponent<RectTransform>();

        //Inicializa por valores default los input directions
        InputDirection = Vector2.zero;
        actualDirection = Direction.None;

        // The collider points are read one frame after Start begins, not in the same frame.
        yield return null;

        if (usePolygonColliders)
        {
            imgActions = GetComponent<RectTransform>();

            Vector2 pos = Vector2.zero;

            if (GamePlayManager.Instance.isBoosLvl)
                mainCamera = InGameBossUI.Instance.cameraInGame;
            else
                mainCamera = InGameUI.Instance.cameraInGame;

            // Each child of a collider group is a polygon vertex, and child order is outline
            // order. A point that fails to convert stays at (0,0).
            buttonPoint_Left = new Vector2[colliders_Left.childCount];

            //Se guardan los puntos y saca el plano del boton punto a punto
            for (int i = 0; i < buttonPoint_Left.Length; i++)
            {
                pos = RectTransformUtility.WorldToScreenPoint(mainCamera, colliders_Left.GetChild(i).transform.position);

                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(imgActions, pos, mainCamera, out pos))
                {
                    //Calcula las posiciones con las que trabaja el movimiento de la camera
                    pos.x = pos.x / imgActions.sizeDelta.x;
                    pos.y = pos.y / imgActions.sizeDelta.y;
                    // Maps local coordinates to -1..1 only when the pivot is 0 or 1. With pivot 0,
                    // x from 0 to width gives -1 to 1. With pivot 1, x from -width to 0 gives -1
                    // to 1.
                    float x = imgActions.pivot.x == 1f ? pos.x * 2 + 1 : pos.x * 2 - 1;
                    float y = imgActions.pivot.y == 1f ? pos.y * 2 + 1 : pos.y * 2 - 1;
                    // InputDirection is used as scratch here; the polygon points must be in the
                    // same space that CalculateDirection produces.
                    InputDirection = new Vector2(x, y);

                    buttonPoint_Left[i] = InputDirection;
                }
            }

            buttonPoint_Right = new Vector2[colliders_Right.childCount];

            //Se guardan los puntos y saca el plano del boton punto a punto
            for (int i = 0; i < buttonPoint_Right.Length; i++)
            {
                pos = RectTransformUtility.WorldToScreenPoint(mainCamera, colliders_Right.GetChild(i).transform.position);

                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(imgActions, pos, mainCamera, out pos))
                {
                    //Calcula las posiciones con las que trabaja el movimiento de la camera
                    pos.x = pos.x / imgActions.sizeDelta.x;
                    pos.y = pos.y / imgActions.sizeDelta.y;
                    float x = imgActions.pivot.x == 1f ? pos.x * 2 + 1 : pos.x * 2 - 1;
                    float y = imgActions.pivot.y == 1f ? pos.y * 2 + 1 : pos.y * 2 - 1;
                    InputDirection = new Vector2(x, y);

                    buttonPoint_Right[i] = InputDirection;
                }
            }

            buttonPoint_Down = new Vector2[colliders_Down.childCount];

            //Se guardan los puntos y saca el plano del boton punto a punto
            for (int i = 0; i < buttonPoint_Down.Length; i++)
            {
                pos = RectTransformUtility.WorldToScreenPoint(mainCamera, colliders_Down.GetChild(i).transform.position);

                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(imgActions, pos, mainCamera, out pos))
                {
                    //Calcula las posiciones con las que trabaja el movimiento de la camera
                    pos.x = (pos.x) / imgActions.sizeDelta.x;
                    pos.y = (pos.y) / (imgActions.sizeDelta.y);
                    float x = imgActions.pivot.x == 1f ? pos.x * 2 + 1 : pos.x * 2 - 1;
                    float y = imgActions.pivot.y == 1f ? pos.y * 2 + 1 : pos.y * 2 - 1;
                    InputDirection = new Vector2(x, y);

                    buttonPoint_Down[i] = InputDirection;
                }
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            InputDirection = Vector2.zero;
            actualDirection = Direction.None;

            // Pointers held when the app paused or lost focus are dropped, so no direction stays
            // active afterwards.
            _pointerList.Clear();
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            InputDirection = Vector2.zero;
            actualDirection = Direction.None;

            _pointerList.Clear();
        }
    }

    /// <summary>
    /// Calcula la direccion en la que el jugador quiere ir
    /// </summary>
    /// <param name="ped">Data del puntero</param>
    public void CalculateDirection(PointerEventData ped)
    {
        Vector2 pos = Vector2.zero;

        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(imgMovement, ped.position, ped.pressEventCamera, out pos))
        {
            pos.x = (pos.x) / imgMovement.sizeDelta.x;
            float x = imgMovement.pivot.x == 1f ? pos.x * 2 + 1 : pos.x * 2 - 1;

            if (usePolygonColliders)
            {
                // imgActions is set only in the polygon branch of Start, one frame in, and is the
                // same RectTransform as imgMovement.
                pos.y = pos.y / imgActions.sizeDelta.y;
                float y = imgActions.pivot.y == 1f ? pos.y * 2 + 1 : pos.y * 2 - 1;
                InputDirection = new Vector2(x, y);

                CheckPolygonButton(InputDirection);
            }
            else
            {
                InputDirection = new Vector2(x, 0);

                // Anything right of -0.2 counts as Right, so while pressed the result is never
                // None. For example, -0.1 gives Right and -0.3 gives Left.
                if (InputDirection.x > -0.2f)
                {
                    actualDirection = Direction.Right;
                    imgRight.color = colorNormal;
                    imgLeft.color = colorhaFaded;
                }
                else
                {
                    actualDirection = Direction.Left;
                    imgLeft.color = colorNormal;
                    imgRight.color = colorhaFaded;
                }
            }
        }
    }

    /// <summary>
    /// Llamado cuando es presionado el joystick indica la posicion del Drag que fue realizada
    /// </summary>
    /// <param name="ped"></param>
    public virtual void OnDrag(PointerEventData ped)
    {
        CalculateDirection(ped);
    }

    /// <summary>
    /// Al soltar el joystick deja de mover al jugador
    /// </summary>
    /// <param name="ped"></param>
    public virtual void OnPointerUp(PointerEventData ped)
    {
        //Eliminar al pointer de la lista si se suelta
        for (int i = 0; i < _pointerList.Count; i++)
        {
            // Pointers are matched by pointerId. If the released one isn't listed, the list is
            // left as is.
            if (_pointerList[i].pointerId == ped.pointerId)
            {
                _pointerList.RemoveAt(i);
                break;
            }
        }

        if (_pointerList.Count > 0)
        {
            //Hereda el control al puntero siguiente si hay mas de uno
            CalculateDirection(_pointerList[0]);
        }
        else
        {
            //Si no hay punteros en la lista se inicializa
            InputDirection = Vector2.zero;
            actualDirection = Direction.None;

            imgLeft.color = colorhaFaded;
            imgRight.color = colorhaFaded;
        }
    }

    /// <summary>
    /// Cuando se toca el joystick ejecuta los movimientos
    /// </summary>
    /// <param name="ped"></param>
    public virtual void OnPointerDown(PointerEventData ped)
    {
        // Added without a duplicate check. OnPointerUp removes only the first match.
        _pointerList.Add(ped);
        CalculateDirection(ped);
    }
    #endregion

    #region Activate.Deactivate.Animation FadingAlpha
    public void ActivateAllControls()
    {
        _inActive = true;
        StartCoroutine(ActivateAllAnimation());
    }

    public void DeactivateAllControls()
    {
        // ActivateAllAnimation checks _inActive every frame, so clearing it ends any running fade.
        _inActive = false;
        StopCoroutine(ActivateAllAnimation());

        // The image for the held direction stays lit; the rest fade to 0.23 alpha.
        if (actualDirection != Direction.Right)
        {
            imgRight.color = colorhaFaded;
        }
        if (actualDirection != Direction.Left)
        {
            imgLeft.color = colorhaFaded;
        }

        if (actualDirection == Direction.None)
        {
            imgRight.color = colorhaFaded;
            imgLeft.color = colorhaFaded;
        }

        if (imgDown && actualDirection != Direction.Bottom) imgDown.color = colorhaFaded;
    }

    public IEnumerator ActivateAllAnimation()
    {
        float duration = 0.5f;
        float time = 0f;
        Color startColor = colorhaFaded;
        Color endColor = colorNormal;
        Color tempCol = startColor;
        // Fades from 0.23 to full alpha over 0.5 s. The final full-alpha set is skipped if
        // deactivated meanwhile.
        while (_inActive && time < duration)
        {
            tempCol = Color.Lerp(startColor, endColor, time / duration);
            imgRight.color = tempCol;
            imgLeft.color = tempCol;
            if (imgDown) imgDown.color = tempCol;
            time += Time.deltaTime;
            yield return null;
        }

        if (_inActive)
        {
            imgRight.color = colorNormal;
            imgLeft.color = colorNormal;
            if (imgDown) imgDown.color = colorNormal;
        }
    }
    #endregion

    #region Check bound points in polygon
    private void CheckPolygonButton(Vector2 vector)
    {
        // Checked in the order Left, Right, Down, so overlapping polygons favour that order. If no
        // polygon contains the point, actualDirection keeps its previous value.
        if (ContainsPoint(buttonPoint_Left, InputDirection))
        {
            imgLeft.color = colorNormal;
            actualDirection = Direction.Left;
        }
        else if (ContainsPoint(buttonPoint_Right, InputDirection))
        {
            imgRight.color = colorNormal;
            actualDirection = Direction.Right;
        }
        else if (ContainsPoint(buttonPoint_Down, InputDirection))
        {
            imgDown.color = colorNormal;
            actualDirection = Direction.Bottom;
        }
    }

    /// <summary>
    /// Even-odd ray cast. The half-open y test keeps a shared vertex from being counted twice and
    /// skips horizontal edges before dividing. An empty array returns false.
    /// </summary>
    private bool ContainsPoint(Vector2[] polyPoints, Vector2 p)
    {
        var j = polyPoints.Length - 1;
        var inside = false;

        for (int i = 0; i < polyPoints.Length; j = i++)
        {
            if (((polyPoints[i].y <= p.y && p.y < polyPoints[j].y) || (polyPoints[j].y <= p.y && p.y < polyPoints[i].y)) && (p.x < (polyPoints[j].x - polyPoints[i].x) * (p.y - polyPoints[i].y) / (polyPoints[j].y - polyPoints[i].y) + polyPoints[i].x))
                inside = !inside;
        }

        return inside;
    }
    #endregion
}
