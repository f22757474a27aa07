/*
 * Names four built-in popup kinds, including a shortage-of-currency warning.
 */
namespace Welravia
{
    public enum PredefinedPopupType
    {
        Notification,
        Warning,
        ShortageOfCurrency,
        QuitGame
    }
}
