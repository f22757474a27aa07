/*
 * Tracks the illustration gallery view models. Initialize casts each one and adds it to the
 * injected "IllustGalleryUI" manager, and DisposingViewModel removes it once the base cleanup has
 * run. IllustGalleryUIViewModels thus enumerates only initialized, undisposed instances.
 * CreateIllustGalleryUI gives each new view model a fresh GUID identifier through the base Create.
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

    public class IllustGalleryUIControllerBase : BaseIllustGalleryUIController
    {
        [Inject("IllustGalleryUI")]
        public IViewModelManager IllustGalleryUIViewModelManager { get; set; }

        public IEnumerable<IllustGalleryUIViewModel> IllustGalleryUIViewModels
        {
            // Filtered lazily each time it is enumerated. Entries of other types are skipped.
            get { return IllustGalleryUIViewModelManager.OfType<IllustGalleryUIViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // Any other view model type reaches InitializeIllustGalleryUI as null through the as
            // cast.
            InitializeIllustGalleryUI(viewModel as IllustGalleryUIViewModel);
        }
        public virtual IllustGalleryUIViewModel CreateIllustGalleryUI()
        {
            // Each call gets a new GUID string. The as cast yields null if the base returns
            // another type.
            return Create(Guid.NewGuid().ToString()) as IllustGalleryUIViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new IllustGalleryUIViewModel(EventAggregator);
        }
        
        public virtual void InitializeIllustGalleryUI(IllustGalleryUIViewModel viewModel)
        {
            this.IllustGalleryUIViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Unregistered after the base cleanup, ending its presence in
            // IllustGalleryUIViewModels.
            this.IllustGalleryUIViewModelManager.Remove(viewModel);
            
        }
    }
}
