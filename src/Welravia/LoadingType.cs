/*
 * Names the two loading presentations, a black screen or a hint.
 */
namespace Welravia
{
    public enum LoadingType
    {
        BlackScreen,
        Hint
    }
}
