/*
 * Names the three actions a normal status entry can trigger.
 */
namespace Welravia
{
    public enum NormalStatusActionType
    {
        LevelChange,
        Tutorial,
        RateApp
    }
}
