/*
 * Keeps a registry of live achievement item view models. Initialize casts each new view model and
 * adds it to the injected "AchievementItem" manager, and DisposingViewModel removes it again.
 * AchievementItemViewModels therefore reflects only instances that are initialized and not yet
 * disposed. CreateAchievementItem starts the cycle by giving the base Create a fresh GUID as the
 * identifier.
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

    public class AchievementItemControllerBase : Controller
    {
        [Inject("AchievementItem")]
        public IViewModelManager AchievementItemViewModelManager { get; set; }


        /// <summary>
        /// Resolved from the container by the "CloudServiceUI" key and left for overriding code to
        /// use.
        /// </summary>
        [Inject("CloudServiceUI")]
        public CloudServiceUIViewModel CloudServiceUI { get; set; }

        public IEnumerable<AchievementItemViewModel> AchievementItemViewModels
        {
            // The manager is filtered lazily on each enumeration. Entries of other types are
            // skipped, and an empty manager yields an empty sequence.
            get { return AchievementItemViewModelManager.OfType<AchievementItemViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The as cast gives null for any other view model type, so callers must pass an
            // AchievementItemViewModel.
            InitializeAchievementItem(viewModel as AchievementItemViewModel);
        }
        public virtual AchievementItemViewModel CreateAchievementItem()
        {
            // A new GUID string per call keeps identifiers distinct. The as cast yields null if
            // the base returns another type.
            return Create(Guid.NewGuid().ToString()) as AchievementItemViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new AchievementItemViewModel(EventAggregator);
        }
        
        public virtual void InitializeAchievementItem(AchievementItemViewModel viewModel)
        {
            this.AchievementItemViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Runs after the base cleanup, so the instance drops out of AchievementItemViewModels
            // once disposal has begun.
            this.AchievementItemViewModelManager.Remove(viewModel);
            
        }
    }
}
