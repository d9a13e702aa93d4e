// Stand-in for UnityEngine.UI.Extensions.UILineRenderer (Unity UI Extensions, a community package): a line
// through points drawn on a canvas. Holds its points and thickness; nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : Graphic
    {
        public Vector2[] Points = new Vector2[0];
        public float LineThickness = 2f;
    }
}
