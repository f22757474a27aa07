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
    /// To extend this class use Assets/Welravia/UI/Uis/MenuBarUI.cs
    /// </summary>
    public class MenuBarUIControllerBase : BaseUIController
    {
        public MenuBarUIControllerBase()
        {
        }
        private IViewModelManager _MenuBarUIViewModelManager;


        [Inject("MenuBarUI")]
        public IViewModelManager MenuBarUIViewModelManager
        {
            get
            {
                return _MenuBarUIViewModelManager;
            }
            set
            {
                _MenuBarUIViewModelManager = value;
            }
        }

        /// <summary>
        /// This is used to access the MenuBarUIViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<MenuBarUIViewModel> MenuBarUIViewModels
        {
            get
            {
                return MenuBarUIViewModelManager.OfType<MenuBarUIViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeMenuBarUI((MenuBarUIViewModel)viewModel);
        }

        public virtual MenuBarUIViewModel CreateMenuBarUI()
        {
            return (MenuBarUIViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new MenuBarUIViewModel(EventAggregator);
        }

        public virtual void InitializeMenuBarUI(MenuBarUIViewModel viewModel)            
        {
            MenuBarUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            MenuBarUIViewModelManager.Remove(viewModel);
        }
    }
}
