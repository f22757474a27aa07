/*
 * Concrete command that adds nothing to its base class beyond a constructor.
 */
namespace Welravia
{
    public class AddActionToNormalStatusActionCommand : AddActionToNormalStatusActionCommandBase
    {
        public AddActionToNormalStatusActionCommand()
            : base()
        {
        }
    }
}
