/*
 * Manages BaseItemViewModel instances on top of BaseObjectController and tracks them in a manager
 * injected under "BaseItem". Creation goes through Create with a GUID identifier. Initialize adds
 * each model to the manager after the base initialization. DisposingViewModel removes it after the
 * base teardown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.Serialization;
using uFrame.MVVM.ViewModels;




namespace Welravia
{
    public class BaseItemControllerBase : BaseObjectController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseItemViewModelManager;

		/// <summary>
		/// This is null until the container injects the manager registered as "BaseItem".
		/// </summary>
		[uFrame.IOC.Inject(@"BaseItem")]
	    public uFrame.MVVM.ViewModels.IViewModelManager BaseItemViewModelManager
	    {
	        get { return _BaseItemViewModelManager;}
	        set { _BaseItemViewModelManager = value; }
	    }

        public System.Collections.Generic.IEnumerable<BaseItemViewModel> BaseItemViewModels
        {
            // Lazily filters the manager's contents to BaseItemViewModel on each enumeration.
            get { return BaseItemViewModelManager.OfType<BaseItemViewModel>(); }
        }

        public override void Setup() { base.Setup();  }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast throws when another model type is passed.
            InitializeBaseItem((BaseItemViewModel)viewModel);
        }

        public virtual BaseItemViewModel CreateBaseItem()
        {
            // The GUID string gives each created item a distinct identifier.
            return (BaseItemViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new BaseItemViewModel(EventAggregator);
        }

        public virtual void InitializeBaseItem(BaseItemViewModel viewModel)
        {
            // Models enter the manager only through this method.
            BaseItemViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Base teardown runs before the model leaves the manager.
            BaseItemViewModelManager.Remove(viewModel);
        }
    }
}
