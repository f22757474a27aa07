/*
 * Names the three actions a main menu status entry can trigger.
 */
namespace Welravia
{
    public enum MainMenuStatusActionType
    {
        IllustOpen,
        IAPQuestOpen,
        RateApp
    }
}
