/*
 * Registers one controller and one view-model manager for every interface screen and element, plus
 * a single shared cloud-service view model. Each controller sits behind a lazily filled,
 * overridable property: the getter builds the instance through the container on first read, unless
 * injection or a caller has already supplied one. Load walks the screens in pairs. For each
 * view-model type it registers a fresh ViewModelManager, then the controller read from its
 * property. Last, it registers the cloud-service view model under the identifier "CloudServiceUI",
 * after that type's manager and controller are already in place.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;

namespace Welravia {
    /// <summary>
    /// Every property below is virtual, so a subclass can override one to hand Load a different
    /// controller or view model. Load reads the properties rather than the fields, so an override
    /// is what ends up registered.
    /// </summary>
    public class Jekyll_UISystemLoaderBase : SystemLoader
    {
		 /// <summary>
		 /// Cache for the single CloudServiceUIViewModel. It stays null until the CloudServiceUI
		 /// getter first runs.
		 /// </summary>
		 private CloudServiceUIViewModel _CloudServiceUI;
		 /// <summary>
		 /// The same identifier string appears here, in the CreateViewModel call and in the
		 /// RegisterViewModel call at the end of Load. All three must stay identical so that a
		 /// lookup by "CloudServiceUI" finds the instance this property creates.
		 /// </summary>
		 [uFrame.IOC.Inject("CloudServiceUI")]
		 public virtual CloudServiceUIViewModel CloudServiceUI
		 {
			 get
			 {
			     // Only the first read creates the view model. Every later read returns the cached
			     // instance, so Load registers exactly the object this property hands out.
			     if (_CloudServiceUI == null)
			     {
			        // CreateViewModel is given the same identifier the instance will be registered
			        // under. There is no setter and the field is private, so this is the only
			        // place it is ever assigned.
			        _CloudServiceUI = this.CreateViewModel<CloudServiceUIViewModel>("CloudServiceUI");
			     }
			     return _CloudServiceUI;
			 }
		 }
            /// <summary>
            /// Backing cache for the controller. Null means not yet created, and the getter treats
            /// that as the signal to build one.
            /// </summary>
            private CurrencyUIController _CurrencyUIController;
            /// <summary>
            /// Inject lets the container assign this property when it injects into the loader. An
            /// assigned instance is kept, because the getter only creates a controller while the
            /// field is still null.
            /// </summary>
            [uFrame.IOC.Inject]
            public virtual CurrencyUIController CurrencyUIController
            {
             	get
             	{
             	     // On the first read, usually from Load, the controller is built once and then
             	     // reused on every later read.
             	     if (_CurrencyUIController == null)
             	     {
             	         // CreateInstance asks the container to build the controller instead of
             	         // calling a constructor directly. The as cast yields null for an object
             	         // of another type, which would leave the field null so the next read
             	         // tries again.
             	         _CurrencyUIController = Container.CreateInstance(typeof(CurrencyUIController)) as CurrencyUIController;
             	     }
             	     return _CurrencyUIController;
             	}
             	// Assigning here replaces the cached controller, and Load registers that
             	// replacement if the assignment comes first. Assigning null makes the next read
             	// create a new one through the container.
             	set
             	{
             	     _CurrencyUIController = value;
             	}
            }
            /// <summary>
            /// Same lazy pattern as CurrencyUIController. Load registers it right after a new
            /// ViewModelManager&lt;MinigameUIViewModel&gt;. It is distinct from
            /// TouchMinigameUIController and ReadLetterMinigameUIController, which get their own
            /// instances and managers.
            /// </summary>
            private MinigameUIController _MinigameUIController;
            [uFrame.IOC.Inject]
            public virtual MinigameUIController MinigameUIController
            {
             	get
             	{
             	     if (_MinigameUIController == null)
             	     {
             	         _MinigameUIController = Container.CreateInstance(typeof(MinigameUIController)) as MinigameUIController;
             	     }
             	     return _MinigameUIController;
             	}
             	set
             	{
             	     _MinigameUIController = value;
             	}
            }
            /// <summary>
            /// Paired in Load with CharacterInfoViewModel. CharacterInfoUIController further down
            /// is a separate property, with its own instance and its own manager for
            /// CharacterInfoUIViewModel.
            /// </summary>
            private CharacterInfoController _CharacterInfoController;
            [uFrame.IOC.Inject]
            public virtual CharacterInfoController CharacterInfoController
            {
             	get
             	{
             	     if (_CharacterInfoController == null)
             	     {
             	         _CharacterInfoController = Container.CreateInstance(typeof(CharacterInfoController)) as CharacterInfoController;
             	     }
             	     return _CharacterInfoController;
             	}
             	set
             	{
             	     _CharacterInfoController = value;
             	}
            }
            /// <summary>
            /// Created on first read like the others, and registered after the manager for
            /// PauseUIViewModel. Setting it before Load runs is how a replacement gets registered,
            /// since Load reads the property, not the field.
            /// </summary>
            private PauseUIController _PauseUIController;
            [uFrame.IOC.Inject]
            public virtual PauseUIController PauseUIController
            {
             	get
             	{
             	     if (_PauseUIController == null)
             	     {
             	         _PauseUIController = Container.CreateInstance(typeof(PauseUIController)) as PauseUIController;
             	     }
             	     return _PauseUIController;
             	}
             	set
             	{
             	     _PauseUIController = value;
             	}
            }
            /// <summary>
            /// Registered as its own controller, with a manager for BasePopupUIViewModel. The
            /// container receives exactly the instance this getter returns.
            /// </summary>
            private BasePopupUIController _BasePopupUIController;
            [uFrame.IOC.Inject]
            public virtual BasePopupUIController BasePopupUIController
            {
             	get
             	{
             	     if (_BasePopupUIController == null)
             	     {
             	         _BasePopupUIController = Container.CreateInstance(typeof(BasePopupUIController)) as BasePopupUIController;
             	     }
             	     return _BasePopupUIController;
             	}
             	set
             	{
             	     _BasePopupUIController = value;
             	}
            }
            /// <summary>
            /// Load registers this and StoryReviewUIController as separate instances. Each follows
            /// the manager for its own view-model type: BaseStoryReviewUIViewModel and
            /// StoryReviewUIViewModel.
            /// </summary>
            private BaseStoryReviewUIController _BaseStoryReviewUIController;
            [uFrame.IOC.Inject]
            public virtual BaseStoryReviewUIController BaseStoryReviewUIController
            {
             	get
             	{
             	     if (_BaseStoryReviewUIController == null)
             	     {
             	         _BaseStoryReviewUIController = Container.CreateInstance(typeof(BaseStoryReviewUIController)) as BaseStoryReviewUIController;
             	     }
             	     return _BaseStoryReviewUIController;
             	}
             	set
             	{
             	     _BaseStoryReviewUIController = value;
             	}
            }
            /// <summary>
            /// One of four message-related controllers, with BaseGameMessageUIController,
            /// GameMessagePieceController and BaseGameMessagePieceController. Each has its own
            /// lazily created instance and its own manager in Load.
            /// </summary>
            private GameMessageUIController _GameMessageUIController;
            [uFrame.IOC.Inject]
            public virtual GameMessageUIController GameMessageUIController
            {
             	get
             	{
             	     if (_GameMessageUIController == null)
             	     {
             	         _GameMessageUIController = Container.CreateInstance(typeof(GameMessageUIController)) as GameMessageUIController;
             	     }
             	     return _GameMessageUIController;
             	}
             	set
             	{
             	     _GameMessageUIController = value;
             	}
            }
            /// <summary>
            /// Lazy like the rest. Because of the null check, a value supplied through Inject or
            /// the setter before Load is what Load registers; a new controller is built only when
            /// nothing was supplied.
            /// </summary>
            private PromotionUIController _PromotionUIController;
            [uFrame.IOC.Inject]
            public virtual PromotionUIController PromotionUIController
            {
             	get
             	{
             	     if (_PromotionUIController == null)
             	     {
             	         _PromotionUIController = Container.CreateInstance(typeof(PromotionUIController)) as PromotionUIController;
             	     }
             	     return _PromotionUIController;
             	}
             	set
             	{
             	     _PromotionUIController = value;
             	}
            }
            /// <summary>
            /// Registered separately from IllustGalleryUIController, with managers for
            /// BaseIllustGalleryUIViewModel and IllustGalleryUIViewModel respectively.
            /// </summary>
            private BaseIllustGalleryUIController _BaseIllustGalleryUIController;
            [uFrame.IOC.Inject]
            public virtual BaseIllustGalleryUIController BaseIllustGalleryUIController
            {
             	get
             	{
             	     if (_BaseIllustGalleryUIController == null)
             	     {
             	         _BaseIllustGalleryUIController = Container.CreateInstance(typeof(BaseIllustGalleryUIController)) as BaseIllustGalleryUIController;
             	     }
             	     return _BaseIllustGalleryUIController;
             	}
             	set
             	{
             	     _BaseIllustGalleryUIController = value;
             	}
            }
            /// <summary>
            /// Controller for the same view-model type as the CloudServiceUI property. Load
            /// registers that type's manager and this controller before the CloudServiceUI view
            /// model, so both are in place by the time Load reads CloudServiceUI.
            /// </summary>
            private CloudServiceUIController _CloudServiceUIController;
            [uFrame.IOC.Inject]
            public virtual CloudServiceUIController CloudServiceUIController
            {
             	get
             	{
             	     if (_CloudServiceUIController == null)
             	     {
             	         _CloudServiceUIController = Container.CreateInstance(typeof(CloudServiceUIController)) as CloudServiceUIController;
             	     }
             	     return _CloudServiceUIController;
             	}
             	set
             	{
             	     _CloudServiceUIController = value;
             	}
            }
            /// <summary>
            /// Built on first read and held in the field from then on. Load pairs it with a new
            /// ViewModelManager&lt;MenuBarUIViewModel&gt;.
            /// </summary>
            private MenuBarUIController _MenuBarUIController;
            [uFrame.IOC.Inject]
            public virtual MenuBarUIController MenuBarUIController
            {
             	get
             	{
             	     if (_MenuBarUIController == null)
             	     {
             	         _MenuBarUIController = Container.CreateInstance(typeof(MenuBarUIController)) as MenuBarUIController;
             	     }
             	     return _MenuBarUIController;
             	}
             	set
             	{
             	     _MenuBarUIController = value;
             	}
            }
            /// <summary>
            /// The setter lets code swap in another SettingsUIController before Load. An assignment
            /// after Load only changes what this property returns; the container keeps the instance
            /// it already registered.
            /// </summary>
            private SettingsUIController _SettingsUIController;
            [uFrame.IOC.Inject]
            public virtual SettingsUIController SettingsUIController
            {
             	get
             	{
             	     if (_SettingsUIController == null)
             	     {
             	         _SettingsUIController = Container.CreateInstance(typeof(SettingsUIController)) as SettingsUIController;
             	     }
             	     return _SettingsUIController;
             	}
             	set
             	{
             	     _SettingsUIController = value;
             	}
            }
            /// <summary>
            /// Paired with BaseGameMessageUIViewModel in Load. It is kept separate from
            /// GameMessageUIController, and each gets its own instance.
            /// </summary>
            private BaseGameMessageUIController _BaseGameMessageUIController;
            [uFrame.IOC.Inject]
            public virtual BaseGameMessageUIController BaseGameMessageUIController
            {
             	get
             	{
             	     if (_BaseGameMessageUIController == null)
             	     {
             	         _BaseGameMessageUIController = Container.CreateInstance(typeof(BaseGameMessageUIController)) as BaseGameMessageUIController;
             	     }
             	     return _BaseGameMessageUIController;
             	}
             	set
             	{
             	     _BaseGameMessageUIController = value;
             	}
            }
            /// <summary>
            /// Load registers a single instance of it, created here on first read, right after the
            /// manager for GameMessagePieceViewModel.
            /// </summary>
            private GameMessagePieceController _GameMessagePieceController;
            [uFrame.IOC.Inject]
            public virtual GameMessagePieceController GameMessagePieceController
            {
             	get
             	{
             	     if (_GameMessagePieceController == null)
             	     {
             	         _GameMessagePieceController = Container.CreateInstance(typeof(GameMessagePieceController)) as GameMessagePieceController;
             	     }
             	     return _GameMessagePieceController;
             	}
             	set
             	{
             	     _GameMessagePieceController = value;
             	}
            }
            /// <summary>
            /// AchievementItemController, handled near the end of Load with its own manager for
            /// AchievementItemViewModel, is a separate property. The two never share an instance.
            /// </summary>
            private AchievementUIController _AchievementUIController;
            [uFrame.IOC.Inject]
            public virtual AchievementUIController AchievementUIController
            {
             	get
             	{
             	     if (_AchievementUIController == null)
             	     {
             	         _AchievementUIController = Container.CreateInstance(typeof(AchievementUIController)) as AchievementUIController;
             	     }
             	     return _AchievementUIController;
             	}
             	set
             	{
             	     _AchievementUIController = value;
             	}
            }
            /// <summary>
            /// Same pattern as the others. Load registers it after the manager for
            /// LetterCursorViewModel.
            /// </summary>
            private LetterCursorController _LetterCursorController;
            [uFrame.IOC.Inject]
            public virtual LetterCursorController LetterCursorController
            {
             	get
             	{
             	     if (_LetterCursorController == null)
             	     {
             	         _LetterCursorController = Container.CreateInstance(typeof(LetterCursorController)) as LetterCursorController;
             	     }
             	     return _LetterCursorController;
             	}
             	set
             	{
             	     _LetterCursorController = value;
             	}
            }
            /// <summary>
            /// Lazily created through the container on first read, and paired in Load with
            /// KeywordBarViewModel.
            /// </summary>
            private KeywordBarController _KeywordBarController;
            [uFrame.IOC.Inject]
            public virtual KeywordBarController KeywordBarController
            {
             	get
             	{
             	     if (_KeywordBarController == null)
             	     {
             	         _KeywordBarController = Container.CreateInstance(typeof(KeywordBarController)) as KeywordBarController;
             	     }
             	     return _KeywordBarController;
             	}
             	set
             	{
             	     _KeywordBarController = value;
             	}
            }
            /// <summary>
            /// Paired with GameHUDUIViewModel. If Inject or the setter has already supplied an
            /// instance, this getter never calls CreateInstance.
            /// </summary>
            private GameHUDUIController _GameHUDUIController;
            [uFrame.IOC.Inject]
            public virtual GameHUDUIController GameHUDUIController
            {
             	get
             	{
             	     if (_GameHUDUIController == null)
             	     {
             	         _GameHUDUIController = Container.CreateInstance(typeof(GameHUDUIController)) as GameHUDUIController;
             	     }
             	     return _GameHUDUIController;
             	}
             	set
             	{
             	     _GameHUDUIController = value;
             	}
            }
            /// <summary>
            /// The gallery controller without the Base prefix. BaseIllustGalleryUIController is
            /// registered separately, with its own manager.
            /// </summary>
            private IllustGalleryUIController _IllustGalleryUIController;
            [uFrame.IOC.Inject]
            public virtual IllustGalleryUIController IllustGalleryUIController
            {
             	get
             	{
             	     if (_IllustGalleryUIController == null)
             	     {
             	         _IllustGalleryUIController = Container.CreateInstance(typeof(IllustGalleryUIController)) as IllustGalleryUIController;
             	     }
             	     return _IllustGalleryUIController;
             	}
             	set
             	{
             	     _IllustGalleryUIController = value;
             	}
            }
            /// <summary>
            /// Lazy, overridable controller, registered after a new
            /// ViewModelManager&lt;QTESwipeUIViewModel&gt;.
            /// </summary>
            private QTESwipeUIController _QTESwipeUIController;
            [uFrame.IOC.Inject]
            public virtual QTESwipeUIController QTESwipeUIController
            {
             	get
             	{
             	     if (_QTESwipeUIController == null)
             	     {
             	         _QTESwipeUIController = Container.CreateInstance(typeof(QTESwipeUIController)) as QTESwipeUIController;
             	     }
             	     return _QTESwipeUIController;
             	}
             	set
             	{
             	     _QTESwipeUIController = value;
             	}
            }
            /// <summary>
            /// Controller for RelationTargetViewModel, the same type SetRelationInfoVerifiedCommand
            /// carries as its Argument. Load registers that type's manager and this controller one
            /// after the other.
            /// </summary>
            private RelationTargetController _RelationTargetController;
            [uFrame.IOC.Inject]
            public virtual RelationTargetController RelationTargetController
            {
             	get
             	{
             	     if (_RelationTargetController == null)
             	     {
             	         _RelationTargetController = Container.CreateInstance(typeof(RelationTargetController)) as RelationTargetController;
             	     }
             	     return _RelationTargetController;
             	}
             	set
             	{
             	     _RelationTargetController = value;
             	}
            }
            /// <summary>
            /// Registered separately from BaseStoryReviewUIController, with a manager for
            /// StoryReviewUIViewModel.
            /// </summary>
            private StoryReviewUIController _StoryReviewUIController;
            [uFrame.IOC.Inject]
            public virtual StoryReviewUIController StoryReviewUIController
            {
             	get
             	{
             	     if (_StoryReviewUIController == null)
             	     {
             	         _StoryReviewUIController = Container.CreateInstance(typeof(StoryReviewUIController)) as StoryReviewUIController;
             	     }
             	     return _StoryReviewUIController;
             	}
             	set
             	{
             	     _StoryReviewUIController = value;
             	}
            }
            /// <summary>
            /// Not the same object as CharacterInfoController. This one is paired with
            /// CharacterInfoUIViewModel.
            /// </summary>
            private CharacterInfoUIController _CharacterInfoUIController;
            [uFrame.IOC.Inject]
            public virtual CharacterInfoUIController CharacterInfoUIController
            {
             	get
             	{
             	     if (_CharacterInfoUIController == null)
             	     {
             	         _CharacterInfoUIController = Container.CreateInstance(typeof(CharacterInfoUIController)) as CharacterInfoUIController;
             	     }
             	     return _CharacterInfoUIController;
             	}
             	set
             	{
             	     _CharacterInfoUIController = value;
             	}
            }
            /// <summary>
            /// Registered like any other screen controller, with a manager for BaseUIViewModel.
            /// Load gives it no special place in the order.
            /// </summary>
            private BaseUIController _BaseUIController;
            [uFrame.IOC.Inject]
            public virtual BaseUIController BaseUIController
            {
             	get
             	{
             	     if (_BaseUIController == null)
             	     {
             	         _BaseUIController = Container.CreateInstance(typeof(BaseUIController)) as BaseUIController;
             	     }
             	     return _BaseUIController;
             	}
             	set
             	{
             	     _BaseUIController = value;
             	}
            }
            /// <summary>
            /// Paired with LondonJournalViewModel. LondonJournalItemController further down gets
            /// its own instance and a manager for LondonJournalItemViewModel.
            /// </summary>
            private LondonJournalController _LondonJournalController;
            [uFrame.IOC.Inject]
            public virtual LondonJournalController LondonJournalController
            {
             	get
             	{
             	     if (_LondonJournalController == null)
             	     {
             	         _LondonJournalController = Container.CreateInstance(typeof(LondonJournalController)) as LondonJournalController;
             	     }
             	     return _LondonJournalController;
             	}
             	set
             	{
             	     _LondonJournalController = value;
             	}
            }
            /// <summary>
            /// Paired with TutorialUIViewModel. TutorialItemController is registered separately,
            /// with TutorialItemViewModel.
            /// </summary>
            private TutorialUIController _TutorialUIController;
            [uFrame.IOC.Inject]
            public virtual TutorialUIController TutorialUIController
            {
             	get
             	{
             	     if (_TutorialUIController == null)
             	     {
             	         _TutorialUIController = Container.CreateInstance(typeof(TutorialUIController)) as TutorialUIController;
             	     }
             	     return _TutorialUIController;
             	}
             	set
             	{
             	     _TutorialUIController = value;
             	}
            }
            /// <summary>
            /// One of three minigame controllers, each created and registered on its own. This one
            /// is paired with TouchMinigameUIViewModel.
            /// </summary>
            private TouchMinigameUIController _TouchMinigameUIController;
            [uFrame.IOC.Inject]
            public virtual TouchMinigameUIController TouchMinigameUIController
            {
             	get
             	{
             	     if (_TouchMinigameUIController == null)
             	     {
             	         _TouchMinigameUIController = Container.CreateInstance(typeof(TouchMinigameUIController)) as TouchMinigameUIController;
             	     }
             	     return _TouchMinigameUIController;
             	}
             	set
             	{
             	     _TouchMinigameUIController = value;
             	}
            }
            /// <summary>
            /// Item-level journal controller, registered after the manager for
            /// LondonJournalItemViewModel.
            /// </summary>
            private LondonJournalItemController _LondonJournalItemController;
            [uFrame.IOC.Inject]
            public virtual LondonJournalItemController LondonJournalItemController
            {
             	get
             	{
             	     if (_LondonJournalItemController == null)
             	     {
             	         _LondonJournalItemController = Container.CreateInstance(typeof(LondonJournalItemController)) as LondonJournalItemController;
             	     }
             	     return _LondonJournalItemController;
             	}
             	set
             	{
             	     _LondonJournalItemController = value;
             	}
            }
            /// <summary>
            /// Lazy controller, paired with HintUIViewModel in Load.
            /// </summary>
            private HintUIController _HintUIController;
            [uFrame.IOC.Inject]
            public virtual HintUIController HintUIController
            {
             	get
             	{
             	     if (_HintUIController == null)
             	     {
             	         _HintUIController = Container.CreateInstance(typeof(HintUIController)) as HintUIController;
             	     }
             	     return _HintUIController;
             	}
             	set
             	{
             	     _HintUIController = value;
             	}
            }
            /// <summary>
            /// Registered apart from GameMessagePieceController, with a manager for
            /// BaseGameMessagePieceViewModel.
            /// </summary>
            private BaseGameMessagePieceController _BaseGameMessagePieceController;
            [uFrame.IOC.Inject]
            public virtual BaseGameMessagePieceController BaseGameMessagePieceController
            {
             	get
             	{
             	     if (_BaseGameMessagePieceController == null)
             	     {
             	         _BaseGameMessagePieceController = Container.CreateInstance(typeof(BaseGameMessagePieceController)) as BaseGameMessagePieceController;
             	     }
             	     return _BaseGameMessagePieceController;
             	}
             	set
             	{
             	     _BaseGameMessagePieceController = value;
             	}
            }
            /// <summary>
            /// Item-level tutorial controller. Load registers it after a manager for
            /// TutorialItemViewModel.
            /// </summary>
            private TutorialItemController _TutorialItemController;
            [uFrame.IOC.Inject]
            public virtual TutorialItemController TutorialItemController
            {
             	get
             	{
             	     if (_TutorialItemController == null)
             	     {
             	         _TutorialItemController = Container.CreateInstance(typeof(TutorialItemController)) as TutorialItemController;
             	     }
             	     return _TutorialItemController;
             	}
             	set
             	{
             	     _TutorialItemController = value;
             	}
            }
            /// <summary>
            /// Registered with the manager for ReadLetterMinigameUIViewModel, separately from the
            /// other two minigame controllers.
            /// </summary>
            private ReadLetterMinigameUIController _ReadLetterMinigameUIController;
            [uFrame.IOC.Inject]
            public virtual ReadLetterMinigameUIController ReadLetterMinigameUIController
            {
             	get
             	{
             	     if (_ReadLetterMinigameUIController == null)
             	     {
             	         _ReadLetterMinigameUIController = Container.CreateInstance(typeof(ReadLetterMinigameUIController)) as ReadLetterMinigameUIController;
             	     }
             	     return _ReadLetterMinigameUIController;
             	}
             	set
             	{
             	     _ReadLetterMinigameUIController = value;
             	}
            }
            /// <summary>
            /// Item-level achievement controller, paired with AchievementItemViewModel.
            /// </summary>
            private AchievementItemController _AchievementItemController;
            [uFrame.IOC.Inject]
            public virtual AchievementItemController AchievementItemController
            {
             	get
             	{
             	     if (_AchievementItemController == null)
             	     {
             	         _AchievementItemController = Container.CreateInstance(typeof(AchievementItemController)) as AchievementItemController;
             	     }
             	     return _AchievementItemController;
             	}
             	set
             	{
             	     _AchievementItemController = value;
             	}
            }
            /// <summary>
            /// The last controller Load registers, after the manager for IAPShopUIViewModel. Only
            /// the CloudServiceUI view model comes after it.
            /// </summary>
            private IAPShopUIController _IAPShopUIController;
            [uFrame.IOC.Inject]
            public virtual IAPShopUIController IAPShopUIController
            {
             	get
             	{
             	     if (_IAPShopUIController == null)
             	     {
             	         _IAPShopUIController = Container.CreateInstance(typeof(IAPShopUIController)) as IAPShopUIController;
             	     }
             	     return _IAPShopUIController;
             	}
             	set
             	{
             	     _IAPShopUIController = value;
             	}
            }
        /// <summary>
        /// Managers are new objects on every call, while controllers come from the cached fields. A
        /// second call would therefore hand the container fresh managers but the same controller
        /// instances.
        /// </summary>
        public override void Load()
        {
            // Reading each controller property in this list is usually what creates that
            // controller. No controller is built for a type until its line here runs, unless
            // something read or assigned it earlier.
            Container.RegisterViewModelManager<CurrencyUIViewModel>(new ViewModelManager<CurrencyUIViewModel>());
            Container.RegisterController<CurrencyUIController>(this.CurrencyUIController);
            Container.RegisterViewModelManager<MinigameUIViewModel>(new ViewModelManager<MinigameUIViewModel>());
            Container.RegisterController<MinigameUIController>(this.MinigameUIController);
            Container.RegisterViewModelManager<CharacterInfoViewModel>(new ViewModelManager<CharacterInfoViewModel>());
            Container.RegisterController<CharacterInfoController>(this.CharacterInfoController);
            Container.RegisterViewModelManager<PauseUIViewModel>(new ViewModelManager<PauseUIViewModel>());
            Container.RegisterController<PauseUIController>(this.PauseUIController);
            Container.RegisterViewModelManager<BasePopupUIViewModel>(new ViewModelManager<BasePopupUIViewModel>());
            Container.RegisterController<BasePopupUIController>(this.BasePopupUIController);
            Container.RegisterViewModelManager<BaseStoryReviewUIViewModel>(new ViewModelManager<BaseStoryReviewUIViewModel>());
            Container.RegisterController<BaseStoryReviewUIController>(this.BaseStoryReviewUIController);
            Container.RegisterViewModelManager<GameMessageUIViewModel>(new ViewModelManager<GameMessageUIViewModel>());
            Container.RegisterController<GameMessageUIController>(this.GameMessageUIController);
            Container.RegisterViewModelManager<PromotionUIViewModel>(new ViewModelManager<PromotionUIViewModel>());
            Container.RegisterController<PromotionUIController>(this.PromotionUIController);
            Container.RegisterViewModelManager<BaseIllustGalleryUIViewModel>(new ViewModelManager<BaseIllustGalleryUIViewModel>());
            Container.RegisterController<BaseIllustGalleryUIController>(this.BaseIllustGalleryUIController);
            Container.RegisterViewModelManager<CloudServiceUIViewModel>(new ViewModelManager<CloudServiceUIViewModel>());
            Container.RegisterController<CloudServiceUIController>(this.CloudServiceUIController);
            Container.RegisterViewModelManager<MenuBarUIViewModel>(new ViewModelManager<MenuBarUIViewModel>());
            Container.RegisterController<MenuBarUIController>(this.MenuBarUIController);
            Container.RegisterViewModelManager<SettingsUIViewModel>(new ViewModelManager<SettingsUIViewModel>());
            Container.RegisterController<SettingsUIController>(this.SettingsUIController);
            Container.RegisterViewModelManager<BaseGameMessageUIViewModel>(new ViewModelManager<BaseGameMessageUIViewModel>());
            Container.RegisterController<BaseGameMessageUIController>(this.BaseGameMessageUIController);
            Container.RegisterViewModelManager<GameMessagePieceViewModel>(new ViewModelManager<GameMessagePieceViewModel>());
            Container.RegisterController<GameMessagePieceController>(this.GameMessagePieceController);
            Container.RegisterViewModelManager<AchievementUIViewModel>(new ViewModelManager<AchievementUIViewModel>());
            Container.RegisterController<AchievementUIController>(this.AchievementUIController);
            Container.RegisterViewModelManager<LetterCursorViewModel>(new ViewModelManager<LetterCursorViewModel>());
            Container.RegisterController<LetterCursorController>(this.LetterCursorController);
            Container.RegisterViewModelManager<KeywordBarViewModel>(new ViewModelManager<KeywordBarViewModel>());
            Container.RegisterController<KeywordBarController>(this.KeywordBarController);
            Container.RegisterViewModelManager<GameHUDUIViewModel>(new ViewModelManager<GameHUDUIViewModel>());
            Container.RegisterController<GameHUDUIController>(this.GameHUDUIController);
            Container.RegisterViewModelManager<IllustGalleryUIViewModel>(new ViewModelManager<IllustGalleryUIViewModel>());
            Container.RegisterController<IllustGalleryUIController>(this.IllustGalleryUIController);
            Container.RegisterViewModelManager<QTESwipeUIViewModel>(new ViewModelManager<QTESwipeUIViewModel>());
            Container.RegisterController<QTESwipeUIController>(this.QTESwipeUIController);
            Container.RegisterViewModelManager<RelationTargetViewModel>(new ViewModelManager<RelationTargetViewModel>());
            Container.RegisterController<RelationTargetController>(this.RelationTargetController);
            Container.RegisterViewModelManager<StoryReviewUIViewModel>(new ViewModelManager<StoryReviewUIViewModel>());
            Container.RegisterController<StoryReviewUIController>(this.StoryReviewUIController);
            Container.RegisterViewModelManager<CharacterInfoUIViewModel>(new ViewModelManager<CharacterInfoUIViewModel>());
            Container.RegisterController<CharacterInfoUIController>(this.CharacterInfoUIController);
            Container.RegisterViewModelManager<BaseUIViewModel>(new ViewModelManager<BaseUIViewModel>());
            Container.RegisterController<BaseUIController>(this.BaseUIController);
            Container.RegisterViewModelManager<LondonJournalViewModel>(new ViewModelManager<LondonJournalViewModel>());
            Container.RegisterController<LondonJournalController>(this.LondonJournalController);
            Container.RegisterViewModelManager<TutorialUIViewModel>(new ViewModelManager<TutorialUIViewModel>());
            Container.RegisterController<TutorialUIController>(this.TutorialUIController);
            Container.RegisterViewModelManager<TouchMinigameUIViewModel>(new ViewModelManager<TouchMinigameUIViewModel>());
            Container.RegisterController<TouchMinigameUIController>(this.TouchMinigameUIController);
            Container.RegisterViewModelManager<LondonJournalItemViewModel>(new ViewModelManager<LondonJournalItemViewModel>());
            Container.RegisterController<LondonJournalItemController>(this.LondonJournalItemController);
            Container.RegisterViewModelManager<HintUIViewModel>(new ViewModelManager<HintUIViewModel>());
            Container.RegisterController<HintUIController>(this.HintUIController);
            Container.RegisterViewModelManager<BaseGameMessagePieceViewModel>(new ViewModelManager<BaseGameMessagePieceViewModel>());
            Container.RegisterController<BaseGameMessagePieceController>(this.BaseGameMessagePieceController);
            Container.RegisterViewModelManager<TutorialItemViewModel>(new ViewModelManager<TutorialItemViewModel>());
            Container.RegisterController<TutorialItemController>(this.TutorialItemController);
            Container.RegisterViewModelManager<ReadLetterMinigameUIViewModel>(new ViewModelManager<ReadLetterMinigameUIViewModel>());
            Container.RegisterController<ReadLetterMinigameUIController>(this.ReadLetterMinigameUIController);
            Container.RegisterViewModelManager<AchievementItemViewModel>(new ViewModelManager<AchievementItemViewModel>());
            Container.RegisterController<AchievementItemController>(this.AchievementItemController);
            Container.RegisterViewModelManager<IAPShopUIViewModel>(new ViewModelManager<IAPShopUIViewModel>());
            Container.RegisterController<IAPShopUIController>(this.IAPShopUIController);
            // Registers the cached CloudServiceUI instance under the name "CloudServiceUI". If
            // nothing has read the property before, this read creates it, after its manager and
            // controller were registered above. The property keeps returning this same instance
            // afterwards.
            Container.RegisterViewModel<CloudServiceUIViewModel>(CloudServiceUI,"CloudServiceUI");
        }
    }

}
