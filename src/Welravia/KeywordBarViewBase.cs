/*
 * Binds a keyword bar view to KeywordBarViewModel. InitializeViewModel copies two inspector-set
 * values into the model. Bind then optionally subscribes the CursiveLetter and MinigameNumber
 * properties to virtual change handlers, which are empty here, so a subclass supplies the
 * reaction. Each subscription has its own inspector toggle and its own only-when-changed flag.
 */
namespace Welravia {
    
    
    public class KeywordBarViewBase : uFrame.MVVM.Views.ViewBase {
        
        /// <summary>
        /// Hidden, serialized initial value that InitializeViewModel copies into the model's
        /// IsUFrameBindingFinished. With the default false, the model starts false.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public bool _IsUFrameBindingFinished;
        
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public int _MinigameNumber;
        
        /// <summary>
        /// Passed to BindProperty for CursiveLetter. Unity's FormerlySerializedAs lets data saved
        /// under the older field name load into this field.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.Serialization.FormerlySerializedAs("_CursiveLetteronlyWhenChanged")]
        [uFrame.MVVM.Attributes.UFGroup("CursiveLetter")]
        [UnityEngine.HideInInspector()]
        protected bool _CursiveLetterOnlyWhenChanged;
        
        /// <summary>
        /// When false, Bind skips the CursiveLetter subscription, and CursiveLetterChanged is never
        /// called by this binding.
        /// </summary>
        [uFrame.MVVM.Attributes.UFToggleGroup("CursiveLetter")]
        [UnityEngine.HideInInspector()]
        public bool _BindCursiveLetter = true;
        
        /// <summary>
        /// Only-when-changed flag for the MinigameNumber binding; the old field name is again kept
        /// loadable through FormerlySerializedAs.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.Serialization.FormerlySerializedAs("_MinigameNumberonlyWhenChanged")]
        [uFrame.MVVM.Attributes.UFGroup("MinigameNumber")]
        [UnityEngine.HideInInspector()]
        protected bool _MinigameNumberOnlyWhenChanged;
        
        [uFrame.MVVM.Attributes.UFToggleGroup("MinigameNumber")]
        [UnityEngine.HideInInspector()]
        public bool _BindMinigameNumber = true;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(KeywordBarViewModel);
            }
        }
        
        public KeywordBarViewModel KeywordBar {
            get {
                return (KeywordBarViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            // The cast throws if the model is not a KeywordBarViewModel. CursiveLetter gets no
            // initial value from this view; only the two serialized fields are copied.
            KeywordBarViewModel _self = (KeywordBarViewModel)(model);
            _self.IsUFrameBindingFinished = this._IsUFrameBindingFinished;
            _self.MinigameNumber = this._MinigameNumber;
        }
        
        public override void Bind() {
            base.Bind();
            // The KeywordBar accessor goes through the typed cast, so binding requires a
            // KeywordBarViewModel whose Bind has already created CursiveLetterProperty.
            if (this._BindCursiveLetter) {
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<UnityEngine.GameObject>(((uFrame.MVVM.Bindings.IBindable)(this)), this.KeywordBar.CursiveLetterProperty, this.CursiveLetterChanged, this._CursiveLetterOnlyWhenChanged);
            }
            // Same pattern for the int property: with the toggle on, value changes reach
            // MinigameNumberChanged, filtered by _MinigameNumberOnlyWhenChanged.
            if (this._BindMinigameNumber) {
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<int>(((uFrame.MVVM.Bindings.IBindable)(this)), this.KeywordBar.MinigameNumberProperty, this.MinigameNumberChanged, this._MinigameNumberOnlyWhenChanged);
            }
        }
        
        public virtual void CursiveLetterChanged(UnityEngine.GameObject arg1) {
        }
        
        public virtual void MinigameNumberChanged(int arg1) {
        }
    }
}
