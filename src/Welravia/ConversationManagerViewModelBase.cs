/*
 * A view model that tracks the current conversation, holds references to the quest and direction
 * manager view models, and offers three command signals to set up or reset conversation data. Bind
 * creates the signals and property wrappers, so the property accessors and Execute methods throw
 * NullReferenceException before Bind. The class overrides neither Read nor Write, so its three
 * properties are not serialized at this level; FillCommands and FillProperties add its members to
 * the lists the base collects.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class ConversationManagerViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// The wrapper for the conversation currently in use. It is created in Bind, so reading
        /// CurConversationInfo earlier throws.
        /// </summary>
        private P<ConversationInfo> _CurConversationInfoProperty;
        
        /// <summary>
        /// References another view model rather than holding plain data; FillProperties flags it
        /// differently from CurConversationInfo.
        /// </summary>
        private P<QuestManagerViewModel> _QuestManagerProperty;
        
        private P<DirectionManagerViewModel> _DirectionManagerProperty;
        
        private Signal<SetupConversationDataCommand> _SetupConversationData;
        
        private Signal<ResetAllConversationDataCommand> _ResetAllConversationData;
        
        private Signal<ResetConversationDataCommand> _ResetConversationData;
        
        public ConversationManagerViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<ConversationInfo> CurConversationInfoProperty
        {
            get
            {
                return this._CurConversationInfoProperty;
            }
            set
            {
                this._CurConversationInfoProperty = value;
            }
        }
        
        public virtual ConversationInfo CurConversationInfo
        {
            get
            {
                return this.CurConversationInfoProperty.Value;
            }
            set
            {
                this.CurConversationInfoProperty.Value = value;
            }
        }
        
        public virtual P<QuestManagerViewModel> QuestManagerProperty
        {
            get
            {
                return this._QuestManagerProperty;
            }
            set
            {
                this._QuestManagerProperty = value;
            }
        }
        
        public virtual QuestManagerViewModel QuestManager
        {
            get
            {
                return this.QuestManagerProperty.Value;
            }
            set
            {
                this.QuestManagerProperty.Value = value;
            }
        }
        
        public virtual P<DirectionManagerViewModel> DirectionManagerProperty
        {
            get
            {
                return this._DirectionManagerProperty;
            }
            set
            {
                this._DirectionManagerProperty = value;
            }
        }
        
        public virtual DirectionManagerViewModel DirectionManager
        {
            get
            {
                return this.DirectionManagerProperty.Value;
            }
            set
            {
                this.DirectionManagerProperty.Value = value;
            }
        }
        
        public virtual Signal<SetupConversationDataCommand> SetupConversationData
        {
            get
            {
                return this._SetupConversationData;
            }
            set
            {
                this._SetupConversationData = value;
            }
        }
        
        public virtual Signal<ResetAllConversationDataCommand> ResetAllConversationData
        {
            get
            {
                return this._ResetAllConversationData;
            }
            set
            {
                this._ResetAllConversationData = value;
            }
        }
        
        public virtual Signal<ResetConversationDataCommand> ResetConversationData
        {
            get
            {
                return this._ResetConversationData;
            }
            set
            {
                this._ResetConversationData = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // The signals are replaced on each Bind, so subscriptions made on an earlier Signal
            // instance stay with that instance.
            this.SetupConversationData = new Signal<SetupConversationDataCommand>(this);
            this.ResetAllConversationData = new Signal<ResetAllConversationDataCommand>(this);
            this.ResetConversationData = new Signal<ResetConversationDataCommand>(this);
            this._CurConversationInfoProperty = new P<ConversationInfo>(this, "CurConversationInfo");
            this._QuestManagerProperty = new P<QuestManagerViewModel>(this, "QuestManager");
            this._DirectionManagerProperty = new P<DirectionManagerViewModel>(this, "DirectionManager");
        }
        
        /// <summary>
        /// Wraps the ConversationInfo in a new command and pushes it. Sender is not set, and a null
        /// argument is passed on as is.
        /// </summary>
        public virtual void ExecuteSetupConversationData(ConversationInfo argument)
        {
            this.SetupConversationData.OnNext(new SetupConversationDataCommand
                    {
                        Argument = argument,
                    });
        }
        
        /// <summary>
        /// Both reset commands carry no data, so handlers can tell them apart only by their type.
        /// </summary>
        public virtual void ExecuteResetAllConversationData()
        {
            this.ResetAllConversationData.OnNext(new ResetAllConversationDataCommand
                    {
                    });
        }
        
        public virtual void ExecuteResetConversationData()
        {
            this.ResetConversationData.OnNext(new ResetConversationDataCommand
                    {
                    });
        }
        
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // The names here match the signal properties. ParameterType records ConversationInfo
            // for the setup command and void for both resets.
            list.Add(new ViewModelCommandInfo("SetupConversationData", this.SetupConversationData) { ParameterType=typeof(ConversationInfo)});
            list.Add(new ViewModelCommandInfo("ResetAllConversationData", this.ResetAllConversationData) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("ResetConversationData", this.ResetConversationData) { ParameterType=typeof(void)});
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._CurConversationInfoProperty, false, false, false, false));
            // The first flag is true for the two view-model references and false for
            // CurConversationInfo, just as it is true for the game-message collection and false
            // for plain values such as Duration.
            list.Add(new ViewModelPropertyInfo(this._QuestManagerProperty, true, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._DirectionManagerProperty, true, false, false, false));
        }
    }
}
