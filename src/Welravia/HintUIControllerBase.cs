/*
 * Tracks hint UI view models. Initialize casts each one and adds it to the injected "HintUI"
 * manager, and DisposingViewModel removes it after the base cleanup. HintUIViewModels therefore
 * lists only live instances. CreateHintUI gives each new one a fresh GUID identifier.
 */
using System.Linq;
using UniRx;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Welravia
{

    public class HintUIControllerBase : BaseUIController
    {
        [Inject("HintUI")]
        public IViewModelManager HintUIViewModelManager { get; set; }

        public IEnumerable<HintUIViewModel> HintUIViewModels
        {
            // Filtered lazily on each enumeration, and empty when nothing is registered.
            get { return HintUIViewModelManager.OfType<HintUIViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The as cast passes null along for any view model that is not a HintUIViewModel.
            InitializeHintUI(viewModel as HintUIViewModel);
        }
        public virtual HintUIViewModel CreateHintUI()
        {
            // A new GUID per call. The result is null if the base builds another type.
            return Create(Guid.NewGuid().ToString()) as HintUIViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new HintUIViewModel(EventAggregator);
        }
        
        public virtual void InitializeHintUI(HintUIViewModel viewModel)
        {
            this.HintUIViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal follows the base cleanup, dropping the instance from HintUIViewModels.
            this.HintUIViewModelManager.Remove(viewModel);
            
        }
    }
}
