/*
 * Registers the object system's controllers and their view model managers with the dependency
 * container. Each of the nine controllers sits behind a property that uses an injected instance
 * when one was set. Otherwise the property creates one from the container on first read and caches
 * it in a private field. Load reads each property in turn, so every controller exists by then, and
 * registers it right after a fresh view model manager for its view model type.
 */
namespace Welravia
{
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using uFrame.MVVM;


    public partial class ObjectSystemLoaderBase : SystemLoader
    {
        
        /// <summary>
        /// Cached controller instances; each stays null until injected or first read through its
        /// property.
        /// </summary>
        private BaseEventTileController _BaseEventTileController;
        
        private BasePortalController _BasePortalController;
        
        private BaseItemController _BaseItemController;
        
        private BaseInteractableItemController _BaseInteractableItemController;
        
        private BaseCharacterController _BaseCharacterController;
        
        private BaseNonInteractableItemController _BaseNonInteractableItemController;
        
        private BaseNPCController _BaseNPCController;
        
        private BasePlayerController _BasePlayerController;
        
        private BaseObjectController _BaseObjectController;
        
		
        /// <summary>
        /// Marked for injection, so the container can assign this property; the getter only creates
        /// an instance when nothing was assigned.
        /// </summary>
        [Inject]
        public virtual BaseEventTileController BaseEventTileController
        {
            get
            {
                // Lazy creation: the first read builds the controller through the container, and
                // later reads return the same object.
                if ((_BaseEventTileController == null))
                {
                    _BaseEventTileController = (Container.CreateInstance(typeof(BaseEventTileController), null) as BaseEventTileController);
                }
                return _BaseEventTileController;
            }
            // Assigning null makes the next read create a new controller.
            set
            {
                this._BaseEventTileController = value;
            }
        }
        
		
        /// <summary>
        /// Supplies the portal controller, whose SetupObject tags portals and builds their
        /// next-level lists.
        /// </summary>
        [Inject]
        public virtual BasePortalController BasePortalController
        {
            get
            {
                if ((_BasePortalController == null))
                {
                    _BasePortalController = (Container.CreateInstance(typeof(BasePortalController), null) as BasePortalController);
                }
                return _BasePortalController;
            }
            set
            {
                this._BasePortalController = value;
            }
        }
        
		
        /// <summary>
        /// Supplies the item controller used to tag item view models.
        /// </summary>
        [Inject]
        public virtual BaseItemController BaseItemController
        {
            get
            {
                if ((_BaseItemController == null))
                {
                    _BaseItemController = (Container.CreateInstance(typeof(BaseItemController), null) as BaseItemController);
                }
                return _BaseItemController;
            }
            set
            {
                this._BaseItemController = value;
            }
        }
        
		
        /// <summary>
        /// Supplies the interactable item controller; its own class body adds nothing to its base.
        /// </summary>
        [Inject]
        public virtual BaseInteractableItemController BaseInteractableItemController
        {
            get
            {
                if ((_BaseInteractableItemController == null))
                {
                    _BaseInteractableItemController = (Container.CreateInstance(typeof(BaseInteractableItemController), null) as BaseInteractableItemController);
                }
                return _BaseInteractableItemController;
            }
            set
            {
                this._BaseInteractableItemController = value;
            }
        }
        
		
        /// <summary>
        /// Cached in its own field apart from the player controller, which derives from this type;
        /// when both are lazily created they are distinct objects.
        /// </summary>
        [Inject]
        public virtual BaseCharacterController BaseCharacterController
        {
            get
            {
                if ((_BaseCharacterController == null))
                {
                    _BaseCharacterController = (Container.CreateInstance(typeof(BaseCharacterController), null) as BaseCharacterController);
                }
                return _BaseCharacterController;
            }
            set
            {
                this._BaseCharacterController = value;
            }
        }
        
		
        /// <summary>
        /// Follows the same inject-or-create rule as the other controller properties.
        /// </summary>
        [Inject]
        public virtual BaseNonInteractableItemController BaseNonInteractableItemController
        {
            get
            {
                if ((_BaseNonInteractableItemController == null))
                {
                    _BaseNonInteractableItemController = (Container.CreateInstance(typeof(BaseNonInteractableItemController), null) as BaseNonInteractableItemController);
                }
                return _BaseNonInteractableItemController;
            }
            set
            {
                this._BaseNonInteractableItemController = value;
            }
        }
        
		
        /// <summary>
        /// Same lazy rule; the NPC controller class itself adds nothing to its base.
        /// </summary>
        [Inject]
        public virtual BaseNPCController BaseNPCController
        {
            get
            {
                if ((_BaseNPCController == null))
                {
                    _BaseNPCController = (Container.CreateInstance(typeof(BaseNPCController), null) as BaseNPCController);
                }
                return _BaseNPCController;
            }
            set
            {
                this._BaseNPCController = value;
            }
        }
        
		
        /// <summary>
        /// Supplies the player controller that handles character switching and publishes the change
        /// event.
        /// </summary>
        [Inject]
        public virtual BasePlayerController BasePlayerController
        {
            get
            {
                if ((_BasePlayerController == null))
                {
                    _BasePlayerController = (Container.CreateInstance(typeof(BasePlayerController), null) as BasePlayerController);
                }
                return _BasePlayerController;
            }
            set
            {
                this._BasePlayerController = value;
            }
        }
        
		
        /// <summary>
        /// Supplies the controller for plain object view models; the portal controller derives from
        /// this type but is cached separately.
        /// </summary>
        [Inject]
        public virtual BaseObjectController BaseObjectController
        {
            get
            {
                if ((_BaseObjectController == null))
                {
                    _BaseObjectController = (Container.CreateInstance(typeof(BaseObjectController), null) as BaseObjectController);
                }
                return _BaseObjectController;
            }
            set
            {
                this._BaseObjectController = value;
            }
        }
        /// <summary>
        /// Within each pair the manager is registered before the controller; reading each property
        /// here creates any controller not injected earlier.
        /// </summary>
        public override void Load()
        {
            // Each view model type gets its own new manager, into which the matching controller
            // base adds view models during Initialize, as the player and portal bases do.
            Container.RegisterViewModelManager<BaseEventTileViewModel>(new ViewModelManager<BaseEventTileViewModel>());
            // Registers the cached or newly created controller instance, so later lookups share
            // the object this loader holds.
            Container.RegisterController<BaseEventTileController>(this.BaseEventTileController);
            Container.RegisterViewModelManager<BasePortalViewModel>(new ViewModelManager<BasePortalViewModel>());
            Container.RegisterController<BasePortalController>(this.BasePortalController);
            Container.RegisterViewModelManager<BaseItemViewModel>(new ViewModelManager<BaseItemViewModel>());
            Container.RegisterController<BaseItemController>(this.BaseItemController);
            Container.RegisterViewModelManager<BaseInteractableItemViewModel>(new ViewModelManager<BaseInteractableItemViewModel>());
            Container.RegisterController<BaseInteractableItemController>(this.BaseInteractableItemController);
            Container.RegisterViewModelManager<BaseCharacterViewModel>(new ViewModelManager<BaseCharacterViewModel>());
            Container.RegisterController<BaseCharacterController>(this.BaseCharacterController);
            Container.RegisterViewModelManager<BaseNonInteractableItemViewModel>(new ViewModelManager<BaseNonInteractableItemViewModel>());
            Container.RegisterController<BaseNonInteractableItemController>(this.BaseNonInteractableItemController);
            Container.RegisterViewModelManager<BaseNPCViewModel>(new ViewModelManager<BaseNPCViewModel>());
            Container.RegisterController<BaseNPCController>(this.BaseNPCController);
            Container.RegisterViewModelManager<BasePlayerViewModel>(new ViewModelManager<BasePlayerViewModel>());
            Container.RegisterController<BasePlayerController>(this.BasePlayerController);
            Container.RegisterViewModelManager<BaseObjectViewModel>(new ViewModelManager<BaseObjectViewModel>());
            // The object controller is registered last, after the portal controller that derives
            // from it.
            Container.RegisterController<BaseObjectController>(this.BaseObjectController);
        }
    }
}
