/*
 * Three horizontal alignment options, Left, Center and Right, with implicit values 0, 1 and 2.
 */
namespace Welravia
{
    public enum AlignmentType
    {
        Left,
        Center,
        Right
    }
}
