// Stand-in for UnityEngine.UI.Text (Unity UI package): a legacy text label on a canvas. Holds its values.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public bool supportRichText = true;
    }
}
