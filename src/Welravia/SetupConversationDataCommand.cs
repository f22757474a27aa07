/*
 * A view model command carrying one ConversationInfo as its argument.
 */
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class SetupConversationDataCommand : ViewModelCommand
    {
        public ConversationInfo Argument { get; set; }
    }
}
