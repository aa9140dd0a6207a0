// Stand-in for TextMesh Pro (TMPro): TMP_Text and its UI and world kinds are UI graphics that keep their
// text and color and draw nothing; TMP_InputField keeps its text and placeholder.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string textField = string.Empty;

        public string text
        {
            get { return textField; }
            set { textField = value; }
        }

        /// The color's alpha.
        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                color = new Color(c.r, c.g, c.b, value);
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        [SerializeField] string textField = string.Empty;
        [SerializeField] Graphic placeholderField;

        public string text
        {
            get { return textField; }
            set { textField = value ?? string.Empty; }
        }

        public Graphic placeholder
        {
            get { return placeholderField; }
            set { placeholderField = value; }
        }
    }
}
