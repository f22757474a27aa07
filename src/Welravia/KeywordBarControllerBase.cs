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
    /// To extend this class use Assets/Welravia/UI/Ojects Control/Keyword.cs
    /// </summary>
    public class KeywordBarControllerBase : uFrame.MVVM.Controller
    {
        public KeywordBarControllerBase()
        {
        }
        private IViewModelManager _KeywordBarViewModelManager;

        private CloudServiceUIViewModel _CloudServiceUI;

        [Inject("KeywordBar")]
        public IViewModelManager KeywordBarViewModelManager
        {
            get
            {
                return _KeywordBarViewModelManager;
            }
            set
            {
                _KeywordBarViewModelManager = value;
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
        /// This is used to access the KeywordBarViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<KeywordBarViewModel> KeywordBarViewModels
        {
            get
            {
                return KeywordBarViewModelManager.OfType<KeywordBarViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeKeywordBar((KeywordBarViewModel)viewModel);
        }

        public virtual KeywordBarViewModel CreateKeywordBar()
        {
            return (KeywordBarViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new KeywordBarViewModel(EventAggregator);
        }

        public virtual void InitializeKeywordBar(KeywordBarViewModel viewModel)            
        {
            KeywordBarViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            KeywordBarViewModelManager.Remove(viewModel);
        }
    }
}
