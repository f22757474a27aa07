/*
 * Manages BaseInteractableItemViewModel instances on top of BaseItemController and keeps an
 * injected manager matching their lifetime. Initialize defers to the base class and then adds the
 * model to the manager. DisposingViewModel defers to the base class and then removes the model.
 * The typed enumeration reads whatever the manager currently holds, filtered to this model type.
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
    public class BaseInteractableItemControllerBase : BaseItemController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseInteractableItemViewModelManager;

		/// <summary>
		/// The container supplies this under the name "BaseInteractableItem"; the members below
		/// assume it is already set.
		/// </summary>
		[uFrame.IOC.Inject(@"BaseInteractableItem")]
	    public uFrame.MVVM.ViewModels.IViewModelManager BaseInteractableItemViewModelManager
	    {
	        get { return _BaseInteractableItemViewModelManager;}
	        set { _BaseInteractableItemViewModelManager = value; }
	    }

        public System.Collections.Generic.IEnumerable<BaseInteractableItemViewModel> BaseInteractableItemViewModels
        {
            // Every enumeration re-queries the manager, and entries of other types are dropped.
            get { return BaseInteractableItemViewModelManager.OfType<BaseInteractableItemViewModel>(); }
        }

        public override void Setup() { base.Setup();  }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // A view model that is not a BaseInteractableItemViewModel makes this cast throw
            // InvalidCastException.
            InitializeBaseInteractableItem((BaseInteractableItemViewModel)viewModel);
        }

        public virtual BaseInteractableItemViewModel CreateBaseInteractableItem()
        {
            // A new GUID string names each created model, so repeated calls yield separate
            // identifiers.
            return (BaseInteractableItemViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new BaseInteractableItemViewModel(EventAggregator);
        }

        public virtual void InitializeBaseInteractableItem(BaseInteractableItemViewModel viewModel)
        {
            // Adding here, after base initialization, means the model is listed only once it has
            // been initialized.
            BaseInteractableItemViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // The model is removed after the base disposal logic has run.
            BaseInteractableItemViewModelManager.Remove(viewModel);
        }
    }
}
