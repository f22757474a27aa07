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
    /// To extend this class use Assets/Welravia/UI/Uis/MinigameUI.cs
    /// </summary>
    public class MinigameUIControllerBase : BaseUIController
    {
        public MinigameUIControllerBase()
        {
        }
        private IViewModelManager _MinigameUIViewModelManager;


        [Inject("MinigameUI")]
        public IViewModelManager MinigameUIViewModelManager
        {
            get
            {
                return _MinigameUIViewModelManager;
            }
            set
            {
                _MinigameUIViewModelManager = value;
            }
        }

        /// <summary>
        /// This is used to access the MinigameUIViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<MinigameUIViewModel> MinigameUIViewModels
        {
            get
            {
                return MinigameUIViewModelManager.OfType<MinigameUIViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeMinigameUI((MinigameUIViewModel)viewModel);
        }

        public virtual MinigameUIViewModel CreateMinigameUI()
        {
            return (MinigameUIViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new MinigameUIViewModel(EventAggregator);
        }

        public virtual void InitializeMinigameUI(MinigameUIViewModel viewModel)            
        {
            MinigameUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            MinigameUIViewModelManager.Remove(viewModel);
        }
    }
}
