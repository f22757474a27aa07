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
    /// To extend this class use Assets/Welravia/UI/Uis/SettingsUI.cs
    /// </summary>
    public class SettingsUIControllerBase : BasePopupUIController
    {
        public SettingsUIControllerBase()
        {
        }
        private IViewModelManager _SettingsUIViewModelManager;


        [Inject("SettingsUI")]
        public IViewModelManager SettingsUIViewModelManager
        {
            get
            {
                return _SettingsUIViewModelManager;
            }
            set
            {
                _SettingsUIViewModelManager = value;
            }
        }

        /// <summary>
        /// This is used to access the SettingsUIViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<SettingsUIViewModel> SettingsUIViewModels
        {
            get
            {
                return SettingsUIViewModelManager.OfType<SettingsUIViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeSettingsUI((SettingsUIViewModel)viewModel);
        }

        public virtual SettingsUIViewModel CreateSettingsUI()
        {
            return (SettingsUIViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new SettingsUIViewModel(EventAggregator);
        }

        public virtual void InitializeSettingsUI(SettingsUIViewModel viewModel)            
        {
            SettingsUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            SettingsUIViewModelManager.Remove(viewModel);
        }
    }
}
