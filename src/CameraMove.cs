/*
 * Manual control of the attached camera: numpad plus and minus change the orthographic size, and
 * the arrow keys pan. Both are scaled by deltaTime, so the speeds are per second.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    private Camera _cam;
    private float orthOriginal;

    public float moveSpeed = 1;
    /// <summary>
    /// Change in orthographic size per second while a zoom key is held.
    /// </summary>
    public float zoomSpeed = 1;

    // Start is called before the first frame update
    void Start()
    {
        _cam = gameObject.GetComponent<Camera>();
        orthOriginal = _cam.orthographicSize;
    }

    // Update is called once per frame
    void Update()
    {
        // Each key pair uses else-if, so when both keys of a pair are held only the first one
        // checked (plus, down, right) takes effect.
        if (Input.GetKey(KeyCode.KeypadPlus))
        {
            _cam.orthographicSize += Time.deltaTime * zoomSpeed;
        }
        else if (Input.GetKey(KeyCode.KeypadMinus))
        {
            _cam.orthographicSize -= Time.deltaTime * zoomSpeed;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
           _cam.transform.position -=  Vector3.up * Time.deltaTime * moveSpeed;
        }
        else if (Input.GetKey(KeyCode.UpArrow))
        {
           _cam.transform.position += Vector3.up * Time.deltaTime * moveSpeed;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            _cam.transform.position += Vector3.right * Time.deltaTime * moveSpeed;
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            _cam.transform.position -= Vector3.right * Time.deltaTime * moveSpeed;
        }
    }
}
