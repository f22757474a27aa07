/*
 * Registers the game's manager controllers and view models with the uFrame dependency container in
 * Load. Each controller and the two named view models are created lazily the first time their
 * property is read, so Load's own reads create them, while a controller assigned through its
 * setter beforehand is used instead. Load first registers a view model manager and a controller
 * for each manager type, then registers the game and conversation view model instances under their
 * names. The camera, quest and direction managers get a manager and a controller here but no named
 * view model instance.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class GameSystemLoaderBase : uFrame.Kernel.SystemLoader {
        /// <summary>
        /// These backing fields stay null until their property is first read or, for controllers,
        /// assigned.
        /// </summary>
        private GameManagerViewModel _GameManager;
        private ConversationManagerViewModel _ConversationManager;
        private GameManagerController _GameManagerController;
        private CameraManagerController _CameraManagerController;
        private ConversationManagerController _ConversationManagerController;
        private QuestManagerController _QuestManagerController;
        private DirectionManagerController _DirectionManagerController;
        
        public GameSystemLoaderBase() {
        }
        
        /// <summary>
        /// Built through CreateViewModel with the identifier "GameManager", the same name Load
        /// registers it under, and reused on later reads.
        /// </summary>
        [uFrame.IOC.Inject("GameManager")]
        public virtual GameManagerViewModel GameManager {
            get {
                if ((this._GameManager == null)) {
                    this._GameManager = this.CreateViewModel<GameManagerViewModel>("GameManager");
                }
                return this._GameManager;
            }
        }
        
        /// <summary>
        /// Created once under the identifier "ConversationManager" and reused afterwards, matching
        /// the name Load registers.
        /// </summary>
        [uFrame.IOC.Inject("ConversationManager")]
        public virtual ConversationManagerViewModel ConversationManager {
            get {
                if ((this._ConversationManager == null)) {
                    this._ConversationManager = this.CreateViewModel<ConversationManagerViewModel>("ConversationManager");
                }
                return this._ConversationManager;
            }
        }
        
        /// <summary>
        /// The container builds the controller on first read; if the as cast yields null, the next
        /// read tries to create it again.
        /// </summary>
        [uFrame.IOC.Inject()]
        public virtual GameManagerController GameManagerController {
            get {
                if ((this._GameManagerController == null)) {
                    this._GameManagerController = (this.Container.CreateInstance(typeof(GameManagerController)) as GameManagerController);
                }
                return this._GameManagerController;
            }
            // Assigning a controller replaces the lazily built one, and assigning null makes the
            // next read build a fresh instance.
            set {
                this._GameManagerController = value;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual CameraManagerController CameraManagerController {
            get {
                if ((this._CameraManagerController == null)) {
                    this._CameraManagerController = (this.Container.CreateInstance(typeof(CameraManagerController)) as CameraManagerController);
                }
                return this._CameraManagerController;
            }
            set {
                this._CameraManagerController = value;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual ConversationManagerController ConversationManagerController {
            get {
                if ((this._ConversationManagerController == null)) {
                    this._ConversationManagerController = (this.Container.CreateInstance(typeof(ConversationManagerController)) as ConversationManagerController);
                }
                return this._ConversationManagerController;
            }
            set {
                this._ConversationManagerController = value;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual QuestManagerController QuestManagerController {
            get {
                if ((this._QuestManagerController == null)) {
                    this._QuestManagerController = (this.Container.CreateInstance(typeof(QuestManagerController)) as QuestManagerController);
                }
                return this._QuestManagerController;
            }
            set {
                this._QuestManagerController = value;
            }
        }
        
        [uFrame.IOC.Inject()]
        public virtual DirectionManagerController DirectionManagerController {
            get {
                if ((this._DirectionManagerController == null)) {
                    this._DirectionManagerController = (this.Container.CreateInstance(typeof(DirectionManagerController)) as DirectionManagerController);
                }
                return this._DirectionManagerController;
            }
            set {
                this._DirectionManagerController = value;
            }
        }
        
        /// <summary>
        /// Registers one view model manager and one controller for each of the five manager types,
        /// then the two named view model instances; reading each property here creates the instance
        /// being registered.
        /// </summary>
        public override void Load() {
            this.Container.RegisterViewModelManager<GameManagerViewModel>(new ViewModelManager<GameManagerViewModel>());
            this.Container.RegisterController<GameManagerController>(this.GameManagerController);
            this.Container.RegisterViewModelManager<CameraManagerViewModel>(new ViewModelManager<CameraManagerViewModel>());
            this.Container.RegisterController<CameraManagerController>(this.CameraManagerController);
            this.Container.RegisterViewModelManager<ConversationManagerViewModel>(new ViewModelManager<ConversationManagerViewModel>());
            this.Container.RegisterController<ConversationManagerController>(this.ConversationManagerController);
            this.Container.RegisterViewModelManager<QuestManagerViewModel>(new ViewModelManager<QuestManagerViewModel>());
            this.Container.RegisterController<QuestManagerController>(this.QuestManagerController);
            this.Container.RegisterViewModelManager<DirectionManagerViewModel>(new ViewModelManager<DirectionManagerViewModel>());
            this.Container.RegisterController<DirectionManagerController>(this.DirectionManagerController);
            // The names passed here are the same ones used in the view model properties' Inject
            // attributes.
            this.Container.RegisterViewModel<GameManagerViewModel>(this.GameManager, "GameManager");
            this.Container.RegisterViewModel<ConversationManagerViewModel>(this.ConversationManager, "ConversationManager");
        }
    }

}
