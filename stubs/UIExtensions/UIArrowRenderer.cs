// Stand-in for Unity UI Extensions' UIArrowRenderer (UnityEngine.UI.Extensions): a UI graphic drawing an arrow
// through Points; here it only holds the points.
namespace UnityEngine.UI.Extensions
{
    public class UIArrowRenderer : MaskableGraphic
    {
        public Vector2[] Points = new Vector2[0];
    }
}
