/*
 * Credit-screen view model with no members of its own; it hands the event aggregator to its
 * generated base.
 */
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Services;
using UnityEngine;
using uFrame.Kernel;
using System.Xml.Serialization;


namespace Welravia
{ 
    public class BaseCreditUIViewModel : BaseCreditUIViewModelBase
    {
        public BaseCreditUIViewModel(IEventAggregator aggregator) 
            : base(aggregator)
        {
        }
    }
}
