/*
 * Concrete player view model that supplies the IsControllable formula: controllable only when
 * neither blocking flag is set.
 */
using UnityEngine;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BasePlayerViewModel : BasePlayerViewModelBase
    {
        /// <summary>
        /// The main constructor
        /// </summary>
        public BasePlayerViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public override bool ComputeIsControllable()
        {
            // Example: BlockControl false and ForceBlockControl true gives false; both false gives
            // true.
            return !BlockControl && !ForceBlockControl;
        }
    }
}
