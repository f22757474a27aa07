/*
 * Tracks the game HUD view models. Initialize casts each one and adds it to the injected
 * "GameHUDUI" manager, and DisposingViewModel removes it after the base cleanup.
 * GameHUDUIViewModels thus lists only initialized, undisposed instances. CreateGameHUDUI assigns
 * each new one a fresh GUID identifier.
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

    public class GameHUDUIControllerBase : BaseUIController
    {
        [Inject("GameHUDUI")]
        public IViewModelManager GameHUDUIViewModelManager { get; set; }

        public IEnumerable<GameHUDUIViewModel> GameHUDUIViewModels
        {
            // Filtered lazily on every enumeration. It is empty if nothing is registered.
            get { return GameHUDUIViewModelManager.OfType<GameHUDUIViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // A view model of another type reaches InitializeGameHUDUI as null because of the as
            // cast.
            InitializeGameHUDUI(viewModel as GameHUDUIViewModel);
        }
        public virtual GameHUDUIViewModel CreateGameHUDUI()
        {
            // A new GUID per call keeps identifiers unique. The as cast gives null on a type
            // mismatch.
            return Create(Guid.NewGuid().ToString()) as GameHUDUIViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new GameHUDUIViewModel(EventAggregator);
        }
        
        public virtual void InitializeGameHUDUI(GameHUDUIViewModel viewModel)
        {
            this.GameHUDUIViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal comes after base.DisposingViewModel, so the base cleanup still sees the
            // instance registered.
            this.GameHUDUIViewModelManager.Remove(viewModel);
            
        }
    }
}
