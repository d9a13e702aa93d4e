// Stand-in for TMPro.TMP_Text, TextMeshProUGUI, TextMeshPro and TextAlignmentOptions (TextMesh Pro package):
// a text label (on a canvas, or in the world for TextMeshPro). Holds its values; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, MidlineLeft, Midline }

    public abstract class TMP_Text : Graphic
    {
        public string text = "";
        public TMP_FontAsset font;
        public float fontSize = 36;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
