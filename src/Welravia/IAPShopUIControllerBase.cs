/*
 * Keeps the in-app purchase shop popup's view models registered in the injected "IAPShopUI"
 * manager from initialization until disposal. IAPShopUIViewModels therefore reflects only live
 * instances. CreateIAPShopUI passes a fresh GUID identifier to the base Create, and Initialize
 * casts and registers the result.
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

    public class IAPShopUIControllerBase : BasePopupUIController
    {
        [Inject("IAPShopUI")]
        public IViewModelManager IAPShopUIViewModelManager { get; set; }

        public IEnumerable<IAPShopUIViewModel> IAPShopUIViewModels
        {
            // Lazily filtered by type on each enumeration. It yields nothing when the manager is
            // empty.
            get { return IAPShopUIViewModelManager.OfType<IAPShopUIViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The as cast gives null for other types, and that null is what InitializeIAPShopUI
            // registers.
            InitializeIAPShopUI(viewModel as IAPShopUIViewModel);
        }
        public virtual IAPShopUIViewModel CreateIAPShopUI()
        {
            // A distinct GUID identifier per call. The result is null on a type mismatch.
            return Create(Guid.NewGuid().ToString()) as IAPShopUIViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new IAPShopUIViewModel(EventAggregator);
        }
        
        public virtual void InitializeIAPShopUI(IAPShopUIViewModel viewModel)
        {
            this.IAPShopUIViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Runs after base.DisposingViewModel, so the instance stays listed during the base
            // cleanup.
            this.IAPShopUIViewModelManager.Remove(viewModel);
            
        }
    }
}
