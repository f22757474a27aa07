/*
 * Registers each currency UI view model it initializes in the injected "CurrencyUI" manager and
 * removes it on disposal. This keeps CurrencyUIViewModels limited to live instances.
 * CreateCurrencyUI hands the base Create a new GUID identifier, and Initialize casts and registers
 * the result.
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

    public class CurrencyUIControllerBase : BaseUIController
    {
        [Inject("CurrencyUI")]
        public IViewModelManager CurrencyUIViewModelManager { get; set; }

        public IEnumerable<CurrencyUIViewModel> CurrencyUIViewModels
        {
            // Lazily filtered by type on each enumeration. It yields nothing when the manager is
            // empty.
            get { return CurrencyUIViewModelManager.OfType<CurrencyUIViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The as cast turns any other view model type into null before registration.
            InitializeCurrencyUI(viewModel as CurrencyUIViewModel);
        }
        public virtual CurrencyUIViewModel CreateCurrencyUI()
        {
            // Each call gets a distinct GUID identifier. The result is null if the base returns
            // another type.
            return Create(Guid.NewGuid().ToString()) as CurrencyUIViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new CurrencyUIViewModel(EventAggregator);
        }
        
        public virtual void InitializeCurrencyUI(CurrencyUIViewModel viewModel)
        {
            this.CurrencyUIViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Runs after the base cleanup, ending the instance's membership in
            // CurrencyUIViewModels.
            this.CurrencyUIViewModelManager.Remove(viewModel);
            
        }
    }
}
