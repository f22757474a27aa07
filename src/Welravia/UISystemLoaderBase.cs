/*
 * Registers the UI layer with the uFrame container: for each of eleven screens it pairs a
 * ViewModelManager for the view model type with the matching controller. Each controller is
 * reachable through an [Inject] property whose getter builds an instance from the container on
 * first read if nothing was assigned. So Load works whether or not injection supplied them. Load
 * must run with Container already set, since both the getters and the registrations go through it.
 */
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;


namespace Welravia
{
    /// <summary>
    /// Extends SystemLoader; UISystemLoader overrides Load and calls back into this one.
    /// </summary>
    public class UISystemLoaderBase : SystemLoader
    {
        /// <summary>
        /// Backing fields for the controllers; null until injected, assigned or lazily created.
        /// </summary>
        private BaseIllustItemController _BaseIllustItemController;
        private BaseStoryReviewUIController _BaseStoryReviewUIController;
        private BaseModalPopupUIController _BaseModalPopupUIController;
        private BaseGameMessagePieceController _BaseGameMessagePieceController;
        private BaseSystemMessageUIController _BaseSystemMessageUIController;
        private BasePopupUIController _BasePopupUIController;
        private BaseGameMessageUIController _BaseGameMessageUIController;
        private BaseUIController _BaseUIController;
        private BaseCreditUIController _BaseCreditUIController;
        private BaseLanguageUIController _BaseLanguageUIController;
        private BaseIllustGalleryUIController _BaseIllustGalleryUIController;

        /// <summary>
        /// [Inject] allows the container to set this through the setter; the getter falls back to
        /// creating one.
        /// </summary>
        [Inject]
        public  virtual BaseIllustItemController BaseIllustItemController
        {
            get
            {
                if(_BaseIllustItemController == null)
                {
                   // CreateInstance returns object; the as cast gives null for another type, in
                   // which case the next read tries again.
                   _BaseIllustItemController = this.Container.CreateInstance(typeof(BaseIllustItemController)) as BaseIllustItemController;
                }
                return _BaseIllustItemController;
            }
            // A value set here replaces any lazily created instance, and setting null makes the
            // next read create a fresh one.
            set
            {
                _BaseIllustItemController = value;
            }
     
        }
        /// <summary>
        /// Same lazy pattern, paired in Load with the story-review view model manager.
        /// </summary>
        [Inject]
        public  virtual BaseStoryReviewUIController BaseStoryReviewUIController
        {
            get
            {
                if(_BaseStoryReviewUIController == null)
                {
                   _BaseStoryReviewUIController = this.Container.CreateInstance(typeof(BaseStoryReviewUIController)) as BaseStoryReviewUIController;
                }
                return _BaseStoryReviewUIController;
            }
            set
            {
                _BaseStoryReviewUIController = value;
            }
     
        }
        /// <summary>
        /// Same lazy pattern for the modal popup controller.
        /// </summary>
        [Inject]
        public  virtual BaseModalPopupUIController BaseModalPopupUIController
        {
            get
            {
                if(_BaseModalPopupUIController == null)
                {
                   _BaseModalPopupUIController = this.Container.CreateInstance(typeof(BaseModalPopupUIController)) as BaseModalPopupUIController;
                }
                return _BaseModalPopupUIController;
            }
            set
            {
                _BaseModalPopupUIController = value;
            }
     
        }
        /// <summary>
        /// Controller for message pieces, registered next to the BaseGameMessagePieceViewModel
        /// manager.
        /// </summary>
        [Inject]
        public  virtual BaseGameMessagePieceController BaseGameMessagePieceController
        {
            get
            {
                if(_BaseGameMessagePieceController == null)
                {
                   _BaseGameMessagePieceController = this.Container.CreateInstance(typeof(BaseGameMessagePieceController)) as BaseGameMessagePieceController;
                }
                return _BaseGameMessagePieceController;
            }
            set
            {
                _BaseGameMessagePieceController = value;
            }
     
        }
        /// <summary>
        /// Same lazy pattern for the system-message controller.
        /// </summary>
        [Inject]
        public  virtual BaseSystemMessageUIController BaseSystemMessageUIController
        {
            get
            {
                if(_BaseSystemMessageUIController == null)
                {
                   _BaseSystemMessageUIController = this.Container.CreateInstance(typeof(BaseSystemMessageUIController)) as BaseSystemMessageUIController;
                }
                return _BaseSystemMessageUIController;
            }
            set
            {
                _BaseSystemMessageUIController = value;
            }
     
        }
        /// <summary>
        /// Controller for the generic popup; registered alongside BasePopupUIViewModel, which the
        /// credit view model extends.
        /// </summary>
        [Inject]
        public  virtual BasePopupUIController BasePopupUIController
        {
            get
            {
                if(_BasePopupUIController == null)
                {
                   _BasePopupUIController = this.Container.CreateInstance(typeof(BasePopupUIController)) as BasePopupUIController;
                }
                return _BasePopupUIController;
            }
            set
            {
                _BasePopupUIController = value;
            }
     
        }
        /// <summary>
        /// Same lazy pattern for the game-message screen controller.
        /// </summary>
        [Inject]
        public  virtual BaseGameMessageUIController BaseGameMessageUIController
        {
            get
            {
                if(_BaseGameMessageUIController == null)
                {
                   _BaseGameMessageUIController = this.Container.CreateInstance(typeof(BaseGameMessageUIController)) as BaseGameMessageUIController;
                }
                return _BaseGameMessageUIController;
            }
            set
            {
                _BaseGameMessageUIController = value;
            }
     
        }
        /// <summary>
        /// Controller for the general UI view model, built lazily like the others.
        /// </summary>
        [Inject]
        public  virtual BaseUIController BaseUIController
        {
            get
            {
                if(_BaseUIController == null)
                {
                   _BaseUIController = this.Container.CreateInstance(typeof(BaseUIController)) as BaseUIController;
                }
                return _BaseUIController;
            }
            set
            {
                _BaseUIController = value;
            }
     
        }
        /// <summary>
        /// Credit screen controller, paired in Load with the BaseCreditUIViewModel manager.
        /// </summary>
        [Inject]
        public  virtual BaseCreditUIController BaseCreditUIController
        {
            get
            {
                if(_BaseCreditUIController == null)
                {
                   _BaseCreditUIController = this.Container.CreateInstance(typeof(BaseCreditUIController)) as BaseCreditUIController;
                }
                return _BaseCreditUIController;
            }
            set
            {
                _BaseCreditUIController = value;
            }
     
        }
        /// <summary>
        /// Same lazy pattern for the language UI controller.
        /// </summary>
        [Inject]
        public  virtual BaseLanguageUIController BaseLanguageUIController
        {
            get
            {
                if(_BaseLanguageUIController == null)
                {
                   _BaseLanguageUIController = this.Container.CreateInstance(typeof(BaseLanguageUIController)) as BaseLanguageUIController;
                }
                return _BaseLanguageUIController;
            }
            set
            {
                _BaseLanguageUIController = value;
            }
     
        }
        /// <summary>
        /// Same lazy pattern for the IllustGallery UI controller.
        /// </summary>
        [Inject]
        public  virtual BaseIllustGalleryUIController BaseIllustGalleryUIController
        {
            get
            {
                if(_BaseIllustGalleryUIController == null)
                {
                   _BaseIllustGalleryUIController = this.Container.CreateInstance(typeof(BaseIllustGalleryUIController)) as BaseIllustGalleryUIController;
                }
                return _BaseIllustGalleryUIController;
            }
            set
            {
                _BaseIllustGalleryUIController = value;
            }
     
        }     
        /// <summary>
        /// Each pair registers a fresh ViewModelManager for the view model type, then the
        /// controller. Reading the property here is what triggers lazy creation when no controller
        /// was injected. Each call to Load creates new managers.
        /// </summary>
        public override void Load()
        {
           this.Container.RegisterViewModelManager<BaseIllustItemViewModel>(new ViewModelManager<BaseIllustItemViewModel>());
            // Passing the property rather than the field makes sure an instance exists before
            // registration.
            this.Container.RegisterController<BaseIllustItemController>(this.BaseIllustItemController);
           this.Container.RegisterViewModelManager<BaseStoryReviewUIViewModel>(new ViewModelManager<BaseStoryReviewUIViewModel>());
            this.Container.RegisterController<BaseStoryReviewUIController>(this.BaseStoryReviewUIController);
           this.Container.RegisterViewModelManager<BaseModalPopupUIViewModel>(new ViewModelManager<BaseModalPopupUIViewModel>());
            this.Container.RegisterController<BaseModalPopupUIController>(this.BaseModalPopupUIController);
           this.Container.RegisterViewModelManager<BaseGameMessagePieceViewModel>(new ViewModelManager<BaseGameMessagePieceViewModel>());
            this.Container.RegisterController<BaseGameMessagePieceController>(this.BaseGameMessagePieceController);
           this.Container.RegisterViewModelManager<BaseSystemMessageUIViewModel>(new ViewModelManager<BaseSystemMessageUIViewModel>());
            this.Container.RegisterController<BaseSystemMessageUIController>(this.BaseSystemMessageUIController);
           // BasePopupUIViewModel gets its own manager even though the credit view model derives
           // from it; the two types are registered separately.
           this.Container.RegisterViewModelManager<BasePopupUIViewModel>(new ViewModelManager<BasePopupUIViewModel>());
            this.Container.RegisterController<BasePopupUIController>(this.BasePopupUIController);
           this.Container.RegisterViewModelManager<BaseGameMessageUIViewModel>(new ViewModelManager<BaseGameMessageUIViewModel>());
            this.Container.RegisterController<BaseGameMessageUIController>(this.BaseGameMessageUIController);
           this.Container.RegisterViewModelManager<BaseUIViewModel>(new ViewModelManager<BaseUIViewModel>());
            this.Container.RegisterController<BaseUIController>(this.BaseUIController);
           // The credit manager is typed to the concrete BaseCreditUIViewModel, not its generated
           // base.
           this.Container.RegisterViewModelManager<BaseCreditUIViewModel>(new ViewModelManager<BaseCreditUIViewModel>());
            this.Container.RegisterController<BaseCreditUIController>(this.BaseCreditUIController);
           this.Container.RegisterViewModelManager<BaseLanguageUIViewModel>(new ViewModelManager<BaseLanguageUIViewModel>());
            this.Container.RegisterController<BaseLanguageUIController>(this.BaseLanguageUIController);
           // Last pair; an added screen needs both a manager line and a controller line like
           // these.
           this.Container.RegisterViewModelManager<BaseIllustGalleryUIViewModel>(new ViewModelManager<BaseIllustGalleryUIViewModel>());
            this.Container.RegisterController<BaseIllustGalleryUIController>(this.BaseIllustGalleryUIController);
        }
     
    }
}
