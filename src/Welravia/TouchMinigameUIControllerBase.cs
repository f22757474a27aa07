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
    /// To extend this class use Assets/Welravia/UI/Uis/TouchMinigameUI.cs
    /// </summary>
    public class TouchMinigameUIControllerBase : BaseUIController
    {
        public TouchMinigameUIControllerBase()
        {
        }
        private IViewModelManager _TouchMinigameUIViewModelManager;


        [Inject("TouchMinigameUI")]
        public IViewModelManager TouchMinigameUIViewModelManager
        {
            get
            {
                return _TouchMinigameUIViewModelManager;
            }
            set
            {
                _TouchMinigameUIViewModelManager = value;
            }
        }

        /// <summary>
        /// This is used to access the TouchMinigameUIViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<TouchMinigameUIViewModel> TouchMinigameUIViewModels
        {
            get
            {
                return TouchMinigameUIViewModelManager.OfType<TouchMinigameUIViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeTouchMinigameUI((TouchMinigameUIViewModel)viewModel);
        }

        public virtual TouchMinigameUIViewModel CreateTouchMinigameUI()
        {
            return (TouchMinigameUIViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new TouchMinigameUIViewModel(EventAggregator);
        }

        public virtual void InitializeTouchMinigameUI(TouchMinigameUIViewModel viewModel)            
        {
            TouchMinigameUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            TouchMinigameUIViewModelManager.Remove(viewModel);
        }
    }
}
