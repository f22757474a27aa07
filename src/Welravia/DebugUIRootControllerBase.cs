using uFrame.Kernel;
namespace Welravia {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using uFrame.IOC;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;


    /// <summary>
    /// DebugUIRootControllerBase provides integration with DebugUIRootViewModel
    /// </summary>
    public class DebugUIRootControllerBase : uFrame.MVVM.Controller {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _DebugUIRootViewModelManager;
        public DebugUIRootControllerBase() {
        }
        /// <summary>
        /// DebugUIRootViewModelManager
        /// </summary>
        [uFrame.IOC.Inject("DebugUIRoot")]
        public uFrame.MVVM.ViewModels.IViewModelManager DebugUIRootViewModelManager {
            get {
                return this._DebugUIRootViewModelManager;
            }
            set {
                this._DebugUIRootViewModelManager = value;
            }
        }
        /// <summary>
        /// The DebugUIRootViewModels that are being managed by this controller.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DebugUIRootViewModel> DebugUIRootViewModels {
            get {
                return System.Linq.Enumerable.OfType<DebugUIRootViewModel>(this.DebugUIRootViewModelManager);
            }
        }
        public override void Setup() {
            base.Setup();
        }
        /// <summary>
        /// This method is called whenever a DebugUIRoot is created.
        /// </summary>
        /// <param name="viewModel">The DebugUIRootViewModel object that was created.</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeDebugUIRoot(((DebugUIRootViewModel)(viewModel)));
        }
        public virtual DebugUIRootViewModel CreateDebugUIRoot() {
            return ((DebugUIRootViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new DebugUIRootViewModel(this.EventAggregator);
        }
        /// <summary>
        /// This method is called whenever a DebugUIRoot is initialized
        /// </summary>
        public virtual void InitializeDebugUIRoot(DebugUIRootViewModel viewModel) {
            viewModel.SelectLuaConsole.Action = new System.Action<SelectLuaConsoleCommand>(SelectLuaConsoleHandler);
            viewModel.SelectSequenceConsole.Action = new System.Action<SelectSequenceConsoleCommand>(SelectSequenceConsoleHandler);
            viewModel.SelectConvenience.Action = new System.Action<SelectConvenienceCommand>(SelectConvenienceHandler);
            viewModel.SelectDashBoard.Action = new System.Action<SelectDashBoardCommand>(SelectDashBoardHandler);
            viewModel.SelectData.Action = new System.Action<SelectDataCommand>(SelectDataHandler);
            viewModel.SelectDialogue.Action = new System.Action<SelectDialogueCommand>(SelectDialogueHandler);
            viewModel.SelectLevelSelection.Action = new System.Action<SelectLevelSelectionCommand>(SelectLevelSelectionHandler);
            this.DebugUIRootViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a DebugUIRootViewModel is disposing.
        /// </summary>
        /// <param name="viewModel">The viewModel being disposed.</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.DebugUIRootViewModelManager.Remove(viewModel);
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectLuaConsoleCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="viewModel">The DebugUIRootViewModel being executed.</param>
        public virtual void SelectLuaConsole(DebugUIRootViewModel viewModel) {
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectSequenceConsoleCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="viewModel">The DebugUIRootViewModel being executed.</param>
        public virtual void SelectSequenceConsole(DebugUIRootViewModel viewModel) {
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectConvenienceCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="viewModel">The DebugUIRootViewModel being executed.</param>
        public virtual void SelectConvenience(DebugUIRootViewModel viewModel) {
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectDashBoardCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="viewModel">The DebugUIRootViewModel being executed.</param>
        public virtual void SelectDashBoard(DebugUIRootViewModel viewModel) {
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectDataCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="viewModel">The DebugUIRootViewModel being executed.</param>
        public virtual void SelectData(DebugUIRootViewModel viewModel) {
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectDialogueCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="viewModel">The DebugUIRootViewModel being executed.</param>
        public virtual void SelectDialogue(DebugUIRootViewModel viewModel) {
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectLevelSelectionCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="viewModel">The DebugUIRootViewModel being executed.</param>
        public virtual void SelectLevelSelection(DebugUIRootViewModel viewModel) {
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectLuaConsoleCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="command">The command whose sender is the DebugUIRootViewModel being executed.</param>
        public virtual void SelectLuaConsoleHandler(SelectLuaConsoleCommand command) {
            this.SelectLuaConsole(command.Sender as DebugUIRootViewModel);
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectSequenceConsoleCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="command">The command whose sender is the DebugUIRootViewModel being executed.</param>
        public virtual void SelectSequenceConsoleHandler(SelectSequenceConsoleCommand command) {
            this.SelectSequenceConsole(command.Sender as DebugUIRootViewModel);
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectConvenienceCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="command">The command whose sender is the DebugUIRootViewModel being executed.</param>
        public virtual void SelectConvenienceHandler(SelectConvenienceCommand command) {
            this.SelectConvenience(command.Sender as DebugUIRootViewModel);
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectDashBoardCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="command">The command whose sender is the DebugUIRootViewModel being executed.</param>
        public virtual void SelectDashBoardHandler(SelectDashBoardCommand command) {
            this.SelectDashBoard(command.Sender as DebugUIRootViewModel);
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectDataCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="command">The command whose sender is the DebugUIRootViewModel being executed.</param>
        public virtual void SelectDataHandler(SelectDataCommand command) {
            this.SelectData(command.Sender as DebugUIRootViewModel);
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectDialogueCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="command">The command whose sender is the DebugUIRootViewModel being executed.</param>
        public virtual void SelectDialogueHandler(SelectDialogueCommand command) {
            this.SelectDialogue(command.Sender as DebugUIRootViewModel);
        }
        /// <summary>
        /// Event Handler for the DebugUIRootViewModel.SelectLevelSelectionCommand which is invoked when the command is executed.
        /// For customizations on this method be sure to inherit from the concrete controller and call this method.
        /// </summary>
        /// <param name="command">The command whose sender is the DebugUIRootViewModel being executed.</param>
        public virtual void SelectLevelSelectionHandler(SelectLevelSelectionCommand command) {
            this.SelectLevelSelection(command.Sender as DebugUIRootViewModel);
        }
    }
}
