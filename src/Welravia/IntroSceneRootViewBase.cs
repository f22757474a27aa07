namespace Welravia {
    
    
    /// <summary>
    /// A scene root view that derives directly from the framework's ViewBase rather than a project
    /// UI base. It declares IntroSceneRootViewModel as its model type and adds a typed accessor,
    /// while initialization and binding defer to the base.
    /// </summary>
    public class IntroSceneRootViewBase : uFrame.MVVM.Views.ViewBase {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(IntroSceneRootViewModel);
            }
        }
        
        public IntroSceneRootViewModel IntroSceneRoot {
            get {
                // A direct cast that throws if the bound model is another type, and returns null
                // while no model is bound.
                return (IntroSceneRootViewModel)(this.ViewModelObject);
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
