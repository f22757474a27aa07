using uFrame.Kernel;
namespace Welravia
{
    /// <summary>
    /// A letter cursor view model base built directly on the framework ViewModel, with no
    /// properties or commands of its own.
    /// </summary>
    public class LetterCursorViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        public LetterCursorViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
