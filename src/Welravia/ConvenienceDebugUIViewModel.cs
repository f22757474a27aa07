/*
 * Concrete convenience debug UI view model that passes the event aggregator to its base and adds
 * no state.
 */
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace Welravia
{
    public class ConvenienceDebugUIViewModel : ConvenienceDebugUIViewModelBase
    {
        
        public ConvenienceDebugUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
