/*
 * A message-piece view built on the base message-piece view. It declares GameMessagePieceViewModel
 * as its model type and adds a typed accessor, while initialization and binding defer to the base.
 */
namespace Welravia {
    
    
    public class GameMessagePieceViewBase : BaseGameMessagePieceView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(GameMessagePieceViewModel);
            }
        }
        
        public GameMessagePieceViewModel GameMessagePiece {
            get {
                // A direct cast that throws if the bound model is a different type, and returns
                // null when no model is bound.
                return (GameMessagePieceViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
        }
        
        public override void Bind() {
            base.Bind();
        }
    }
}
