/*
 * Registers the intro scene's controllers and view model managers with the container. For each of
 * the two view model types, it registers a fresh ViewModelManager and then the controller. Each
 * controller property getter creates its controller through the container if injection left it
 * unset. IntroSystemLoader only defers to the base Load.
 */
using UnityEngine;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel;

namespace Welravia
{
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM;
    
    public class IntroSystemLoader : IntroSystemLoaderBase
    {
        public override void Load()
        {
            base.Load();
        }
    }

    public class IntroSystemLoaderBase : SystemLoader
    {
        
        private IntroSceneRootController _IntroSceneRootController;
        
        private BasePopupUIController _BasePopupUIController;

        public IntroSystemLoaderBase()
        {
        }

        [Inject()]
        public virtual IntroSceneRootController IntroSceneRootController
        {
            get
            {
                // Lazy creation lets Load run even when nothing was injected; the created instance
                // is kept for later reads.
                if ((this._IntroSceneRootController == null))
                {
                    this._IntroSceneRootController = base.Container.CreateInstance(typeof(IntroSceneRootController), null) as IntroSceneRootController;
                }
                return this._IntroSceneRootController;
            }
            set
            {
                this._IntroSceneRootController = value;
            }
        }

        [Inject()]
        public virtual BasePopupUIController BasePopupUIController
        {
            get
            {
                if ((this._BasePopupUIController == null))
                {
                    this._BasePopupUIController = base.Container.CreateInstance(typeof(BasePopupUIController), null) as BasePopupUIController;
                }
                return this._BasePopupUIController;
            }
            set
            {
                this._BasePopupUIController = value;
            }
        }

        public override void Load()
        {
            // Each manager is registered right before its controller, and reading the controller
            // property here triggers its lazy creation.
            Container.RegisterViewModelManager<IntroSceneRootViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<IntroSceneRootViewModel>());
            Container.RegisterController<IntroSceneRootController>(IntroSceneRootController);
            Container.RegisterViewModelManager<BasePopupUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BasePopupUIViewModel>());
            // BasePopupUIController is registered on its own, separately from
            // IntroSceneRootController, which derives from it.
            Container.RegisterController<BasePopupUIController>(BasePopupUIController);
        }
    }
}
