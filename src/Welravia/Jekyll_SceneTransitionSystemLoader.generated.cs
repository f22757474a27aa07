/*
 * Wires this part's controllers and view-model managers into the IOC container. Each controller
 * property is created on first read through Container.CreateInstance unless its setter has already
 * received one, and the LevelManager view model is likewise created on first read under the
 * identifier "LevelManager". Load reads every property, which forces all of them to exist. It then
 * registers a fresh manager for each view model type, registers each controller, and finally
 * registers the single LevelManager instance under "LevelManager", the key the controllers'
 * LevelManager injections name.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public partial class Jekyll_SceneTransitionSystemLoaderBase : SystemLoader
    {
        /// <summary>
        /// Each backing field stays null until its getter creates a value or its setter assigns
        /// one.
        /// </summary>
        private LevelManagerViewModel _LevelManager;
        private LevelManagerController _LevelManagerController;
        private EndingController _EndingController;
        private LoadingSceneRootController _LoadingSceneRootController;
        private BaseLoadingSceneRootController _BaseLoadingSceneRootController;
        private BaseLevelManagerController _BaseLevelManagerController;
        [uFrame.IOC.Inject(@"LevelManager")]
        public virtual LevelManagerViewModel LevelManager
        {
            get
            {
                // The ?? assignment caches the first view model, so later reads and the
                // registration in Load share one instance. With no setter, only this getter can
                // fill the field.
                return _LevelManager ?? (_LevelManager = this.CreateViewModel<LevelManagerViewModel>(@"LevelManager"));
            }
        }
        [uFrame.IOC.Inject]
        public virtual LevelManagerController LevelManagerController
        {
            get
            {
                // If the cast yields null, the field stays null and the next read tries to create
                // the controller again.
                return _LevelManagerController ?? (_LevelManagerController = Container.CreateInstance(typeof(LevelManagerController)) as LevelManagerController);
            }
            set
            {
                _LevelManagerController = value;
            }
        }
        [uFrame.IOC.Inject]
        public virtual EndingController EndingController
        {
            get
            {
                return _EndingController ?? (_EndingController = Container.CreateInstance(typeof(EndingController)) as EndingController);
            }
            set
            {
                _EndingController = value;
            }
        }
        [uFrame.IOC.Inject]
        public virtual LoadingSceneRootController LoadingSceneRootController
        {
            get
            {
                return _LoadingSceneRootController ?? (_LoadingSceneRootController = Container.CreateInstance(typeof(LoadingSceneRootController)) as LoadingSceneRootController);
            }
            set
            {
                _LoadingSceneRootController = value;
            }
        }
        [uFrame.IOC.Inject]
        public virtual BaseLoadingSceneRootController BaseLoadingSceneRootController
        {
            get
            {
                return _BaseLoadingSceneRootController ?? (_BaseLoadingSceneRootController = Container.CreateInstance(typeof(BaseLoadingSceneRootController)) as BaseLoadingSceneRootController);
            }
            set
            {
                _BaseLoadingSceneRootController = value;
            }
        }
        [uFrame.IOC.Inject]
        public virtual BaseLevelManagerController BaseLevelManagerController
        {
            get
            {
                return _BaseLevelManagerController ?? (_BaseLevelManagerController = Container.CreateInstance(typeof(BaseLevelManagerController)) as BaseLevelManagerController);
            }
            set
            {
                _BaseLevelManagerController = value;
            }
        }
        /// <summary>
        /// This will initialize all memebers for each ViewModel in the Ending Subsystem.
        /// </summary>
        public override void Load()
        {
            // Every view model type gets its own new, empty manager. Reading each controller
            // property here is what creates that controller when none was assigned earlier.
            Container.RegisterViewModelManager<LevelManagerViewModel>(new ViewModelManager<LevelManagerViewModel>());
            Container.RegisterController<LevelManagerController>(LevelManagerController);
            Container.RegisterViewModelManager<EndingViewModel>(new ViewModelManager<EndingViewModel>());
            Container.RegisterController<EndingController>(EndingController);
            Container.RegisterViewModelManager<LoadingSceneRootViewModel>(new ViewModelManager<LoadingSceneRootViewModel>());
            Container.RegisterController<LoadingSceneRootController>(LoadingSceneRootController);
            Container.RegisterViewModelManager<BaseLoadingSceneRootViewModel>(new ViewModelManager<BaseLoadingSceneRootViewModel>());
            Container.RegisterController<BaseLoadingSceneRootController>(BaseLoadingSceneRootController);
            Container.RegisterViewModelManager<BaseLevelManagerViewModel>(new ViewModelManager<BaseLevelManagerViewModel>());
            Container.RegisterController<BaseLevelManagerController>(BaseLevelManagerController);
            // Registered last, so all managers and controllers are already registered; reading
            // LevelManager here creates the view model unless an earlier read already did.
            Container.RegisterViewModel<LevelManagerViewModel>(LevelManager, @"LevelManager");
        }
    }
}
