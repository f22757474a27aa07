using System.Collections.Generic;
using System.Linq;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using uFrame;
using uFrame.Kernel;
using uFrame.Json;
using uFrame.MVVM;
using uFrame.Serialization;

namespace Welravia
{
    /// <summary>
    /// This class contains all of the members that were defined in the Unity Editor
    /// This class will be regenerated so do not place any custom code here! 
    /// To extend this class use Assets/Welravia/UI/Ojects Control/LondonJournal.cs
    /// </summary>
    public class LondonJournalControllerBase : BaseUIController
    {
        public LondonJournalControllerBase()
        {
        }
        private IViewModelManager _LondonJournalViewModelManager;


        [Inject("LondonJournal")]
        public IViewModelManager LondonJournalViewModelManager
        {
            get
            {
                return _LondonJournalViewModelManager;
            }
            set
            {
                _LondonJournalViewModelManager = value;
            }
        }

        /// <summary>
        /// This is used to access the LondonJournalViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<LondonJournalViewModel> LondonJournalViewModels
        {
            get
            {
                return LondonJournalViewModelManager.OfType<LondonJournalViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeLondonJournal((LondonJournalViewModel)viewModel);
        }

        public virtual LondonJournalViewModel CreateLondonJournal()
        {
            return (LondonJournalViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new LondonJournalViewModel(EventAggregator);
        }

        public virtual void InitializeLondonJournal(LondonJournalViewModel viewModel)            
        {
            viewModel.Save.Action = SaveHandler;
            viewModel.Load.Action = LoadHandler;
            viewModel.Reload.Action = ReloadHandler;
            viewModel.LoadLondonJournalItems.Action = LoadLondonJournalItemsHandler;
            viewModel.ResetLondonJournalItems.Action = ResetLondonJournalItemsHandler;
            viewModel.LoadLondonJournalItemHintInfo.Action = LoadLondonJournalItemHintInfoHandler;
            viewModel.UnlockLondonJournalItem.Action = UnlockLondonJournalItemHandler;
            viewModel.RestoreLondonJournalItem.Action = RestoreLondonJournalItemHandler;

            LondonJournalViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            LondonJournalViewModelManager.Remove(viewModel);
        }

        /// <summary>
        /// Shortcut for overriding Save
        /// </summary>
        public virtual void Save(LondonJournalViewModel viewModel)
        {
        }

        /// <summary>
        /// Shortcut for overriding Load
        /// </summary>
        public virtual void Load(LondonJournalViewModel viewModel)
        {
        }

        /// <summary>
        /// Shortcut for overriding Reload
        /// </summary>
        public virtual void Reload(LondonJournalViewModel viewModel)
        {
        }

        /// <summary>
        /// Shortcut for overriding LoadLondonJournalItems
        /// </summary>
        public virtual void LoadLondonJournalItems(LondonJournalViewModel viewModel)
        {
        }

        /// <summary>
        /// Shortcut for overriding ResetLondonJournalItems
        /// </summary>
        public virtual void ResetLondonJournalItems(LondonJournalViewModel viewModel)
        {
        }

        /// <summary>
        /// Shortcut for overriding LoadLondonJournalItemHintInfo
        /// </summary>
        public virtual void LoadLondonJournalItemHintInfo(LondonJournalViewModel viewModel)
        {
        }

        /// <summary>
        /// Shortcut for overriding RestoreLondonJournalItem
        /// </summary>
        public virtual void RestoreLondonJournalItem(LondonJournalViewModel viewModel)
        {
        }
   
        /// <summary>
        /// Handles the Save Command
        /// </summary>
        public virtual void SaveHandler(SaveCommand command)
        {
            
            Save(command.Sender as LondonJournalViewModel );
        }

        /// <summary>
        /// Handles the Load Command
        /// </summary>
        public virtual void LoadHandler(LoadCommand command)
        {
            
            Load(command.Sender as LondonJournalViewModel );
        }

        /// <summary>
        /// Handles the Reload Command
        /// </summary>
        public virtual void ReloadHandler(ReloadCommand command)
        {
            
            Reload(command.Sender as LondonJournalViewModel );
        }

        /// <summary>
        /// Handles the LoadLondonJournalItems Command
        /// </summary>
        public virtual void LoadLondonJournalItemsHandler(LoadLondonJournalItemsCommand command)
        {
            
            LoadLondonJournalItems(command.Sender as LondonJournalViewModel );
        }

        /// <summary>
        /// Handles the ResetLondonJournalItems Command
        /// </summary>
        public virtual void ResetLondonJournalItemsHandler(ResetLondonJournalItemsCommand command)
        {
            
            ResetLondonJournalItems(command.Sender as LondonJournalViewModel );
        }

        /// <summary>
        /// Handles the LoadLondonJournalItemHintInfo Command
        /// </summary>
        public virtual void LoadLondonJournalItemHintInfoHandler(LoadLondonJournalItemHintInfoCommand command)
        {
            
            LoadLondonJournalItemHintInfo(command.Sender as LondonJournalViewModel );
        }

        /// <summary>
        /// Handles the UnlockLondonJournalItem Command
        /// </summary>
        public virtual void UnlockLondonJournalItemHandler(UnlockLondonJournalItemCommand command)
        {
            
            UnlockLondonJournalItem(command.Sender as LondonJournalViewModel , command);
        }

        /// <summary>
        /// Handles the RestoreLondonJournalItem Command
        /// </summary>
        public virtual void RestoreLondonJournalItemHandler(RestoreLondonJournalItemCommand command)
        {
            
            RestoreLondonJournalItem(command.Sender as LondonJournalViewModel );
        }
    

        public virtual void UnlockLondonJournalItem(LondonJournalViewModel viewModel, UnlockLondonJournalItemCommand arg)
        {
        
        }
    }
}
