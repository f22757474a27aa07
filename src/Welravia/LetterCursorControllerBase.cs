using System.Collections.Generic;
using System.Linq;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using uFrame;
using uFrame.Kernel;
using uFrame.Json;
using uFrame.MVVM;
using uFrame.Serialization;

namespace Welravia
{
    /// <summary>
    /// This class contains all of the members that were defined in the Unity Editor
    /// This class will be regenerated so do not place any custom code here! 
    /// To extend this class use Assets/Welravia/UI/Ojects Control/LetterCursor.cs
    /// </summary>
    public class LetterCursorControllerBase : uFrame.MVVM.Controller
    {
        public LetterCursorControllerBase()
        {
        }
        private IViewModelManager _LetterCursorViewModelManager;

        private CloudServiceUIViewModel _CloudServiceUI;

        [Inject("LetterCursor")]
        public IViewModelManager LetterCursorViewModelManager
        {
            get
            {
                return _LetterCursorViewModelManager;
            }
            set
            {
                _LetterCursorViewModelManager = value;
            }
        }

        [Inject("CloudServiceUI")]
        public CloudServiceUIViewModel CloudServiceUI
        {
            get
            {
                return _CloudServiceUI;
            }
            set
            {
                _CloudServiceUI = value;
            }
        }

        /// <summary>
        /// This is used to access the LetterCursorViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<LetterCursorViewModel> LetterCursorViewModels
        {
            get
            {
                return LetterCursorViewModelManager.OfType<LetterCursorViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeLetterCursor((LetterCursorViewModel)viewModel);
        }

        public virtual LetterCursorViewModel CreateLetterCursor()
        {
            return (LetterCursorViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new LetterCursorViewModel(EventAggregator);
        }

        public virtual void InitializeLetterCursor(LetterCursorViewModel viewModel)            
        {
            LetterCursorViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            LetterCursorViewModelManager.Remove(viewModel);
        }
    }
}
