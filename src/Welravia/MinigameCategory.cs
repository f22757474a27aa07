/*
 * Names the six kinds of minigame, from tap and swipe to storyteller.
 */
namespace Welravia
{
    public enum MinigameCategory
    {
        Tap,
        Swipe,
        ReadLetter,
        Runaway,
        SecretDoor,
        StoryTeller
    }
}
