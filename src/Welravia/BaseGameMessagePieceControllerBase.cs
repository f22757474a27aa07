/*
 * Manages BaseGameMessagePieceViewModel objects: it wires each view model's ResetGameMessagePiece
 * command to this controller and keeps the view model in an injected manager until disposal. A
 * command goes to ResetGameMessagePieceHandler, which calls ResetGameMessagePiece. That method is
 * empty here, so subclasses supply the reset work. In Initialize and DisposingViewModel, the base
 * controller's step runs before this class's own.
 */
namespace Welravia {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using Welravia;
    
    
    public class BaseGameMessagePieceControllerBase : uFrame.MVVM.Controller {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseGameMessagePieceViewModelManager;
        
        [uFrame.IOC.Inject("BaseGameMessagePiece")]
        public uFrame.MVVM.ViewModels.IViewModelManager BaseGameMessagePieceViewModelManager {
            get {
                return this._BaseGameMessagePieceViewModelManager;
            }
            set {
                this._BaseGameMessagePieceViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<BaseGameMessagePieceViewModel> BaseGameMessagePieceViewModels {
            get {
                return this.BaseGameMessagePieceViewModelManager.OfType<BaseGameMessagePieceViewModel>();
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            // The hard cast throws InvalidCastException if a view model of another type is passed
            // in.
            this.InitializeBaseGameMessagePiece(((BaseGameMessagePieceViewModel)(viewModel)));
        }
        
        public virtual BaseGameMessagePieceViewModel CreateBaseGameMessagePiece() {
            // Each call passes a fresh GUID string as the identifier, and the result is cast back
            // to this controller's view model type.
            return ((BaseGameMessagePieceViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new BaseGameMessagePieceViewModel(this.EventAggregator);
        }
        
        public virtual void InitializeBaseGameMessagePiece(BaseGameMessagePieceViewModel viewModel) {
            // Assigning Action replaces any handler set earlier, so the command routes only to
            // this controller's handler.
            viewModel.ResetGameMessagePiece.Action = new System.Action<ResetGameMessagePieceCommand>(this.ResetGameMessagePieceHandler);
            this.BaseGameMessagePieceViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.BaseGameMessagePieceViewModelManager.Remove(viewModel);
        }
        
        public virtual void ResetGameMessagePiece(BaseGameMessagePieceViewModel viewModel) {
        }
        
        public virtual void ResetGameMessagePieceHandler(ResetGameMessagePieceCommand command) {
            // The as-cast yields null when the sender is not a BaseGameMessagePieceViewModel, so
            // overrides of ResetGameMessagePiece should expect a null view model.
            this.ResetGameMessagePiece(command.Sender as BaseGameMessagePieceViewModel);
        }
    }
}
