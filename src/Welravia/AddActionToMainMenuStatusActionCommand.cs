/*
 * Concrete command that only calls its base constructor and adds no members.
 */
namespace Welravia
{
    public class AddActionToMainMenuStatusActionCommand : AddActionToMainMenuStatusActionCommandBase
    {
        public AddActionToMainMenuStatusActionCommand()
            : base()
        {
        }
    }
}
