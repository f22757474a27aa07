/*
 * Three colour-filter layouts, Full, Top and Corner, with values 0 to 2.
 */
namespace Welravia
{
    public enum ColorFilterType
    {
        Full,
        Top,
        Corner
    }
}
