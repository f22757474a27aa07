/*
 * Base controllers for five kinds of manager view model: camera, conversation, direction, game and
 * quest. Named injection gives each controller its own view model manager plus the shared game and
 * conversation manager view models. Each controller creates view models with a fresh GUID
 * identifier, registers them on initialise and removes them on disposal. Initialising also points
 * each view model command at a handler, which unwraps the sender and argument and calls an empty
 * virtual method for a subclass to override.
 */
using System.Linq;

namespace Welravia
{

    /// <summary>
    /// Camera variant of the pattern; it has no commands, so its only work is tracking camera
    /// manager view models in the injected manager.
    /// </summary>
    public class CameraManagerControllerBase : uFrame.MVVM.Controller
    {
		/// <summary>
		/// Backing field filled by injection; it stays null until the container injects it, and
		/// registering, removing and querying all depend on it.
		/// </summary>
		private uFrame.MVVM.ViewModels.IViewModelManager _CameraManagerViewModelManager;
        
		private GameManagerViewModel _GameManager;
        
		private ConversationManagerViewModel _ConversationManager;
        
        /// <summary>
        /// Resolved from the container under the name CameraManager; the same manager backs the
        /// CameraManagerViewModels query.
        /// </summary>
        [uFrame.IOC.Inject("CameraManager")]
		public uFrame.MVVM.ViewModels.IViewModelManager CameraManagerViewModelManager
        {
			get
            {
				return _CameraManagerViewModelManager;
            }
            set
            {
				_CameraManagerViewModelManager = value;
            }
        }

        /// <summary>
        /// The GameManager view model registered under that name, injected into all five
        /// controllers here so any of them can reach game and conversation state.
        /// </summary>
        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel GameManager
        {
            get { return _GameManager; }
            set { _GameManager = value; }
        }
        [uFrame.IOC.Inject("ConversationManager")]
        public ConversationManagerViewModel ConversationManager
        {
            get { return _ConversationManager; }
            set { _ConversationManager = value; }
        }
		
		public System.Collections.Generic.IEnumerable<CameraManagerViewModel> CameraManagerViewModels
        {
			get
            {
				// OfType filters lazily: each enumeration re-reads the manager and skips entries
				// that are not CameraManagerViewModel.
				return CameraManagerViewModelManager.OfType<CameraManagerViewModel>();
            }
		}
		/// <summary>
		/// Override point that adds nothing beyond the base setup.
		/// </summary>
		public override void Setup ()
        {
            base.Setup();

        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
			// Hard cast: a view model of another type throws InvalidCastException here, before it
			// is registered.
			InitializeCameraManager((CameraManagerViewModel)viewModel);
        }
        public virtual CameraManagerViewModel CreateCameraManager()
        {
            // A new GUID string on each call gives every created view model a distinct identifier.
            return (CameraManagerViewModel)Create(System.Guid.NewGuid().ToString());
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Builds an unregistered view model bound to this controller's event aggregator;
            // registration happens in InitializeCameraManager.
            return new CameraManagerViewModel(EventAggregator);
        }
        public virtual void InitializeCameraManager(CameraManagerViewModel viewModel)
        {
			// Registration is what makes the view model visible to CameraManagerViewModels.
			CameraManagerViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removed after the base disposal so the manager stops returning it from the query.
            CameraManagerViewModelManager.Remove(viewModel);
        }		
    }

    /// <summary>
    /// Conversation variant: it wires three commands (set up, reset all and reset current
    /// conversation data) to overridable methods.
    /// </summary>
    public class ConversationManagerControllerBase : uFrame.MVVM.Controller
    {
		private uFrame.MVVM.ViewModels.IViewModelManager _ConversationManagerViewModelManager;
        
		private GameManagerViewModel _GameManager;
        
		private ConversationManagerViewModel _ConversationManager;
        
        /// <summary>
        /// Uses the same name as the ConversationManager property below, but is requested as the
        /// manager type rather than the view model type.
        /// </summary>
        [uFrame.IOC.Inject("ConversationManager")]
		public uFrame.MVVM.ViewModels.IViewModelManager ConversationManagerViewModelManager
        {
			get
            {
				return _ConversationManagerViewModelManager;
            }
            set
            {
				_ConversationManagerViewModelManager = value;
            }
        }

        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel GameManager
        {
            get { return _GameManager; }
            set { _GameManager = value; }
        }
        [uFrame.IOC.Inject("ConversationManager")]
        public ConversationManagerViewModel ConversationManager
        {
            get { return _ConversationManager; }
            set { _ConversationManager = value; }
        }
		
		public System.Collections.Generic.IEnumerable<ConversationManagerViewModel> ConversationManagerViewModels
        {
			get
            {
				// Calling this before the manager is injected throws, since OfType rejects a null
				// source.
				return ConversationManagerViewModelManager.OfType<ConversationManagerViewModel>();
            }
		}
		public override void Setup ()
        {
            base.Setup();

        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
			InitializeConversationManager((ConversationManagerViewModel)viewModel);
        }
        public virtual ConversationManagerViewModel CreateConversationManager()
        {
            return (ConversationManagerViewModel)Create(System.Guid.NewGuid().ToString());
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new ConversationManagerViewModel(EventAggregator);
        }
        public virtual void InitializeConversationManager(ConversationManagerViewModel viewModel)
        {
            // Assigning each command's Action means that executing SetupConversationData,
            // ResetAllConversationData or ResetConversationData on this view model runs the
            // matching handler below.
            viewModel.SetupConversationData.Action = SetupConversationDataHandler;
            viewModel.ResetAllConversationData.Action = ResetAllConversationDataHandler;
            viewModel.ResetConversationData.Action = ResetConversationDataHandler;
			// Registered only after the actions are set, so a view model found through the manager
			// already has its commands wired.
			ConversationManagerViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Keeps the manager in step, so disposed conversation managers drop out of
            // ConversationManagerViewModels.
            ConversationManagerViewModelManager.Remove(viewModel);
        }
        /// <summary>
        /// Empty by default; subclasses override the reset and setup methods to act.
        /// </summary>
        public virtual void ResetAllConversationData(ConversationManagerViewModel viewModel)
        {
        }
        public virtual void ResetConversationData(ConversationManagerViewModel viewModel)
        {
        }
        public virtual void SetupConversationDataHandler(SetupConversationDataCommand command)
        {
            // The as cast yields null if the command came from another type, so overrides receive
            // a null view model in that case.
            SetupConversationData((command.Sender as ConversationManagerViewModel), command.Argument);
        }
        public virtual void ResetAllConversationDataHandler(ResetAllConversationDataCommand command)
        {
            // Reset commands carry no argument, so only the sender is forwarded.
            ResetAllConversationData((command.Sender as ConversationManagerViewModel));
        }
        public virtual void ResetConversationDataHandler(ResetConversationDataCommand command)
        {
            ResetConversationData((command.Sender as ConversationManagerViewModel));
        }
        /// <summary>
        /// Receives the ConversationInfo carried as the command argument.
        /// </summary>
        public virtual void SetupConversationData(ConversationManagerViewModel viewModel, ConversationInfo arg)
        {
        }		
    }

    /// <summary>
    /// Direction variant: setup and refresh take an EventDetailInfo argument, while complete and
    /// reset take only the sender.
    /// </summary>
    public class DirectionManagerControllerBase : uFrame.MVVM.Controller
    {
		private uFrame.MVVM.ViewModels.IViewModelManager _DirectionManagerViewModelManager;
        
		private GameManagerViewModel _GameManager;
        
		private ConversationManagerViewModel _ConversationManager;
        
        [uFrame.IOC.Inject("DirectionManager")]
		public uFrame.MVVM.ViewModels.IViewModelManager DirectionManagerViewModelManager
        {
			get
            {
				return _DirectionManagerViewModelManager;
            }
            set
            {
				_DirectionManagerViewModelManager = value;
            }
        }

        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel GameManager
        {
            get { return _GameManager; }
            set { _GameManager = value; }
        }
        [uFrame.IOC.Inject("ConversationManager")]
        public ConversationManagerViewModel ConversationManager
        {
            get { return _ConversationManager; }
            set { _ConversationManager = value; }
        }
		
		public System.Collections.Generic.IEnumerable<DirectionManagerViewModel> DirectionManagerViewModels
        {
			get
            {
				return DirectionManagerViewModelManager.OfType<DirectionManagerViewModel>();
            }
		}
		public override void Setup ()
        {
            base.Setup();

        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
			InitializeDirectionManager((DirectionManagerViewModel)viewModel);
        }
        public virtual DirectionManagerViewModel CreateDirectionManager()
        {
            // Used by ConversationManagerController to give each conversation manager its own
            // direction manager view model.
            return (DirectionManagerViewModel)Create(System.Guid.NewGuid().ToString());
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new DirectionManagerViewModel(EventAggregator);
        }
        public virtual void InitializeDirectionManager(DirectionManagerViewModel viewModel)
        {
            // Four commands are wired here; executing any of them on this view model forwards to
            // the matching virtual method.
            viewModel.SetupDirection.Action = SetupDirectionHandler;
            viewModel.CompleteDirection.Action = CompleteDirectionHandler;
            viewModel.ResetDirection.Action = ResetDirectionHandler;
            viewModel.RefreshDirection.Action = RefreshDirectionHandler;
			DirectionManagerViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            DirectionManagerViewModelManager.Remove(viewModel);
        }
        public virtual void CompleteDirection(DirectionManagerViewModel viewModel)
        {
        }
        public virtual void ResetDirection(DirectionManagerViewModel viewModel)
        {
        }
        public virtual void SetupDirectionHandler(SetupDirectionCommand command)
        {
            SetupDirection((command.Sender as DirectionManagerViewModel), command.Argument);
        }
        public virtual void CompleteDirectionHandler(CompleteDirectionCommand command)
        {
            CompleteDirection((command.Sender as DirectionManagerViewModel));
        }
        public virtual void ResetDirectionHandler(ResetDirectionCommand command)
        {
            ResetDirection((command.Sender as DirectionManagerViewModel));
        }
        public virtual void RefreshDirectionHandler(RefreshDirectionCommand command)
        {
            // Refresh passes the command argument through, unlike the complete and reset handlers.
            RefreshDirection((command.Sender as DirectionManagerViewModel), command.Argument);
        }
        /// <summary>
        /// Both setup and refresh receive event detail data; they stay empty until overridden.
        /// </summary>
        public virtual void SetupDirection(DirectionManagerViewModel viewModel, EventDetailInfo arg)
        {
        }
        public virtual void RefreshDirection(DirectionManagerViewModel viewModel, EventDetailInfo arg)
        {
        }		
    }

    /// <summary>
    /// Game manager variant with two commands: removing an item from a collection and resetting the
    /// collection.
    /// </summary>
    public class GameManagerControllerBase : uFrame.MVVM.Controller
    {
		private uFrame.MVVM.ViewModels.IViewModelManager _GameManagerViewModelManager;
        
		private GameManagerViewModel _GameManager;
        
		private ConversationManagerViewModel _ConversationManager;
        
        /// <summary>
        /// This manager and the GameManager property both use the name GameManager but ask for
        /// different types.
        /// </summary>
        [uFrame.IOC.Inject("GameManager")]
		public uFrame.MVVM.ViewModels.IViewModelManager GameManagerViewModelManager
        {
			get
            {
				return _GameManagerViewModelManager;
            }
            set
            {
				_GameManagerViewModelManager = value;
            }
        }

        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel GameManager
        {
            get { return _GameManager; }
            set { _GameManager = value; }
        }
        [uFrame.IOC.Inject("ConversationManager")]
        public ConversationManagerViewModel ConversationManager
        {
            get { return _ConversationManager; }
            set { _ConversationManager = value; }
        }
		
		public System.Collections.Generic.IEnumerable<GameManagerViewModel> GameManagerViewModels
        {
			get
            {
				return GameManagerViewModelManager.OfType<GameManagerViewModel>();
            }
		}
		public override void Setup ()
        {
            base.Setup();

        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
			// Same hard cast as the other controllers: only GameManagerViewModel instances may
			// reach this point.
			InitializeGameManager((GameManagerViewModel)viewModel);
        }
        public virtual GameManagerViewModel CreateGameManager()
        {
            return (GameManagerViewModel)Create(System.Guid.NewGuid().ToString());
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Returns a new view model; nothing here assigns it to the injected GameManager
            // property.
            return new GameManagerViewModel(EventAggregator);
        }
        public virtual void InitializeGameManager(GameManagerViewModel viewModel)
        {
            viewModel.RemoveItemInGameManagerCollection.Action = RemoveItemInGameManagerCollectionHandler;
            viewModel.ResetCollection.Action = ResetCollectionHandler;
			GameManagerViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removed from the same manager it was added to in InitializeGameManager.
            GameManagerViewModelManager.Remove(viewModel);
        }
        public virtual void ResetCollection(GameManagerViewModel viewModel)
        {
        }
        public virtual void RemoveItemInGameManagerCollectionHandler(RemoveItemInGameManagerCollectionCommand command)
        {
            // Unlike the other handlers, this forwards the whole command as the argument rather
            // than a separate Argument value.
            RemoveItemInGameManagerCollection((command.Sender as GameManagerViewModel), command);
        }
        public virtual void ResetCollectionHandler(ResetCollectionCommand command)
        {
            ResetCollection((command.Sender as GameManagerViewModel));
        }
        /// <summary>
        /// Receives the full removal command, so an override reads whatever it needs from it.
        /// </summary>
        public virtual void RemoveItemInGameManagerCollection(GameManagerViewModel viewModel, RemoveItemInGameManagerCollectionCommand arg)
        {
        }		
    }

    /// <summary>
    /// Quest variant with five commands; refresh and setup carry an EventDetailInfo, while reset,
    /// complete and cancel take only the sender.
    /// </summary>
    public class QuestManagerControllerBase : uFrame.MVVM.Controller
    {
		private uFrame.MVVM.ViewModels.IViewModelManager _QuestManagerViewModelManager;
        
		private GameManagerViewModel _GameManager;
        
		private ConversationManagerViewModel _ConversationManager;
        
        [uFrame.IOC.Inject("QuestManager")]
		public uFrame.MVVM.ViewModels.IViewModelManager QuestManagerViewModelManager
        {
			get
            {
				return _QuestManagerViewModelManager;
            }
            set
            {
				_QuestManagerViewModelManager = value;
            }
        }

        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel GameManager
        {
            get { return _GameManager; }
            set { _GameManager = value; }
        }
        [uFrame.IOC.Inject("ConversationManager")]
        public ConversationManagerViewModel ConversationManager
        {
            get { return _ConversationManager; }
            set { _ConversationManager = value; }
        }
		
		public System.Collections.Generic.IEnumerable<QuestManagerViewModel> QuestManagerViewModels
        {
			get
            {
				// Lists all registered quest manager view models, including those created for
				// conversation managers.
				return QuestManagerViewModelManager.OfType<QuestManagerViewModel>();
            }
		}
		public override void Setup ()
        {
            base.Setup();

        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
			InitializeQuestManager((QuestManagerViewModel)viewModel);
        }
        public virtual QuestManagerViewModel CreateQuestManager()
        {
            // Used by ConversationManagerController to create the quest manager child of each
            // conversation manager.
            return (QuestManagerViewModel)Create(System.Guid.NewGuid().ToString());
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new QuestManagerViewModel(EventAggregator);
        }
        public virtual void InitializeQuestManager(QuestManagerViewModel viewModel)
        {
            // Assignment order does not matter; each command gets its own handler before the view
            // model is registered.
            viewModel.RefreshQuest.Action = RefreshQuestHandler;
            viewModel.ResetQuest.Action = ResetQuestHandler;
            viewModel.CompleteQuest.Action = CompleteQuestHandler;
            viewModel.SetupQuest.Action = SetupQuestHandler;
            viewModel.CancelQuest.Action = CancelQuestHandler;
			QuestManagerViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Keeps the quest manager list from holding disposed view models.
            QuestManagerViewModelManager.Remove(viewModel);
        }
        public virtual void ResetQuest(QuestManagerViewModel viewModel)
        {
        }
        public virtual void CompleteQuest(QuestManagerViewModel viewModel)
        {
        }
        /// <summary>
        /// Reset, complete and cancel are empty override points, reached through the handlers
        /// below.
        /// </summary>
        public virtual void CancelQuest(QuestManagerViewModel viewModel)
        {
        }
        public virtual void RefreshQuestHandler(RefreshQuestCommand command)
        {
            RefreshQuest((command.Sender as QuestManagerViewModel), command.Argument);
        }
        public virtual void ResetQuestHandler(ResetQuestCommand command)
        {
            ResetQuest((command.Sender as QuestManagerViewModel));
        }
        public virtual void CompleteQuestHandler(CompleteQuestCommand command)
        {
            CompleteQuest((command.Sender as QuestManagerViewModel));
        }
        public virtual void SetupQuestHandler(SetupQuestCommand command)
        {
            // ConversationManagerController calls ExecuteSetupQuest with the conversation's
            // EventDetailInfo, which arrives here as the argument.
            SetupQuest((command.Sender as QuestManagerViewModel), command.Argument);
        }
        public virtual void CancelQuestHandler(CancelQuestCommand command)
        {
            CancelQuest((command.Sender as QuestManagerViewModel));
        }
        public virtual void RefreshQuest(QuestManagerViewModel viewModel, EventDetailInfo arg)
        {
        }
        /// <summary>
        /// Receives the event details of a quest conversation; it does nothing until a subclass
        /// overrides it.
        /// </summary>
        public virtual void SetupQuest(QuestManagerViewModel viewModel, EventDetailInfo arg)
        {
        }		
    }     
}
