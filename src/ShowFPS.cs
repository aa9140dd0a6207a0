/*
 * Draws a frames-per-second label with IMGUI in the top-left corner, sized from the screen height
 * at Start.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{

    float deltaTime;
    int cont;
    string text = string.Empty;

    public Color col = new Color(0.0f, 0.0f, 0.5f, 1.0f);

    GUIStyle style;
    Rect rect;

    void Start()
    {
        int w = Screen.width;
        int h = Screen.height;

        rect = new Rect(0, 0, w, h * 2 / 100);
        style = new GUIStyle();
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = Screen.height * 4 / 100;
        style.normal.textColor = col;
    }

    void Update()
    {
        // Exponential moving average with weight 0.1: at a steady 0.02 s frame time it converges
        // to 0.02, which is shown as 50 fps.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        // Whenever the time scale is anything but 1, the label is not drawn.
        if (Time.timeScale != 1)
            return;

        cont++;

        if (cont > 20)
        {
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(5);
            sb.Append(fps);


            text = sb.ToString();
            cont = 0;
        }

        GUI.Label(rect, text, style);
    }
}
