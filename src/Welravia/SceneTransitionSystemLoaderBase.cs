/*
 * Loader that registers view model managers and controllers with the IOC container for three view
 * model kinds: level manager, loading scene root and chapter scene root. Each controller property
 * either receives an injected instance or lazily creates one through the container on first read.
 * Load registers a fresh ViewModelManager for each view model type before registering the matching
 * controller, and it reads each controller property, which forces creation if nothing was
 * injected.
 */
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace Welravia {
    public partial class SceneTransitionSystemLoaderBase : SystemLoader {
        
        private BaseLevelManagerController _BaseLevelManagerController;
        
        private BaseLoadingSceneRootController _BaseLoadingSceneRootController;
        
        private ChapterSceneRootController _ChapterSceneRootController;
        
        /// <summary>
        /// If no instance was injected, the first read creates one through the container and caches
        /// it. Later reads return the same instance.
        /// </summary>
        [Inject()]
        public virtual BaseLevelManagerController BaseLevelManagerController {
            get {
                if ((this._BaseLevelManagerController == null)) {
                    this._BaseLevelManagerController = this.Container.CreateInstance(typeof(BaseLevelManagerController), null) as BaseLevelManagerController;
                }
                return this._BaseLevelManagerController;
            }
            set {
                this._BaseLevelManagerController = value;
            }
        }
        
        /// <summary>
        /// Same lazy creation as the level manager controller. An injected or assigned value takes
        /// precedence.
        /// </summary>
        [Inject()]
        public virtual BaseLoadingSceneRootController BaseLoadingSceneRootController {
            get {
                if ((this._BaseLoadingSceneRootController == null)) {
                    this._BaseLoadingSceneRootController = this.Container.CreateInstance(typeof(BaseLoadingSceneRootController), null) as BaseLoadingSceneRootController;
                }
                return this._BaseLoadingSceneRootController;
            }
            set {
                this._BaseLoadingSceneRootController = value;
            }
        }
        
        /// <summary>
        /// Same lazy creation pattern. Assigning null makes the next read create a new controller.
        /// </summary>
        [Inject()]
        public virtual ChapterSceneRootController ChapterSceneRootController {
            get {
                if ((this._ChapterSceneRootController == null)) {
                    this._ChapterSceneRootController = this.Container.CreateInstance(typeof(ChapterSceneRootController), null) as ChapterSceneRootController;
                }
                return this._ChapterSceneRootController;
            }
            set {
                this._ChapterSceneRootController = value;
            }
        }
        
        /// <summary>
        /// Registers each view model's manager, then its controller, in pairs. Every call creates
        /// new manager instances.
        /// </summary>
        public override void Load() {
            this.Container.RegisterViewModelManager<BaseLevelManagerViewModel>( new ViewModelManager<BaseLevelManagerViewModel>());
            this.Container.RegisterController<BaseLevelManagerController>( this.BaseLevelManagerController);
            this.Container.RegisterViewModelManager<BaseLoadingSceneRootViewModel>( new ViewModelManager<BaseLoadingSceneRootViewModel>());
            this.Container.RegisterController<BaseLoadingSceneRootController>( this.BaseLoadingSceneRootController);
            this.Container.RegisterViewModelManager<ChapterSceneRootViewModel>( new ViewModelManager<ChapterSceneRootViewModel>());
            this.Container.RegisterController<ChapterSceneRootController>( this.ChapterSceneRootController);
        }
    }
}
