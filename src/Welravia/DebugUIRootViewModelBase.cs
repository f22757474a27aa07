/*
 * Holds seven parameterless selection commands for the debug UI root, each a Signal stored in a
 * private field behind a virtual property. Bind creates every signal with this view model as its
 * owner, and FillCommands then lists them by name so the framework can enumerate them. Order
 * matters here: the properties stay null until Bind runs, so any earlier read, including a
 * FillCommands call made before Bind, sees null.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class DebugUIRootViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// These are the backing fields for the seven command properties; each one is null until
        /// Bind assigns it, and the setters simply overwrite it.
        /// </summary>
        private Signal<SelectLuaConsoleCommand> _SelectLuaConsole;
        
        private Signal<SelectSequenceConsoleCommand> _SelectSequenceConsole;
        
        private Signal<SelectConvenienceCommand> _SelectConvenience;
        
        private Signal<SelectDashBoardCommand> _SelectDashBoard;
        
        private Signal<SelectDataCommand> _SelectData;
        
        private Signal<SelectDialogueCommand> _SelectDialogue;
        
        private Signal<SelectLevelSelectionCommand> _SelectLevelSelection;
        
        public DebugUIRootViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        /// <summary>
        /// The property is virtual so a subclass can supply its own signal, and the setter accepts
        /// any value, null included.
        /// </summary>
        public virtual Signal<SelectLuaConsoleCommand> SelectLuaConsole
        {
            get
            {
                return this._SelectLuaConsole;
            }
            set
            {
                this._SelectLuaConsole = value;
            }
        }
        
        public virtual Signal<SelectSequenceConsoleCommand> SelectSequenceConsole
        {
            get
            {
                return this._SelectSequenceConsole;
            }
            set
            {
                this._SelectSequenceConsole = value;
            }
        }
        
        public virtual Signal<SelectConvenienceCommand> SelectConvenience
        {
            get
            {
                return this._SelectConvenience;
            }
            set
            {
                this._SelectConvenience = value;
            }
        }
        
        public virtual Signal<SelectDashBoardCommand> SelectDashBoard
        {
            get
            {
                return this._SelectDashBoard;
            }
            set
            {
                this._SelectDashBoard = value;
            }
        }
        
        public virtual Signal<SelectDataCommand> SelectData
        {
            get
            {
                return this._SelectData;
            }
            set
            {
                this._SelectData = value;
            }
        }
        
        public virtual Signal<SelectDialogueCommand> SelectDialogue
        {
            get
            {
                return this._SelectDialogue;
            }
            set
            {
                this._SelectDialogue = value;
            }
        }
        
        public virtual Signal<SelectLevelSelectionCommand> SelectLevelSelection
        {
            get
            {
                return this._SelectLevelSelection;
            }
            set
            {
                this._SelectLevelSelection = value;
            }
        }
        
        /// <summary>
        /// Calls base.Bind first and then creates a fresh signal for each command; calling Bind
        /// again replaces all seven, and subscribers on the old instances stay attached to those
        /// instead.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.SelectLuaConsole = new Signal<SelectLuaConsoleCommand>(this);
            this.SelectSequenceConsole = new Signal<SelectSequenceConsoleCommand>(this);
            this.SelectConvenience = new Signal<SelectConvenienceCommand>(this);
            this.SelectDashBoard = new Signal<SelectDashBoardCommand>(this);
            this.SelectData = new Signal<SelectDataCommand>(this);
            this.SelectDialogue = new Signal<SelectDialogueCommand>(this);
            this.SelectLevelSelection = new Signal<SelectLevelSelectionCommand>(this);
        }
        
        /// <summary>
        /// Appends after the base entries in a fixed order; the names are plain strings, so
        /// renaming a property leaves its registered name unchanged.
        /// </summary>
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // A ParameterType of void marks the command as carrying no argument, unlike
            // SetupDirection in the direction manager, which registers EventDetailInfo.
            list.Add(new ViewModelCommandInfo("SelectLuaConsole", this.SelectLuaConsole) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("SelectSequenceConsole", this.SelectSequenceConsole) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("SelectConvenience", this.SelectConvenience) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("SelectDashBoard", this.SelectDashBoard) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("SelectData", this.SelectData) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("SelectDialogue", this.SelectDialogue) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("SelectLevelSelection", this.SelectLevelSelection) { ParameterType=typeof(void)});
        }
    }
}
