/*
 * Declares the journal UI's eight commands as signals: save, load and reload, plus loading,
 * resetting, loading hint info for, unlocking and restoring journal items. Bind builds a new
 * Signal for each one, passing this view model to its constructor. FillCommands then lists them by
 * name, after the base class's commands, each with ParameterType void. The backing fields stay
 * null until Bind runs, so reading a command property or calling FillCommands before binding gives
 * null signals.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class LondonJournalViewModelBase : BaseUIViewModel
    {
        
        /// <summary>
        /// Backing field for Save, null until Bind assigns a signal. The seven fields below follow
        /// the same rule for their commands.
        /// </summary>
        private Signal<SaveCommand> _Save;
        
        private Signal<LoadCommand> _Load;
        
        private Signal<ReloadCommand> _Reload;
        
        private Signal<LoadLondonJournalItemsCommand> _LoadLondonJournalItems;
        
        private Signal<ResetLondonJournalItemsCommand> _ResetLondonJournalItems;
        
        private Signal<LoadLondonJournalItemHintInfoCommand> _LoadLondonJournalItemHintInfo;
        
        private Signal<UnlockLondonJournalItemCommand> _UnlockLondonJournalItem;
        
        private Signal<RestoreLondonJournalItemCommand> _RestoreLondonJournalItem;
        
        /// <summary>
        /// No signals are created here; Bind creates them.
        /// </summary>
        public LondonJournalViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        /// <summary>
        /// The setter is virtual and public, so a subclass or caller can swap the signal, but the
        /// next Bind overwrites whatever was set.
        /// </summary>
        public virtual Signal<SaveCommand> Save
        {
            get
            {
                return this._Save;
            }
            set
            {
                this._Save = value;
            }
        }
        
        public virtual Signal<LoadCommand> Load
        {
            get
            {
                return this._Load;
            }
            set
            {
                this._Load = value;
            }
        }
        
        public virtual Signal<ReloadCommand> Reload
        {
            get
            {
                return this._Reload;
            }
            set
            {
                this._Reload = value;
            }
        }
        
        public virtual Signal<LoadLondonJournalItemsCommand> LoadLondonJournalItems
        {
            get
            {
                return this._LoadLondonJournalItems;
            }
            set
            {
                this._LoadLondonJournalItems = value;
            }
        }
        
        public virtual Signal<ResetLondonJournalItemsCommand> ResetLondonJournalItems
        {
            get
            {
                return this._ResetLondonJournalItems;
            }
            set
            {
                this._ResetLondonJournalItems = value;
            }
        }
        
        public virtual Signal<LoadLondonJournalItemHintInfoCommand> LoadLondonJournalItemHintInfo
        {
            get
            {
                return this._LoadLondonJournalItemHintInfo;
            }
            set
            {
                this._LoadLondonJournalItemHintInfo = value;
            }
        }
        
        public virtual Signal<UnlockLondonJournalItemCommand> UnlockLondonJournalItem
        {
            get
            {
                return this._UnlockLondonJournalItem;
            }
            set
            {
                this._UnlockLondonJournalItem = value;
            }
        }
        
        public virtual Signal<RestoreLondonJournalItemCommand> RestoreLondonJournalItem
        {
            get
            {
                return this._RestoreLondonJournalItem;
            }
            set
            {
                this._RestoreLondonJournalItem = value;
            }
        }
        
        public override void Bind()
        {
            // The base binding runs first, then every signal is replaced. A second Bind leaves
            // anything subscribed to an earlier instance unreachable through these properties.
            base.Bind();
            // Each signal is constructed with this view model as its argument.
            this.Save = new Signal<SaveCommand>(this);
            this.Load = new Signal<LoadCommand>(this);
            this.Reload = new Signal<ReloadCommand>(this);
            this.LoadLondonJournalItems = new Signal<LoadLondonJournalItemsCommand>(this);
            this.ResetLondonJournalItems = new Signal<ResetLondonJournalItemsCommand>(this);
            this.LoadLondonJournalItemHintInfo = new Signal<LoadLondonJournalItemHintInfoCommand>(this);
            this.UnlockLondonJournalItem = new Signal<UnlockLondonJournalItemCommand>(this);
            this.RestoreLondonJournalItem = new Signal<RestoreLondonJournalItemCommand>(this);
        }
        
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            // Base commands come first, then these eight in declaration order. For example, a base
            // class with two commands yields ten entries, with Save at index 2.
            base.FillCommands(list);
            // The property is read at call time, so before Bind this entry holds a null signal.
            list.Add(new ViewModelCommandInfo("Save", this.Save) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("Load", this.Load) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("Reload", this.Reload) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("LoadLondonJournalItems", this.LoadLondonJournalItems) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("ResetLondonJournalItems", this.ResetLondonJournalItems) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("LoadLondonJournalItemHintInfo", this.LoadLondonJournalItemHintInfo) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("UnlockLondonJournalItem", this.UnlockLondonJournalItem) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("RestoreLondonJournalItem", this.RestoreLondonJournalItem) { ParameterType=typeof(void)});
        }
    }
}
