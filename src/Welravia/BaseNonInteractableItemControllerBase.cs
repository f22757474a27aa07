/*
 * Manages BaseNonInteractableItemViewModel instances on top of BaseItemController and keeps an
 * injected manager in step with them. Initialize lets the base class initialize the model and then
 * adds it to the manager. DisposingViewModel lets the base class dispose it and then removes it.
 * The typed enumeration filters whatever the manager holds at the moment it is read.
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
    public class BaseNonInteractableItemControllerBase : BaseItemController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseNonInteractableItemViewModelManager;

		/// <summary>
		/// The container sets this under the name "BaseNonInteractableItem", and every member below
		/// reads it without a null check.
		/// </summary>
		[uFrame.IOC.Inject(@"BaseNonInteractableItem")]
	    public uFrame.MVVM.ViewModels.IViewModelManager BaseNonInteractableItemViewModelManager
	    {
	        get { return _BaseNonInteractableItemViewModelManager;}
	        set { _BaseNonInteractableItemViewModelManager = value; }
	    }

        public System.Collections.Generic.IEnumerable<BaseNonInteractableItemViewModel> BaseNonInteractableItemViewModels
        {
            // The filter is lazy, so each pass reflects the manager's current contents and drops
            // entries of other types.
            get { return BaseNonInteractableItemViewModelManager.OfType<BaseNonInteractableItemViewModel>(); }
        }

        public override void Setup() { base.Setup();  }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // Passing a model of another type makes this cast throw InvalidCastException.
            InitializeBaseNonInteractableItem((BaseNonInteractableItemViewModel)viewModel);
        }

        public virtual BaseNonInteractableItemViewModel CreateBaseNonInteractableItem()
        {
            // A new GUID string is used as the identifier, so each call asks for a distinct model.
            return (BaseNonInteractableItemViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new BaseNonInteractableItemViewModel(EventAggregator);
        }

        public virtual void InitializeBaseNonInteractableItem(BaseNonInteractableItemViewModel viewModel)
        {
            // This is the only place where models are added to this manager.
            BaseNonInteractableItemViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal follows base disposal, matching the add-after-base order used in Initialize.
            BaseNonInteractableItemViewModelManager.Remove(viewModel);
        }
    }
}
