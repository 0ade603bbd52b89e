// Stands in for the Unity engine: the UI components (UnityEngine.UI). Nothing is drawn; the
// components hold their values, and Text works out a preferred size from its text.
using System;
using System.Text.RegularExpressions;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Color colorField = new Color(1f, 1f, 1f, 1f);
        Material materialField;

        public Color color { get { return colorField; } set { colorField = value; } }

        public Material material { get { return materialField; } set { materialField = value; } }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        string textField = "";
        int fontSizeField = 14;
        float lineSpacingField = 1f;
        TextAnchor alignmentField = TextAnchor.UpperLeft;

        public string text { get { return textField; } set { textField = value ?? ""; } }

        internal int fontSize { get { return fontSizeField; } set { fontSizeField = value; } }

        public float lineSpacing { get { return lineSpacingField; } set { lineSpacingField = value; } }

        public TextAnchor alignment { get { return alignmentField; } set { alignmentField = value; } }

        static readonly Regex RichTextTag = new Regex("</?(color|b|i|size)(=[^>]*)?>", RegexOptions.IgnoreCase);

        /// <summary>Widest line, unwrapped: a full-width (CJK) character is fontSize wide, others half. Never 0.</summary>
        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in Lines()) widest = Math.Max(widest, Width(line));
                return Math.Max(widest, 1f);
            }
        }

        /// <summary>
        /// Height of the lines after wrapping to the RectTransform's width: one line is fontSize high and
        /// each further line adds fontSize * lineSpacing. Empty text counts as one line, so never 0.
        /// </summary>
        public float preferredHeight
        {
            get
            {
                float wrapWidth = rectTransform.sizeDelta.x;
                int count = 0;
                foreach (string line in Lines())
                {
                    float w = Width(line);
                    count += wrapWidth > 0f && w > wrapWidth ? (int)Math.Ceiling(w / wrapWidth) : 1;
                }
                float size = Math.Max(fontSizeField, 1);
                return size + (Math.Max(count, 1) - 1) * size * lineSpacingField;
            }
        }

        string[] Lines() { return RichTextTag.Replace(textField, "").Replace("\r", "").Split('\n'); }

        float Width(string line)
        {
            float w = 0f;
            foreach (char ch in line) w += ch < 0x2E80 ? fontSizeField * 0.5f : fontSizeField;
            return w;
        }
    }

    public class Image : Graphic
    {
        Sprite spriteField;
        float fillAmountField = 1f;

        public Sprite sprite { get { return spriteField; } set { spriteField = value; } }

        public float fillAmount { get { return fillAmountField; } set { fillAmountField = Math.Clamp(value, 0f, 1f); } }

        /// <summary>Sizes the RectTransform to the sprite's size (placeholder sprites are 100 x 100).</summary>
        public void SetNativeSize()
        {
            if (spriteField != null) rectTransform.sizeDelta = spriteField.size;
        }
    }

    public class Selectable : MonoBehaviour { }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent onClickField = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return onClickField; } set { onClickField = value; } }
    }

    public class InputField : Selectable
    {
        string textField = "";

        public string text { get { return textField; } set { textField = value ?? ""; } }
    }

    /// <summary>Only the selected index (src uses no options and no change event).</summary>
    public class Dropdown : Selectable
    {
        int valueField;

        public int value { get { return valueField; } set { valueField = value; } }
    }

    public class Slider : Selectable
    {
        float valueField;

        /// <summary>Clamped to 0..1 (the default min and max values).</summary>
        public float value { get { return valueField; } set { valueField = Math.Clamp(value, 0f, 1f); } }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        int constraintCountField = 2;
        Vector2 cellSizeField = new Vector2(100f, 100f);
        Vector2 spacingField;

        public int constraintCount { get { return constraintCountField; } set { constraintCountField = Math.Max(1, value); } }

        public Vector2 cellSize { get { return cellSizeField; } set { cellSizeField = value; } }

        public Vector2 spacing { get { return spacingField; } set { spacingField = value; } }
    }

    public class CanvasScaler : MonoBehaviour
    {
        float matchWidthOrHeightField;

        public float matchWidthOrHeight { get { return matchWidthOrHeightField; } set { matchWidthOrHeightField = value; } }
    }
}
