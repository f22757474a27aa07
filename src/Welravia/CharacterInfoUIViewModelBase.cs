/*
 * Backs the character profile popup with one collection of CharacterInfoViewModel entries and five
 * command signals. Nothing is created in the constructor; Bind builds the signals and the
 * collection, so every Execute method and the collection property throw a null reference before it
 * runs. Each Execute method publishes a new command on its signal. Two of them carry an argument:
 * an EventDetailInfo for unlocking and a RelationTargetViewModel for marking a relation verified.
 * Only the character collection is saved, and only during deep serialization.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class CharacterInfoUIViewModelBase : BasePopupUIViewModel
    {
        
        private ModelCollection<CharacterInfoViewModel> _CharacterCollection;
        
        private Signal<UnlockCharacterInfoItemsCommand> _UnlockCharacterInfoItems;
        
        private Signal<ResetCharacterInfoItemsCommand> _ResetCharacterInfoItems;
        
        private Signal<LoadCharacterInfoItemsCommand> _LoadCharacterInfoItems;
        
        private Signal<SetRelationInfoVerifiedCommand> _SetRelationInfoVerified;
        
        private Signal<LocalizeRelationInfoCommand> _LocalizeRelationInfo;
        
        public CharacterInfoUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual ModelCollection<CharacterInfoViewModel> CharacterCollection
        {
            get
            {
                return this._CharacterCollection;
            }
            set
            {
                this._CharacterCollection = value;
            }
        }
        
        /// <summary>
        /// The setter swaps the signal reference, so handlers already subscribed stay on the old
        /// signal and do not receive commands published after the swap.
        /// </summary>
        public virtual Signal<UnlockCharacterInfoItemsCommand> UnlockCharacterInfoItems
        {
            get
            {
                return this._UnlockCharacterInfoItems;
            }
            set
            {
                this._UnlockCharacterInfoItems = value;
            }
        }
        
        public virtual Signal<ResetCharacterInfoItemsCommand> ResetCharacterInfoItems
        {
            get
            {
                return this._ResetCharacterInfoItems;
            }
            set
            {
                this._ResetCharacterInfoItems = value;
            }
        }
        
        public virtual Signal<LoadCharacterInfoItemsCommand> LoadCharacterInfoItems
        {
            get
            {
                return this._LoadCharacterInfoItems;
            }
            set
            {
                this._LoadCharacterInfoItems = value;
            }
        }
        
        public virtual Signal<SetRelationInfoVerifiedCommand> SetRelationInfoVerified
        {
            get
            {
                return this._SetRelationInfoVerified;
            }
            set
            {
                this._SetRelationInfoVerified = value;
            }
        }
        
        public virtual Signal<LocalizeRelationInfoCommand> LocalizeRelationInfo
        {
            get
            {
                return this._LocalizeRelationInfo;
            }
            set
            {
                this._LocalizeRelationInfo = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            this.UnlockCharacterInfoItems = new Signal<UnlockCharacterInfoItemsCommand>(this);
            this.ResetCharacterInfoItems = new Signal<ResetCharacterInfoItemsCommand>(this);
            this.LoadCharacterInfoItems = new Signal<LoadCharacterInfoItemsCommand>(this);
            this.SetRelationInfoVerified = new Signal<SetRelationInfoVerifiedCommand>(this);
            this.LocalizeRelationInfo = new Signal<LocalizeRelationInfoCommand>(this);
            // The name passed here, "CharacterCollection", is the same key Read and Write use for
            // the saved array.
            this._CharacterCollection = new ModelCollection<CharacterInfoViewModel>(this, "CharacterCollection");
        }
        
        public virtual void ExecuteUnlockCharacterInfoItems(EventDetailInfo argument)
        {
            // The argument is copied into the command unchecked, so a null EventDetailInfo reaches
            // the handler as null.
            this.UnlockCharacterInfoItems.OnNext(new UnlockCharacterInfoItemsCommand
                    {
                        Argument = argument,
                    });
        }
        
        public virtual void ExecuteResetCharacterInfoItems()
        {
            this.ResetCharacterInfoItems.OnNext(new ResetCharacterInfoItemsCommand
                    {
                    });
        }
        
        public virtual void ExecuteLoadCharacterInfoItems()
        {
            this.LoadCharacterInfoItems.OnNext(new LoadCharacterInfoItemsCommand
                    {
                    });
        }
        
        public virtual void ExecuteSetRelationInfoVerified(RelationTargetViewModel argument)
        {
            // The RelationTargetViewModel reference itself is passed along, so any change a
            // handler makes lands on the same object the caller holds.
            this.SetRelationInfoVerified.OnNext(new SetRelationInfoVerifiedCommand
                    {
                        Argument = argument,
                    });
        }
        
        public virtual void ExecuteLocalizeRelationInfo()
        {
            this.LocalizeRelationInfo.OnNext(new LocalizeRelationInfoCommand
                    {
                    });
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // The popup has no plain properties of its own to restore. A shallow read therefore
            // only runs base.Read and leaves the character list untouched.
            if (stream.DeepSerialize)
            {
                // Clear before AddRange makes the saved array replace the list rather than extend
                // it; for example, five current characters and four saved ones end with the four.
                this.CharacterCollection.Clear();
                this.CharacterCollection.AddRange(stream.DeserializeObjectArray<CharacterInfoViewModel>("CharacterCollection"));
            }
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            if (stream.DeepSerialize)
            {
                // This write is skipped on shallow saves, so only a deep save keeps the
                // characters.
                stream.SerializeArray("CharacterCollection", this.CharacterCollection);
            }
        }
        
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // Each entry names a command and its argument type. The listed types must match what
            // the Execute methods put into Argument: EventDetailInfo and RelationTargetViewModel,
            // with void for the three argument-free commands.
            list.Add(new ViewModelCommandInfo("UnlockCharacterInfoItems", this.UnlockCharacterInfoItems) { ParameterType=typeof(EventDetailInfo)});
            list.Add(new ViewModelCommandInfo("ResetCharacterInfoItems", this.ResetCharacterInfoItems) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("LoadCharacterInfoItems", this.LoadCharacterInfoItems) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("SetRelationInfoVerified", this.SetRelationInfoVerified) { ParameterType=typeof(RelationTargetViewModel)});
            list.Add(new ViewModelCommandInfo("LocalizeRelationInfo", this.LocalizeRelationInfo) { ParameterType=typeof(void)});
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Only the collection is listed, flagged true, true like the other collections in
            // these view models.
            list.Add(new ViewModelPropertyInfo(this._CharacterCollection, true, true, false, false));
        }
    }
}
