/*
 * Sets the text of the TextMeshPro component on its own object, and calls made before Awake are
 * ignored.
 */
using UnityEngine;
using TMPro;

public class roomname : SemiSingleton<roomname>
{
    TextMeshProUGUI text;

    private void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    public void SetText(string name)
    {
        if(text != null)
        {
            text.text = name;
        }
    }
}
