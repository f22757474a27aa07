/*
 * View model for the active quest. The base class holds two observable properties, CurQuestInfo
 * and a computed IsOnQuest, plus five command signals. Bind creates them all and then wires
 * IsOnQuest to be recomputed from CurQuestInfo. Execute methods wrap their argument in a command
 * and publish it on the matching signal. FillCommands and FillProperties expose the same members
 * to the framework by name. QuestManagerViewModel supplies the real computation: a quest is active
 * whenever CurQuestInfo is not null.
 */
using System.Linq;
using uFrame.MVVM;

namespace Welravia
{
    public class QuestManagerViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        /// <summary>
        /// Subscription that keeps IsOnQuest computed; it is kept so ResetIsOnQuest can dispose it
        /// before rewiring.
        /// </summary>
        private System.IDisposable _IsOnQuestDisposable;

        /// <summary>
        /// The backing properties are null until Bind runs, so the value accessors below throw
        /// NullReferenceException if they are used earlier.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<bool> _IsOnQuestProperty;

        private uFrame.MVVM.ViewModels.P<Welravia.EventDetailInfo> _CurQuestInfoProperty;

        /// <summary>
        /// Command channels, one per quest action; each is published by its Execute method.
        /// </summary>
        private uFrame.MVVM.ViewModels.Signal<Welravia.RefreshQuestCommand> _RefreshQuest;

        private uFrame.MVVM.ViewModels.Signal<Welravia.ResetQuestCommand> _ResetQuest;

        private uFrame.MVVM.ViewModels.Signal<Welravia.CompleteQuestCommand> _CompleteQuest;

        private uFrame.MVVM.ViewModels.Signal<Welravia.SetupQuestCommand> _SetupQuest;

        private uFrame.MVVM.ViewModels.Signal<Welravia.CancelQuestCommand> _CancelQuest;

        public QuestManagerViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.P<bool> IsOnQuestProperty
        {
            get
            {
                return this._IsOnQuestProperty;
            }
            set
            {
                this._IsOnQuestProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<Welravia.EventDetailInfo> CurQuestInfoProperty
        {
            get
            {
                return this._CurQuestInfoProperty;
            }
            set
            {
                this._CurQuestInfoProperty = value;
            }
        }

        /// <summary>
        /// Reads and writes go through IsOnQuestProperty, so listeners bound to that property also
        /// see direct writes.
        /// </summary>
        public virtual bool IsOnQuest
        {
            get
            {
                return this.IsOnQuestProperty.Value;
            }
            set
            {
                this.IsOnQuestProperty.Value = value;
            }
        }

        public virtual Welravia.EventDetailInfo CurQuestInfo
        {
            get
            {
                return this.CurQuestInfoProperty.Value;
            }
            set
            {
                this.CurQuestInfoProperty.Value = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<Welravia.RefreshQuestCommand> RefreshQuest
        {
            get
            {
                return this._RefreshQuest;
            }
            set
            {
                this._RefreshQuest = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<Welravia.ResetQuestCommand> ResetQuest
        {
            get
            {
                return this._ResetQuest;
            }
            set
            {
                this._ResetQuest = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<Welravia.CompleteQuestCommand> CompleteQuest
        {
            get
            {
                return this._CompleteQuest;
            }
            set
            {
                this._CompleteQuest = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<Welravia.SetupQuestCommand> SetupQuest
        {
            get
            {
                return this._SetupQuest;
            }
            set
            {
                this._SetupQuest = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<Welravia.CancelQuestCommand> CancelQuest
        {
            get
            {
                return this._CancelQuest;
            }
            set
            {
                this._CancelQuest = value;
            }
        }

        /// <summary>
        /// The order matters. ResetIsOnQuest uses _IsOnQuestProperty and, through
        /// GetIsOnQuestDependents, CurQuestInfoProperty, so both must exist before the last call.
        /// Calling it first would throw on a null property.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.RefreshQuest = new uFrame.MVVM.ViewModels.Signal<Welravia.RefreshQuestCommand>(this);
            this.ResetQuest = new uFrame.MVVM.ViewModels.Signal<Welravia.ResetQuestCommand>(this);
            this.CompleteQuest = new uFrame.MVVM.ViewModels.Signal<Welravia.CompleteQuestCommand>(this);
            this.SetupQuest = new uFrame.MVVM.ViewModels.Signal<Welravia.SetupQuestCommand>(this);
            this.CancelQuest = new uFrame.MVVM.ViewModels.Signal<Welravia.CancelQuestCommand>(this);
            this._IsOnQuestProperty = new uFrame.MVVM.ViewModels.P<bool>(this, "IsOnQuest");
            this._CurQuestInfoProperty = new uFrame.MVVM.ViewModels.P<Welravia.EventDetailInfo>(this, "CurQuestInfo");
            this.ResetIsOnQuest();
        }

        /// <summary>
        /// Publishes on RefreshQuest. Unlike the view-side helpers, it sets no Sender here.
        /// </summary>
        public virtual void ExecuteRefreshQuest(Welravia.EventDetailInfo argument)
        {
            var command = new Welravia.RefreshQuestCommand();
            command.Argument = argument;
            this.RefreshQuest.OnNext(command);
        }

        /// <summary>
        /// Parameterless commands are published as new empty instances.
        /// </summary>
        public virtual void ExecuteResetQuest()
        {
            this.ResetQuest.OnNext(new Welravia.ResetQuestCommand());
        }

        public virtual void ExecuteCompleteQuest()
        {
            this.CompleteQuest.OnNext(new Welravia.CompleteQuestCommand());
        }

        public virtual void ExecuteSetupQuest(Welravia.EventDetailInfo argument)
        {
            var command = new Welravia.SetupQuestCommand();
            command.Argument = argument;
            this.SetupQuest.OnNext(command);
        }

        public virtual void ExecuteCancelQuest()
        {
            this.CancelQuest.OnNext(new Welravia.CancelQuestCommand());
        }

        /// <summary>
        /// Only base state is read and written; this class serializes neither IsOnQuest nor
        /// CurQuestInfo.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
        }

        /// <summary>
        /// Commands without an argument are listed with parameter type void, and those taking
        /// EventDetailInfo are listed with that type.
        /// </summary>
        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("RefreshQuest", this.RefreshQuest) { ParameterType = typeof(Welravia.EventDetailInfo) });
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("ResetQuest", this.ResetQuest) { ParameterType = typeof(void) });
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("CompleteQuest", this.CompleteQuest) { ParameterType = typeof(void) });
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SetupQuest", this.SetupQuest) { ParameterType = typeof(Welravia.EventDetailInfo) });
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("CancelQuest", this.CancelQuest) { ParameterType = typeof(void) });
        }

        /// <summary>
        /// The two entries differ only in the final flag. It is true for IsOnQuest, the property
        /// that ResetIsOnQuest turns into a computed one.
        /// </summary>
        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_IsOnQuestProperty, false, false, false, true));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(_CurQuestInfoProperty, false, false, false, false));
        }

        /// <summary>
        /// Lists what IsOnQuest depends on; a change to CurQuestInfo makes ComputeIsOnQuest run
        /// again. An override that adds dependents takes effect at the next ResetIsOnQuest.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerable<uFrame.MVVM.ViewModels.IObservableProperty> GetIsOnQuestDependents()
        {
            yield return CurQuestInfoProperty;
        }

        /// <summary>
        /// Disposing the previous subscription first keeps repeated calls from stacking
        /// computations on the same property. DisposeWith ties the new subscription to this view
        /// model's lifetime.
        /// </summary>
        public virtual void ResetIsOnQuest()
        {
            if ((_IsOnQuestDisposable != null))
            {
                _IsOnQuestDisposable.Dispose();
            }
            _IsOnQuestDisposable = _IsOnQuestProperty.ToComputed(ComputeIsOnQuest, GetIsOnQuestDependents().ToArray()).DisposeWith(this);
        }

        /// <summary>
        /// The base result is always false; QuestManagerViewModel overrides it.
        /// </summary>
        public virtual bool ComputeIsOnQuest()
        {
            return false;
        }
    }
    /// <summary>
    /// Adds only the IsOnQuest computation to the generated base.
    /// </summary>
    public class QuestManagerViewModel : QuestManagerViewModelBase
    {
        public QuestManagerViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        /// <summary>
        /// Example: setting CurQuestInfo to an EventDetailInfo gives true, and setting it back to
        /// null gives false.
        /// </summary>
        public override bool ComputeIsOnQuest()
        {
            return !(CurQuestInfo == null);
        }
    }
}
