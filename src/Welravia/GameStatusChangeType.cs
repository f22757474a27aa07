/*
 * Two change kinds, with Push as 0 and Pop as 1.
 */
namespace Welravia
{
    public enum GameStatusChangeType
    {
        Push,
        Pop
    }
}
