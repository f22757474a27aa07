/*
 * One text line of a letter minigame, set in the inspector: the line's height and where the cursor
 * stops at the line's end.
 */
namespace Welravia
{
    [System.Serializable]
    public class LinePosition
    {
        public float YPosition;
        public float EndXPosition;
    }
}
