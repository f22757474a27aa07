/*
 * Registers each game message UI view model in the injected "GameMessageUI" manager as it is
 * initialized and removes it when it is disposed. The effect is that GameMessageUIViewModels
 * contains only live instances. CreateGameMessageUI gives the base Create a new GUID as the
 * identifier, and Initialize casts the result before registering it.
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

    public class GameMessageUIControllerBase : BaseGameMessageUIController
    {
        [Inject("GameMessageUI")]
        public IViewModelManager GameMessageUIViewModelManager { get; set; }

        public IEnumerable<GameMessageUIViewModel> GameMessageUIViewModels
        {
            // Lazily filtered by type on each enumeration. It is empty when the manager holds
            // nothing.
            get { return GameMessageUIViewModelManager.OfType<GameMessageUIViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // Other view model types become null through the as cast before reaching
            // InitializeGameMessageUI.
            InitializeGameMessageUI(viewModel as GameMessageUIViewModel);
        }
        public virtual GameMessageUIViewModel CreateGameMessageUI()
        {
            // Each call supplies a distinct GUID identifier. The as cast returns null on a type
            // mismatch.
            return Create(Guid.NewGuid().ToString()) as GameMessageUIViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new GameMessageUIViewModel(EventAggregator);
        }
        
        public virtual void InitializeGameMessageUI(GameMessageUIViewModel viewModel)
        {
            this.GameMessageUIViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Runs after the base cleanup, so the instance leaves GameMessageUIViewModels last.
            this.GameMessageUIViewModelManager.Remove(viewModel);
            
        }
    }
}
