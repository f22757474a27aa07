namespace Welravia
{
    // Direction indices used by the sequences and tasks: 0..7, clockwise by 45 degrees from down.
    public enum ObjectDirection
    {
        Down,
        LeftDown,
        Left,
        LeftUp,
        Up,
        RightUp,
        Right,
        RightDown
    }
}
