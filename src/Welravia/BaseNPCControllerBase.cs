/*
 * Manages BaseNPCViewModel instances on top of BaseCharacterController and keeps them in a manager
 * injected under "BaseNPC". Initialize runs the base chain first and then registers the model.
 * DisposingViewModel runs the base chain first and then unregisters it, so the manager tracks the
 * NPC models between those two calls.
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
    public class BaseNPCControllerBase : BaseCharacterController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseNPCViewModelManager;

		/// <summary>
		/// Injected by the name "BaseNPC"; reading members before injection finds no manager.
		/// </summary>
		[uFrame.IOC.Inject(@"BaseNPC")]
	    public uFrame.MVVM.ViewModels.IViewModelManager BaseNPCViewModelManager
	    {
	        get { return _BaseNPCViewModelManager;}
	        set { _BaseNPCViewModelManager = value; }
	    }

        public System.Collections.Generic.IEnumerable<BaseNPCViewModel> BaseNPCViewModels
        {
            // Each enumeration filters the manager again, keeping only BaseNPCViewModel entries.
            get { return BaseNPCViewModelManager.OfType<BaseNPCViewModel>(); }
        }

        public override void Setup() { base.Setup();  }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast fails at runtime for any model that is not a BaseNPCViewModel.
            InitializeBaseNPC((BaseNPCViewModel)viewModel);
        }

        public virtual BaseNPCViewModel CreateBaseNPC()
        {
            // Each call passes a fresh GUID string, so each created NPC gets a unique identifier.
            return (BaseNPCViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new BaseNPCViewModel(EventAggregator);
        }

        public virtual void InitializeBaseNPC(BaseNPCViewModel viewModel)
        {
            // Registration with the NPC manager happens only here.
            BaseNPCViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // The base disposal runs first, then the NPC is dropped from the manager.
            BaseNPCViewModelManager.Remove(viewModel);
        }
    }
}
