/*
 * Tracks convenience debug UI view models in a manager injected under the name ConvenienceDebugUI.
 * Initialize casts the incoming view model and hands it to InitializeConvenienceDebugUI, which
 * adds it to the manager, and DisposingViewModel removes it again, so adding and removing are
 * paired through these two overrides. CreateEmpty supplies the concrete view model wired to the
 * event aggregator. CreateConvenienceDebugUI asks the framework to create one under a fresh
 * identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;


namespace Welravia
{
    public class ConvenienceDebugUIControllerBase : BaseConvenienceDebugUIController
    {
        
        
        private IViewModelManager _ConvenienceDebugUIViewModelManager;
        [Inject("ConvenienceDebugUI")]
        public IViewModelManager ConvenienceDebugUIViewModelManager
        {
            get { return _ConvenienceDebugUIViewModelManager; }
            set { _ConvenienceDebugUIViewModelManager = value; }
        }
        
        /// <summary>
        /// OfType skips any entries of other view model types in the same manager, and the filter
        /// is re-run on every enumeration.
        /// </summary>
        public IEnumerable<ConvenienceDebugUIViewModel> ConvenienceDebugUIViewModels
        {
            get { return ConvenienceDebugUIViewModelManager.OfType<ConvenienceDebugUIViewModel>(); }
        }
        
        public override void Setup()
        {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // A ViewModel of another subtype makes this cast throw InvalidCastException.
            InitializeConvenienceDebugUI((ConvenienceDebugUIViewModel) viewModel);
        }
        
        public virtual ConvenienceDebugUIViewModel CreateConvenienceDebugUI()
        {
            // Each call uses a new GUID string as the identifier, so identifiers from separate
            // calls do not collide.
            return (ConvenienceDebugUIViewModel) Create(System.Guid.NewGuid().ToString());
        }
        
        public override ViewModel CreateEmpty()
        {
            return  new ConvenienceDebugUIViewModel(EventAggregator);
        }
        
        public virtual void InitializeConvenienceDebugUI(ConvenienceDebugUIViewModel viewModel)
        {
            ConvenienceDebugUIViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            ConvenienceDebugUIViewModelManager.Remove(viewModel);
        }
        
    }
    
}
