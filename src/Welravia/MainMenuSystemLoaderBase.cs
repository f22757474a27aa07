/*
 * Registers the main menu's view model managers and controllers with the dependency container,
 * plus one shared MainMenuRoot view model under the name "MainMenuRoot". Each controller is
 * created on first read of its property unless a value was assigned earlier, and the view model is
 * always created that way. Load's reads therefore build whatever is still missing and register it.
 * For each of five view model types, Load registers a manager and then a controller, and it
 * registers the named view model last.
 */
namespace Welravia {
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using UnityEngine;
    
    
    /// <summary>
    ///  System Loader <para/>
    /// 
    /// </summary>
    public class MainMenuSystemLoaderBase : SystemLoader {
        
        /// <summary>
        /// Cache for the shared view model; null until MainMenuRoot is first read.
        /// </summary>
        private MainMenuRootViewModel _MainMenuRoot;
        
        private QuestNodeController _QuestNodeController;
        
        private MainMenuRootController _MainMenuRootController;
        
        private BasePopupUIController _BasePopupUIController;
        
        private QuestSummaryPopupUIController _QuestSummaryPopupUIController;
        
        private BaseUIController _BaseUIController;
        
        [uFrame.IOC.Inject("MainMenuRoot")]
        public virtual MainMenuRootViewModel MainMenuRoot {
            get {
                // Built once on first read with the identifier "MainMenuRoot" and cached, so Load
                // and every later reader share one instance. With no setter, it cannot be replaced
                // from outside.
                if ((_MainMenuRoot == null)) {
                    _MainMenuRoot = ((MainMenuRootViewModel)(this.CreateViewModel<MainMenuRootViewModel>("MainMenuRoot")));
                }
                return _MainMenuRoot;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual QuestNodeController QuestNodeController {
            get {
                if ((_QuestNodeController == null)) {
                    // CreateInstance builds the controller through the container rather than with
                    // new. The as cast gives null instead of throwing on a type mismatch, and a
                    // null result is tried again on the next read.
                    _QuestNodeController = (this.Container.CreateInstance(typeof(QuestNodeController), null) as QuestNodeController);
                }
                return _QuestNodeController;
            }
            // Assigning a controller before Load makes that instance the one registered. Assigning
            // null makes the next read create a fresh one.
            set {
                _QuestNodeController = value;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual MainMenuRootController MainMenuRootController {
            get {
                if ((_MainMenuRootController == null)) {
                    // Same lazy pattern as the other controllers. The instance built here is
                    // MainMenuRootController, which sets the first-menu flag on the models it
                    // initializes.
                    _MainMenuRootController = (this.Container.CreateInstance(typeof(MainMenuRootController), null) as MainMenuRootController);
                }
                return _MainMenuRootController;
            }
            set {
                _MainMenuRootController = value;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual BasePopupUIController BasePopupUIController {
            get {
                if ((_BasePopupUIController == null)) {
                    // Built through the container on first read and cached until the setter
                    // replaces it.
                    _BasePopupUIController = (this.Container.CreateInstance(typeof(BasePopupUIController), null) as BasePopupUIController);
                }
                return _BasePopupUIController;
            }
            set {
                _BasePopupUIController = value;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual QuestSummaryPopupUIController QuestSummaryPopupUIController {
            get {
                if ((_QuestSummaryPopupUIController == null)) {
                    // Created lazily through the container, then kept for Load and later readers.
                    _QuestSummaryPopupUIController = (this.Container.CreateInstance(typeof(QuestSummaryPopupUIController), null) as QuestSummaryPopupUIController);
                }
                return _QuestSummaryPopupUIController;
            }
            set {
                _QuestSummaryPopupUIController = value;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual BaseUIController BaseUIController {
            get {
                if ((_BaseUIController == null)) {
                    // Lazily created via the container and cached, like the other controller
                    // properties.
                    _BaseUIController = (this.Container.CreateInstance(typeof(BaseUIController), null) as BaseUIController);
                }
                return _BaseUIController;
            }
            set {
                _BaseUIController = value;
            }
        }
        
        /// <summary>
        /// This method is invoked on Kernel initialization <para/>
        /// 
        /// </summary>
        public override void Load() {
            #region ViewModel Registration
            // Manager-then-controller pairs for five view model types. Reading each controller
            // property here creates the controller if nothing set or read it earlier.
            this.Container.RegisterViewModelManager<QuestNodeViewModel>(new ViewModelManager<QuestNodeViewModel>());
            this.Container.RegisterController<QuestNodeController>(this.QuestNodeController);
            this.Container.RegisterViewModelManager<MainMenuRootViewModel>(new ViewModelManager<MainMenuRootViewModel>());
            this.Container.RegisterController<MainMenuRootController>(this.MainMenuRootController);
            this.Container.RegisterViewModelManager<BasePopupUIViewModel>(new ViewModelManager<BasePopupUIViewModel>());
            this.Container.RegisterController<BasePopupUIController>(this.BasePopupUIController);
            this.Container.RegisterViewModelManager<QuestSummaryPopupUIViewModel>(new ViewModelManager<QuestSummaryPopupUIViewModel>());
            this.Container.RegisterController<QuestSummaryPopupUIController>(this.QuestSummaryPopupUIController);
            this.Container.RegisterViewModelManager<BaseUIViewModel>(new ViewModelManager<BaseUIViewModel>());
            this.Container.RegisterController<BaseUIController>(this.BaseUIController);
            // Registered last under the name "MainMenuRoot". Reading MainMenuRoot here creates the
            // shared instance if no earlier read did.
            this.Container.RegisterViewModel<MainMenuRootViewModel>(this.MainMenuRoot, "MainMenuRoot");
            #endregion
        }
    }
}
