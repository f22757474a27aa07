/*
 * A popup view for character info. Bind mirrors the model's CharacterCollection into child views,
 * and the Execute methods turn UI calls into commands on the model's signals. Each Execute method
 * builds a new command, sets Sender to the bound CharacterInfoUIViewModel, copies any argument and
 * pushes the command with OnNext, so a model must be bound before any of them runs.
 */
namespace Welravia {
    
    
    public class CharacterInfoUIViewBase : BasePopupUIView {
        
        /// <summary>
        /// The parent transform under which views for CharacterCollection items are placed; it is
        /// passed unchanged to BindToViewCollection.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("CharacterCollection")]
        protected UnityEngine.Transform _CharacterCollectionParent;
        
        // The character tiles are views placed in the screen's hierarchy: they fill the collection.
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("CharacterCollection")]
        protected bool _CharacterCollectionViewFirst = true;
        
        /// <summary>
        /// An inspector toggle; when it is false, Bind skips the collection binding and no views
        /// follow CharacterCollection.
        /// </summary>
        [uFrame.MVVM.Attributes.UFToggleGroup("CharacterCollection")]
        [UnityEngine.HideInInspector()]
        public bool _BindCharacterCollection = true;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(CharacterInfoUIViewModel);
            }
        }
        
        public CharacterInfoUIViewModel CharacterInfoUI {
            get {
                return (CharacterInfoUIViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
        }
        
        public override void Bind() {
            base.Bind();
            // This reads CharacterInfoUI.CharacterCollection, so the model and its collection must
            // already exist when Bind runs.
            if (this._BindCharacterCollection) {
                uFrame.MVVM.Bindings.ViewBindings.BindToViewCollection(this, this, this.CharacterInfoUI.CharacterCollection, this.CharacterCollectionCreateView, null, null, this._CharacterCollectionParent, this._CharacterCollectionViewFirst);
            }
        }
        
        /// <summary>
        /// The factory handed to the collection binding: each item's model gets its view from
        /// InstantiateView. Override this to choose a different view per model.
        /// </summary>
        public virtual uFrame.MVVM.Views.ViewBase CharacterCollectionCreateView(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            return this.InstantiateView(viewModel);
        }
        
        /// <summary>
        /// The signal is fetched before the command is built. With no model bound, reading
        /// CharacterInfoUI returns null and the next line throws NullReferenceException.
        /// </summary>
        public virtual void ExecuteLoadCharacterInfoItems() {
            uFrame.MVVM.ViewModels.Signal<LoadCharacterInfoItemsCommand> commandSignal = this.CharacterInfoUI.LoadCharacterInfoItems;
            LoadCharacterInfoItemsCommand command = new LoadCharacterInfoItemsCommand();
            command.Sender = this.CharacterInfoUI;
            commandSignal.OnNext(command);
        }
        
        public virtual void ExecuteLocalizeRelationInfo() {
            uFrame.MVVM.ViewModels.Signal<LocalizeRelationInfoCommand> commandSignal = this.CharacterInfoUI.LocalizeRelationInfo;
            LocalizeRelationInfoCommand command = new LocalizeRelationInfoCommand();
            command.Sender = this.CharacterInfoUI;
            commandSignal.OnNext(command);
        }
        
        public virtual void ExecuteResetCharacterInfoItems() {
            uFrame.MVVM.ViewModels.Signal<ResetCharacterInfoItemsCommand> commandSignal = this.CharacterInfoUI.ResetCharacterInfoItems;
            ResetCharacterInfoItemsCommand command = new ResetCharacterInfoItemsCommand();
            command.Sender = this.CharacterInfoUI;
            commandSignal.OnNext(command);
        }
        
        /// <summary>
        /// Commands that take an argument set Argument as well as Sender. arg is passed exactly as
        /// given, including null.
        /// </summary>
        public virtual void ExecuteSetRelationInfoVerified(RelationTargetViewModel arg) {
            SetRelationInfoVerifiedCommand command = new SetRelationInfoVerifiedCommand();
            command.Sender = this.CharacterInfoUI;
            command.Argument = arg;
            this.CharacterInfoUI.SetRelationInfoVerified.OnNext(command);
        }
        
        public virtual void ExecuteUnlockCharacterInfoItems(EventDetailInfo arg) {
            UnlockCharacterInfoItemsCommand command = new UnlockCharacterInfoItemsCommand();
            command.Sender = this.CharacterInfoUI;
            command.Argument = arg;
            this.CharacterInfoUI.UnlockCharacterInfoItems.OnNext(command);
        }
    }
}
