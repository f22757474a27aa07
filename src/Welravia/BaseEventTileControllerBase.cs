/*
 * Manages BaseEventTileViewModel instances on top of BaseObjectController and mirrors their
 * lifetime in an injected manager. Initialize calls the base initialization and then adds the
 * model to the manager. DisposingViewModel calls the base teardown and then removes it, so
 * BaseEventTileViewModels reflects the live tiles this controller has set up.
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
    public class BaseEventTileControllerBase : BaseObjectController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseEventTileViewModelManager;

		/// <summary>
		/// Resolved by the name "BaseEventTile"; until the container injects it, the enumeration,
		/// add and remove calls below have no manager to use.
		/// </summary>
		[uFrame.IOC.Inject(@"BaseEventTile")]
	    public uFrame.MVVM.ViewModels.IViewModelManager BaseEventTileViewModelManager
	    {
	        get { return _BaseEventTileViewModelManager;}
	        set { _BaseEventTileViewModelManager = value; }
	    }

        public System.Collections.Generic.IEnumerable<BaseEventTileViewModel> BaseEventTileViewModels
        {
            // Recomputed on each enumeration, yielding only entries of type
            // BaseEventTileViewModel.
            get { return BaseEventTileViewModelManager.OfType<BaseEventTileViewModel>(); }
        }

        public override void Setup() { base.Setup();  }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The downcast throws if the model is not a BaseEventTileViewModel.
            InitializeBaseEventTile((BaseEventTileViewModel)viewModel);
        }

        public virtual BaseEventTileViewModel CreateBaseEventTile()
        {
            // Each call passes a fresh GUID string as the identifier, so two calls never ask for
            // the same one.
            return (BaseEventTileViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new BaseEventTileViewModel(EventAggregator);
        }

        public virtual void InitializeBaseEventTile(BaseEventTileViewModel viewModel)
        {
            // This is the single point where tiles join the manager.
            BaseEventTileViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Teardown runs first, and then the tile leaves the manager.
            BaseEventTileViewModelManager.Remove(viewModel);
        }
    }
}
