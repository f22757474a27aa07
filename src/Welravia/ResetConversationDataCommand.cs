/*
 * A view model command with no argument; its type alone is the request.
 */
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class ResetConversationDataCommand : ViewModelCommand
    {
    }
}
