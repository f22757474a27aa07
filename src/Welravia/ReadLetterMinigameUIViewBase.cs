/*
 * A view for ReadLetterMinigameUIViewModel whose only work of its own is to mirror the view
 * model's KeywordBarCollection as child views. Bind runs the base binding first. Then, unless
 * _BindKeywordBarCollection is cleared, it hands the collection to BindToViewCollection.
 * KeywordBarCollectionCreateView is the factory, _KeywordBarCollectionParent the parent transform
 * and _KeywordBarCollectionViewFirst the view-first flag. The collection is read through the
 * ReadLetterMinigameUI cast, so a view model of that type has to be bound.
 */
namespace Welravia {
    
    
    public class ReadLetterMinigameUIViewBase : BaseUIView {
        
        /// <summary>
        /// Transform under which the keyword bar views sit; it is passed unchanged to
        /// BindToViewCollection.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("KeywordBarCollection")]
        protected UnityEngine.Transform _KeywordBarCollectionParent;
        
        // The keyword bars are views placed in the letter's hierarchy: they fill the collection.
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("KeywordBarCollection")]
        protected bool _KeywordBarCollectionViewFirst = true;
        
        /// <summary>
        /// When cleared in the inspector, Bind skips the keyword bar binding altogether.
        /// </summary>
        [uFrame.MVVM.Attributes.UFToggleGroup("KeywordBarCollection")]
        [UnityEngine.HideInInspector()]
        public bool _BindKeywordBarCollection = true;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(ReadLetterMinigameUIViewModel);
            }
        }
        
        public ReadLetterMinigameUIViewModel ReadLetterMinigameUI {
            get {
                return (ReadLetterMinigameUIViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
        }
        
        public override void Bind() {
            base.Bind();
            if (this._BindKeywordBarCollection) {
                uFrame.MVVM.Bindings.ViewBindings.BindToViewCollection(this, this, this.ReadLetterMinigameUI.KeywordBarCollection, this.KeywordBarCollectionCreateView, null, null, this._KeywordBarCollectionParent, this._KeywordBarCollectionViewFirst);
            }
        }
        
        /// <summary>
        /// Builds the view for each keyword bar view model the binding asks for. By default
        /// InstantiateView creates it from that view model; it is virtual so a subclass can build
        /// the view another way.
        /// </summary>
        public virtual uFrame.MVVM.Views.ViewBase KeywordBarCollectionCreateView(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            return this.InstantiateView(viewModel);
        }
    }
}
