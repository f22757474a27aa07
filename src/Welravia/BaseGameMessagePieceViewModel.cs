/*
 * Concrete message-piece view model that adds nothing; all state, binding and the reset signal
 * come from its generated base.
 */
using System.Xml.Serialization;
using UnityEngine;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Services;
using uFrame.Kernel;


namespace Welravia
{ 
    public class BaseGameMessagePieceViewModel : BaseGameMessagePieceViewModelBase
    {
        public BaseGameMessagePieceViewModel(IEventAggregator aggregator) 
            : base(aggregator)
        {
        }
    }
}
