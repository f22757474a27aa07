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
    /// To extend this class use Assets/Welravia/UI/Uis/ReadLetterMinigameUI.cs
    /// </summary>
    public class ReadLetterMinigameUIControllerBase : BaseUIController
    {
        public ReadLetterMinigameUIControllerBase()
        {
        }
        private IViewModelManager _ReadLetterMinigameUIViewModelManager;


        [Inject("ReadLetterMinigameUI")]
        public IViewModelManager ReadLetterMinigameUIViewModelManager
        {
            get
            {
                return _ReadLetterMinigameUIViewModelManager;
            }
            set
            {
                _ReadLetterMinigameUIViewModelManager = value;
            }
        }

        /// <summary>
        /// This is used to access the ReadLetterMinigameUIViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<ReadLetterMinigameUIViewModel> ReadLetterMinigameUIViewModels
        {
            get
            {
                return ReadLetterMinigameUIViewModelManager.OfType<ReadLetterMinigameUIViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeReadLetterMinigameUI((ReadLetterMinigameUIViewModel)viewModel);
        }

        public virtual ReadLetterMinigameUIViewModel CreateReadLetterMinigameUI()
        {
            return (ReadLetterMinigameUIViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new ReadLetterMinigameUIViewModel(EventAggregator);
        }

        public virtual void InitializeReadLetterMinigameUI(ReadLetterMinigameUIViewModel viewModel)            
        {
            ReadLetterMinigameUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            ReadLetterMinigameUIViewModelManager.Remove(viewModel);
        }
    }
}
