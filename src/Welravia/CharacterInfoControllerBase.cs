/*
 * Tracks character info view models in the injected "CharacterInfo" manager. Initialize casts and
 * registers each one, and DisposingViewModel unregisters it after the base cleanup. The result is
 * that CharacterInfoViewModels lists only live instances. CreateCharacterInfo gives the base
 * Create a fresh GUID identifier for each new one.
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

    public class CharacterInfoControllerBase : BaseUIController
    {
        [Inject("CharacterInfo")]
        public IViewModelManager CharacterInfoViewModelManager { get; set; }

        public IEnumerable<CharacterInfoViewModel> CharacterInfoViewModels
        {
            // Lazily filtered by type on every enumeration. It is empty when nothing is
            // registered.
            get { return CharacterInfoViewModelManager.OfType<CharacterInfoViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // A view model of another type becomes null through the as cast and is passed on as
            // such.
            InitializeCharacterInfo(viewModel as CharacterInfoViewModel);
        }
        public virtual CharacterInfoViewModel CreateCharacterInfo()
        {
            // A new GUID string per call. The as cast yields null if the base returns another
            // type.
            return Create(Guid.NewGuid().ToString()) as CharacterInfoViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new CharacterInfoViewModel(EventAggregator);
        }
        
        public virtual void InitializeCharacterInfo(CharacterInfoViewModel viewModel)
        {
            this.CharacterInfoViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Runs after base.DisposingViewModel so the manager still lists the instance during
            // the base cleanup.
            this.CharacterInfoViewModelManager.Remove(viewModel);
            
        }
    }
}
