// Stand-in for Unity's UI graphics (UnityEngine.UI): Graphic, MaskableGraphic, Image, Text and RectMask2D.
// They keep the values set and draw nothing; a graphic lives on a RectTransform.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color colorField = Color.white;
        [SerializeField] Material materialField;
        [SerializeField] bool raycastTargetField = true;

        public Color color
        {
            get { return colorField; }
            set { colorField = value; }
        }

        /// The material set on the graphic, else one made for it at the first use.
        public Material material
        {
            get
            {
                if (materialField == null) materialField = new Material();
                return materialField;
            }
            set { materialField = value; }
        }

        public bool raycastTarget
        {
            get { return raycastTargetField; }
            set { raycastTargetField = value; }
        }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        /// Unity fades the CanvasRenderer's alpha, which nothing here draws; the color stays as it is.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite spriteField;
        [SerializeField] float fillAmountField = 1f;
        Sprite overrideSpriteField;

        public Sprite sprite
        {
            get { return spriteField; }
            set { spriteField = value; }
        }

        /// The sprite shown: the override when one is set, else sprite.
        public Sprite overrideSprite
        {
            get { return overrideSpriteField != null ? overrideSpriteField : spriteField; }
            set { overrideSpriteField = value; }
        }

        public float fillAmount
        {
            get { return fillAmountField; }
            set { fillAmountField = Mathf.Clamp01(value); }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string textField = string.Empty;

        public string text
        {
            get { return textField; }
            set { textField = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour
    {
    }
}
