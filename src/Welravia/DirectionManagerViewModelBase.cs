/*
 * Tracks the direction currently running: CurDirectionInfo holds an EventDetailInfo, and
 * IsOnDirection is a computed flag that depends on it. Four signals carry setup, complete, reset
 * and refresh commands, and each Execute method wraps its argument, if any, in a new command
 * object and pushes it through the matching signal. Bind must run first, because it creates the
 * signals and both properties and then wires the computation. Before Bind, IsOnDirection and
 * CurDirectionInfo dereference null properties, and the signal properties return null.
 */
using System.Linq;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class DirectionManagerViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// Holds the subscription from the last ToComputed call so ResetIsOnDirection can dispose
        /// it before wiring a new one; it is null until the first reset.
        /// </summary>
        private System.IDisposable _IsOnDirectionDisposable;
        
        private P<bool> _IsOnDirectionProperty;
        
        private P<EventDetailInfo> _CurDirectionInfoProperty;
        
        private Signal<SetupDirectionCommand> _SetupDirection;
        
        private Signal<CompleteDirectionCommand> _CompleteDirection;
        
        private Signal<ResetDirectionCommand> _ResetDirection;
        
        private Signal<RefreshDirectionCommand> _RefreshDirection;
        
        public DirectionManagerViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<bool> IsOnDirectionProperty
        {
            get
            {
                return this._IsOnDirectionProperty;
            }
            set
            {
                this._IsOnDirectionProperty = value;
            }
        }
        
        /// <summary>
        /// Reads and writes go through IsOnDirectionProperty, so the value can only be reached
        /// after Bind has created that property.
        /// </summary>
        public virtual bool IsOnDirection
        {
            get
            {
                return this.IsOnDirectionProperty.Value;
            }
            set
            {
                this.IsOnDirectionProperty.Value = value;
            }
        }
        
        public virtual P<EventDetailInfo> CurDirectionInfoProperty
        {
            get
            {
                return this._CurDirectionInfoProperty;
            }
            set
            {
                this._CurDirectionInfoProperty = value;
            }
        }
        
        /// <summary>
        /// Setting this changes the only dependent listed for IsOnDirection by
        /// GetIsOnDirectionDependents.
        /// </summary>
        public virtual EventDetailInfo CurDirectionInfo
        {
            get
            {
                return this.CurDirectionInfoProperty.Value;
            }
            set
            {
                this.CurDirectionInfoProperty.Value = value;
            }
        }
        
        public virtual Signal<SetupDirectionCommand> SetupDirection
        {
            get
            {
                return this._SetupDirection;
            }
            set
            {
                this._SetupDirection = value;
            }
        }
        
        public virtual Signal<CompleteDirectionCommand> CompleteDirection
        {
            get
            {
                return this._CompleteDirection;
            }
            set
            {
                this._CompleteDirection = value;
            }
        }
        
        public virtual Signal<ResetDirectionCommand> ResetDirection
        {
            get
            {
                return this._ResetDirection;
            }
            set
            {
                this._ResetDirection = value;
            }
        }
        
        public virtual Signal<RefreshDirectionCommand> RefreshDirection
        {
            get
            {
                return this._RefreshDirection;
            }
            set
            {
                this._RefreshDirection = value;
            }
        }
        
        /// <summary>
        /// The signals and properties are created before ResetIsOnDirection, which dereferences
        /// _IsOnDirectionProperty. The properties are assigned to their fields directly, bypassing
        /// the virtual setters.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.SetupDirection = new Signal<SetupDirectionCommand>(this);
            this.CompleteDirection = new Signal<CompleteDirectionCommand>(this);
            this.ResetDirection = new Signal<ResetDirectionCommand>(this);
            this.RefreshDirection = new Signal<RefreshDirectionCommand>(this);
            this._IsOnDirectionProperty = new P<bool>(this, "IsOnDirection");
            this._CurDirectionInfoProperty = new P<EventDetailInfo>(this, "CurDirectionInfo");
            this.ResetIsOnDirection();
        }
        
        /// <summary>
        /// Wraps the EventDetailInfo as the command's Argument and sends it through SetupDirection.
        /// A null argument is passed along as it is, and the signal exists only after Bind.
        /// </summary>
        public virtual void ExecuteSetupDirection(EventDetailInfo argument)
        {
            this.SetupDirection.OnNext(new SetupDirectionCommand
                    {
                        Argument = argument,
                    });
        }
        
        /// <summary>
        /// Sends an empty command object; complete and reset carry no data, which matches their
        /// void parameter type in FillCommands.
        /// </summary>
        public virtual void ExecuteCompleteDirection()
        {
            this.CompleteDirection.OnNext(new CompleteDirectionCommand
                    {
                    });
        }
        
        public virtual void ExecuteResetDirection()
        {
            this.ResetDirection.OnNext(new ResetDirectionCommand
                    {
                    });
        }
        
        public virtual void ExecuteRefreshDirection(EventDetailInfo argument)
        {
            this.RefreshDirection.OnNext(new RefreshDirectionCommand
                    {
                        Argument = argument,
                    });
        }
        
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("SetupDirection", this.SetupDirection) { ParameterType=typeof(EventDetailInfo)});
            list.Add(new ViewModelCommandInfo("CompleteDirection", this.CompleteDirection) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("ResetDirection", this.ResetDirection) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("RefreshDirection", this.RefreshDirection) { ParameterType=typeof(EventDetailInfo)});
        }
        
        /// <summary>
        /// Registers both properties after the base entries; the flag lists are the same except the
        /// last, which is true only for the computed IsOnDirection.
        /// </summary>
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._IsOnDirectionProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(this._CurDirectionInfoProperty, false, false, false, false));
        }
        
        /// <summary>
        /// Lists the dependencies of IsOnDirection: only CurDirectionInfoProperty, so the computed
        /// flag is tied to changes in it. An override can yield more.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerable<IObservableProperty> GetIsOnDirectionDependents()
        {
            yield return CurDirectionInfoProperty;
        }
        
        /// <summary>
        /// Disposes any earlier computation subscription, then binds IsOnDirectionProperty to
        /// ComputeIsOnDirection with the dependents as an array, and ties the new subscription to
        /// this view model through DisposeWith. Calling it twice leaves one live computation.
        /// </summary>
        public virtual void ResetIsOnDirection()
        {
            if ((_IsOnDirectionDisposable != null))
            {
                _IsOnDirectionDisposable.Dispose();
            }
            _IsOnDirectionDisposable = _IsOnDirectionProperty.ToComputed(ComputeIsOnDirection, GetIsOnDirectionDependents().ToArray()).DisposeWith(this);
        }
        
        /// <summary>
        /// The base result is always false: even with CurDirectionInfo set, IsOnDirection computes
        /// false unless an override, such as the non-null check in DirectionManagerViewModel,
        /// replaces it.
        /// </summary>
        public virtual bool ComputeIsOnDirection()
        {
            return false;
        }
    }
}
