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
    /// To extend this class use Assets/Welravia/UI/Uis/PauseUI.cs
    /// </summary>
    public class PauseUIControllerBase : BasePopupUIController
    {
        public PauseUIControllerBase()
        {
        }
        private IViewModelManager _PauseUIViewModelManager;


        [Inject("PauseUI")]
        public IViewModelManager PauseUIViewModelManager
        {
            get
            {
                return _PauseUIViewModelManager;
            }
            set
            {
                _PauseUIViewModelManager = value;
            }
        }

        /// <summary>
        /// This is used to access the PauseUIViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<PauseUIViewModel> PauseUIViewModels
        {
            get
            {
                return PauseUIViewModelManager.OfType<PauseUIViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializePauseUI((PauseUIViewModel)viewModel);
        }

        public virtual PauseUIViewModel CreatePauseUI()
        {
            return (PauseUIViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new PauseUIViewModel(EventAggregator);
        }

        public virtual void InitializePauseUI(PauseUIViewModel viewModel)            
        {
            PauseUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            PauseUIViewModelManager.Remove(viewModel);
        }
    }
}
