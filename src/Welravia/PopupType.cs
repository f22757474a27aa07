/*
 * How a popup is shown: not at all, over the current screen, or as a new screen.
 */
namespace Welravia
{
    public enum PopupType
    {
        None,
        OnScreen,
        NewScreen
    }
}
