/*
 * Registers the debug UI layer with the uFrame container: a fresh ViewModelManager for each debug
 * view model type and an instance for each debug controller. Each controller property is
 * injectable, and if nothing has been assigned it lazily creates its controller through
 * Container.CreateInstance on first read, caching it in the backing field. Load reads every
 * property while registering, so every controller exists by the end of Load. Each view model
 * manager is registered right before its controller, and BaseDebugUIViewModel gets a manager with
 * no matching controller.
 */
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class Jekyll_DebugSystemLoaderBase : uFrame.Kernel.SystemLoader
    {
        
        /// <summary>
        /// Each backing field starts null and is filled either by injection through the matching
        /// setter or lazily by the getter.
        /// </summary>
        private BaseConvenienceDebugUIController _BaseConvenienceDebugUIController;
        
        private ConvenienceDebugUIController _ConvenienceDebugUIController;
        
        private DebugUIRootController _DebugUIRootController;
        
        private DialogueDebugUIController _DialogueDebugUIController;
        
        private SequenceConsoleDebugUIController _SequenceConsoleDebugUIController;
        
        private LuaConsoleDebugUIController _LuaConsoleDebugUIController;
        
        private LevelSelectionDebugUIController _LevelSelectionDebugUIController;
        
        private DashBoardDebugUIController _DashBoardDebugUIController;
        
        private DataDebugUIController _DataDebugUIController;
        
        private HudDebugUIController _HudDebugUIController;
        
        
        /// <summary>
        /// Injected when the container builds this loader; if nothing is injected, the getter
        /// creates the controller on demand.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseConvenienceDebugUIController BaseConvenienceDebugUIController
        {
            get
            {
                // The null check makes creation happen once; later reads return the cached
                // instance until the setter replaces it.
                if ((this._BaseConvenienceDebugUIController == null))
                {
                    // The as-cast gives null instead of throwing if CreateInstance returns another
                    // type, and the next read then tries to create it again.
                    this._BaseConvenienceDebugUIController = this.Container.CreateInstance(typeof(BaseConvenienceDebugUIController)) as BaseConvenienceDebugUIController;
                }
                return this._BaseConvenienceDebugUIController;
            }
            // Assigning null here clears the cache, so the next read creates a new controller.
            set
            {
                this._BaseConvenienceDebugUIController = value;
            }
        }
        
        /// <summary>
        /// Same lazy pattern for the concrete convenience controller; when both are created by
        /// their getters, it is a separate instance from BaseConvenienceDebugUIController.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual ConvenienceDebugUIController ConvenienceDebugUIController
        {
            get
            {
                if ((this._ConvenienceDebugUIController == null))
                {
                    this._ConvenienceDebugUIController = this.Container.CreateInstance(typeof(ConvenienceDebugUIController)) as ConvenienceDebugUIController;
                }
                return this._ConvenienceDebugUIController;
            }
            set
            {
                this._ConvenienceDebugUIController = value;
            }
        }
        
        /// <summary>
        /// The root debug UI controller follows the same create-on-first-read rule as the other
        /// properties.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual DebugUIRootController DebugUIRootController
        {
            get
            {
                if ((this._DebugUIRootController == null))
                {
                    this._DebugUIRootController = this.Container.CreateInstance(typeof(DebugUIRootController)) as DebugUIRootController;
                }
                return this._DebugUIRootController;
            }
            set
            {
                this._DebugUIRootController = value;
            }
        }
        
        /// <summary>
        /// The dialogue debug controller is created lazily in the same way, unless injection has
        /// already set it.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual DialogueDebugUIController DialogueDebugUIController
        {
            get
            {
                if ((this._DialogueDebugUIController == null))
                {
                    this._DialogueDebugUIController = this.Container.CreateInstance(typeof(DialogueDebugUIController)) as DialogueDebugUIController;
                }
                return this._DialogueDebugUIController;
            }
            set
            {
                this._DialogueDebugUIController = value;
            }
        }
        
        /// <summary>
        /// The sequence console controller is cached after its first creation and reused by every
        /// later read.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual SequenceConsoleDebugUIController SequenceConsoleDebugUIController
        {
            get
            {
                if ((this._SequenceConsoleDebugUIController == null))
                {
                    this._SequenceConsoleDebugUIController = this.Container.CreateInstance(typeof(SequenceConsoleDebugUIController)) as SequenceConsoleDebugUIController;
                }
                return this._SequenceConsoleDebugUIController;
            }
            set
            {
                this._SequenceConsoleDebugUIController = value;
            }
        }
        
        /// <summary>
        /// The Lua console controller follows the same pattern: injected if available, otherwise
        /// created and cached on first read.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual LuaConsoleDebugUIController LuaConsoleDebugUIController
        {
            get
            {
                if ((this._LuaConsoleDebugUIController == null))
                {
                    this._LuaConsoleDebugUIController = this.Container.CreateInstance(typeof(LuaConsoleDebugUIController)) as LuaConsoleDebugUIController;
                }
                return this._LuaConsoleDebugUIController;
            }
            set
            {
                this._LuaConsoleDebugUIController = value;
            }
        }
        
        /// <summary>
        /// The level selection controller is created on first read when injection has not supplied
        /// one.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual LevelSelectionDebugUIController LevelSelectionDebugUIController
        {
            get
            {
                if ((this._LevelSelectionDebugUIController == null))
                {
                    this._LevelSelectionDebugUIController = this.Container.CreateInstance(typeof(LevelSelectionDebugUIController)) as LevelSelectionDebugUIController;
                }
                return this._LevelSelectionDebugUIController;
            }
            set
            {
                this._LevelSelectionDebugUIController = value;
            }
        }
        
        /// <summary>
        /// The dashboard controller uses the same lazy creation and is replaced only through the
        /// setter.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual DashBoardDebugUIController DashBoardDebugUIController
        {
            get
            {
                if ((this._DashBoardDebugUIController == null))
                {
                    this._DashBoardDebugUIController = this.Container.CreateInstance(typeof(DashBoardDebugUIController)) as DashBoardDebugUIController;
                }
                return this._DashBoardDebugUIController;
            }
            set
            {
                this._DashBoardDebugUIController = value;
            }
        }
        
        /// <summary>
        /// The data debug controller is cached in its backing field after the first read, the same
        /// as the others.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual DataDebugUIController DataDebugUIController
        {
            get
            {
                if ((this._DataDebugUIController == null))
                {
                    this._DataDebugUIController = this.Container.CreateInstance(typeof(DataDebugUIController)) as DataDebugUIController;
                }
                return this._DataDebugUIController;
            }
            set
            {
                this._DataDebugUIController = value;
            }
        }
        
        /// <summary>
        /// The HUD debug controller is the last property and is registered last in Load.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual HudDebugUIController HudDebugUIController
        {
            get
            {
                if ((this._HudDebugUIController == null))
                {
                    this._HudDebugUIController = this.Container.CreateInstance(typeof(HudDebugUIController)) as HudDebugUIController;
                }
                return this._HudDebugUIController;
            }
            set
            {
                this._HudDebugUIController = value;
            }
        }
        
        public override void Load()
        {
            // The BaseDebugUIViewModel manager comes first and has no controller registered
            // alongside it.
            Container.RegisterViewModelManager<BaseDebugUIViewModel>(new ViewModelManager<BaseDebugUIViewModel>());
            Container.RegisterViewModelManager<BaseConvenienceDebugUIViewModel>(new ViewModelManager<BaseConvenienceDebugUIViewModel>());
            // Reading the property here creates the controller if injection did not supply one, so
            // each registration below gets an instance from the getter.
            Container.RegisterController<BaseConvenienceDebugUIController>(this.BaseConvenienceDebugUIController);
            // For each pair, the manager is registered before its controller, so the manager is
            // already in the container when the controller is added.
            Container.RegisterViewModelManager<ConvenienceDebugUIViewModel>(new ViewModelManager<ConvenienceDebugUIViewModel>());
            Container.RegisterController<ConvenienceDebugUIController>(this.ConvenienceDebugUIController);
            Container.RegisterViewModelManager<DebugUIRootViewModel>(new ViewModelManager<DebugUIRootViewModel>());
            Container.RegisterController<DebugUIRootController>(this.DebugUIRootController);
            Container.RegisterViewModelManager<DialogueDebugUIViewModel>(new ViewModelManager<DialogueDebugUIViewModel>());
            Container.RegisterController<DialogueDebugUIController>(this.DialogueDebugUIController);
            Container.RegisterViewModelManager<SequenceConsoleDebugUIViewModel>(new ViewModelManager<SequenceConsoleDebugUIViewModel>());
            Container.RegisterController<SequenceConsoleDebugUIController>(this.SequenceConsoleDebugUIController);
            Container.RegisterViewModelManager<LuaConsoleDebugUIViewModel>(new ViewModelManager<LuaConsoleDebugUIViewModel>());
            Container.RegisterController<LuaConsoleDebugUIController>(this.LuaConsoleDebugUIController);
            Container.RegisterViewModelManager<LevelSelectionDebugUIViewModel>(new ViewModelManager<LevelSelectionDebugUIViewModel>());
            Container.RegisterController<LevelSelectionDebugUIController>(this.LevelSelectionDebugUIController);
            Container.RegisterViewModelManager<DashBoardDebugUIViewModel>(new ViewModelManager<DashBoardDebugUIViewModel>());
            Container.RegisterController<DashBoardDebugUIController>(this.DashBoardDebugUIController);
            Container.RegisterViewModelManager<DataDebugUIViewModel>(new ViewModelManager<DataDebugUIViewModel>());
            Container.RegisterController<DataDebugUIController>(this.DataDebugUIController);
            Container.RegisterViewModelManager<HudDebugUIViewModel>(new ViewModelManager<HudDebugUIViewModel>());
            // The HUD pair is registered last; the order of registrations follows the order of the
            // properties above.
            Container.RegisterController<HudDebugUIController>(this.HudDebugUIController);
        }
    }
}
