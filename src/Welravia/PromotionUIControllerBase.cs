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
    /// To extend this class use Assets/Welravia/UI/Uis/PromotionUI.cs
    /// </summary>
    public class PromotionUIControllerBase : BaseUIController
    {
        public PromotionUIControllerBase()
        {
        }
        private IViewModelManager _PromotionUIViewModelManager;


        [Inject("PromotionUI")]
        public IViewModelManager PromotionUIViewModelManager
        {
            get
            {
                return _PromotionUIViewModelManager;
            }
            set
            {
                _PromotionUIViewModelManager = value;
            }
        }

        /// <summary>
        /// This is used to access the PromotionUIViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<PromotionUIViewModel> PromotionUIViewModels
        {
            get
            {
                return PromotionUIViewModelManager.OfType<PromotionUIViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializePromotionUI((PromotionUIViewModel)viewModel);
        }

        public virtual PromotionUIViewModel CreatePromotionUI()
        {
            return (PromotionUIViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new PromotionUIViewModel(EventAggregator);
        }

        public virtual void InitializePromotionUI(PromotionUIViewModel viewModel)            
        {
            PromotionUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            PromotionUIViewModelManager.Remove(viewModel);
        }
    }
}
