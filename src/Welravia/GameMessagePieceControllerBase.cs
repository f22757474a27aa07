/*
 * Keeps the set of live game message piece view models. Initialize casts each one and registers it
 * in the injected "GameMessagePiece" manager, and DisposingViewModel unregisters it after the base
 * cleanup. GameMessagePieceViewModels therefore enumerates only initialized, undisposed pieces.
 * CreateGameMessagePiece gives the base Create a fresh GUID so every piece has its own identifier.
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

    public class GameMessagePieceControllerBase : BaseGameMessagePieceController
    {
        [Inject("GameMessagePiece")]
        public IViewModelManager GameMessagePieceViewModelManager { get; set; }

        public IEnumerable<GameMessagePieceViewModel> GameMessagePieceViewModels
        {
            // Filtered lazily each time it is enumerated. Other types are skipped.
            get { return GameMessagePieceViewModelManager.OfType<GameMessagePieceViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The as cast yields null for any other type, and that null is what gets registered.
            InitializeGameMessagePiece(viewModel as GameMessagePieceViewModel);
        }
        public virtual GameMessagePieceViewModel CreateGameMessagePiece()
        {
            // A fresh GUID string per call. The result is null if the base returns another type.
            return Create(Guid.NewGuid().ToString()) as GameMessagePieceViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new GameMessagePieceViewModel(EventAggregator);
        }
        
        public virtual void InitializeGameMessagePiece(GameMessagePieceViewModel viewModel)
        {
            this.GameMessagePieceViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Unregistered after the base cleanup, removing the piece from
            // GameMessagePieceViewModels.
            this.GameMessagePieceViewModelManager.Remove(viewModel);
            
        }
    }
}
