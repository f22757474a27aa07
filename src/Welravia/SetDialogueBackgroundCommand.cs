/*
 * A command struct carrying one sprite key string, which is null unless set.
 */
namespace Welravia
{
    public struct SetDialogueBackgroundCommand
    {
        public string spriteKey;
    }
}
