/*
 * A view model command carrying one EventDetailInfo as its argument.
 */
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class SetupQuestCommand : ViewModelCommand
    {
        public EventDetailInfo Argument { get; set; }
    }
}
