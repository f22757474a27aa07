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
    /// To extend this class use Assets/Welravia/UI/Uis/StoryReviewUI.cs
    /// </summary>
    public class StoryReviewUIControllerBase : BaseStoryReviewUIController
    {
        public StoryReviewUIControllerBase()
        {
        }
        private IViewModelManager _StoryReviewUIViewModelManager;


        [Inject("StoryReviewUI")]
        public IViewModelManager StoryReviewUIViewModelManager
        {
            get
            {
                return _StoryReviewUIViewModelManager;
            }
            set
            {
                _StoryReviewUIViewModelManager = value;
            }
        }

        /// <summary>
        /// This is used to access the StoryReviewUIViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<StoryReviewUIViewModel> StoryReviewUIViewModels
        {
            get
            {
                return StoryReviewUIViewModelManager.OfType<StoryReviewUIViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeStoryReviewUI((StoryReviewUIViewModel)viewModel);
        }

        public virtual StoryReviewUIViewModel CreateStoryReviewUI()
        {
            return (StoryReviewUIViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new StoryReviewUIViewModel(EventAggregator);
        }

        public virtual void InitializeStoryReviewUI(StoryReviewUIViewModel viewModel)            
        {
            StoryReviewUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            StoryReviewUIViewModelManager.Remove(viewModel);
        }
    }
}
