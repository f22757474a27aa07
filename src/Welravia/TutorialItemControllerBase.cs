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
    /// To extend this class use Assets/Welravia/UI/Uis/TutorialItem.cs
    /// </summary>
    public class TutorialItemControllerBase : uFrame.MVVM.Controller
    {
        public TutorialItemControllerBase()
        {
        }
        private IViewModelManager _TutorialItemViewModelManager;

        private CloudServiceUIViewModel _CloudServiceUI;

        [Inject("TutorialItem")]
        public IViewModelManager TutorialItemViewModelManager
        {
            get
            {
                return _TutorialItemViewModelManager;
            }
            set
            {
                _TutorialItemViewModelManager = value;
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
        /// This is used to access the TutorialItemViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<TutorialItemViewModel> TutorialItemViewModels
        {
            get
            {
                return TutorialItemViewModelManager.OfType<TutorialItemViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeTutorialItem((TutorialItemViewModel)viewModel);
        }

        public virtual TutorialItemViewModel CreateTutorialItem()
        {
            return (TutorialItemViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new TutorialItemViewModel(EventAggregator);
        }

        public virtual void InitializeTutorialItem(TutorialItemViewModel viewModel)            
        {
            TutorialItemViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            TutorialItemViewModelManager.Remove(viewModel);
        }
    }
}
