/*
 * The view model of the cloud-sync popup, holding the sync mode and result as observable
 * properties and exposing four command signals. Bind creates all six wrappers, so every accessor
 * and Execute call depends on Bind having run first. Read and Write persist both enums as ints,
 * and FillCommands and FillProperties add these members to the lists that the base collects.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class CloudServiceUIViewModelBase : BasePopupUIViewModel
    {
        
        /// <summary>
        /// This stays null until Bind runs; the SyncMode accessor would then dereference null and
        /// throw NullReferenceException.
        /// </summary>
        private P<SyncMode> _SyncModeProperty;
        
        private P<SyncResult> _SyncResultProperty;
        
        /// <summary>
        /// The four signals are plain fields until Bind assigns them, so ExecuteSynchronise before
        /// Bind throws NullReferenceException.
        /// </summary>
        private Signal<SynchroniseCommand> _Synchronise;
        
        private Signal<DeleteInCloudCommand> _DeleteInCloud;
        
        private Signal<BackupToCloudCommand> _BackupToCloud;
        
        private Signal<RestoreFromCloudCommand> _RestoreFromCloud;
        
        public CloudServiceUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<SyncMode> SyncModeProperty
        {
            get
            {
                return this._SyncModeProperty;
            }
            set
            {
                this._SyncModeProperty = value;
            }
        }
        
        public virtual SyncMode SyncMode
        {
            get
            {
                return this.SyncModeProperty.Value;
            }
            set
            {
                this.SyncModeProperty.Value = value;
            }
        }
        
        public virtual P<SyncResult> SyncResultProperty
        {
            get
            {
                return this._SyncResultProperty;
            }
            set
            {
                this._SyncResultProperty = value;
            }
        }
        
        public virtual SyncResult SyncResult
        {
            get
            {
                return this.SyncResultProperty.Value;
            }
            set
            {
                this.SyncResultProperty.Value = value;
            }
        }
        
        public virtual Signal<SynchroniseCommand> Synchronise
        {
            get
            {
                return this._Synchronise;
            }
            set
            {
                this._Synchronise = value;
            }
        }
        
        public virtual Signal<DeleteInCloudCommand> DeleteInCloud
        {
            get
            {
                return this._DeleteInCloud;
            }
            set
            {
                this._DeleteInCloud = value;
            }
        }
        
        public virtual Signal<BackupToCloudCommand> BackupToCloud
        {
            get
            {
                return this._BackupToCloud;
            }
            set
            {
                this._BackupToCloud = value;
            }
        }
        
        public virtual Signal<RestoreFromCloudCommand> RestoreFromCloud
        {
            get
            {
                return this._RestoreFromCloud;
            }
            set
            {
                this._RestoreFromCloud = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Each signal takes this model as its owner. The signals are recreated on every Bind,
            // so subscriptions made on an earlier instance stay with that old instance.
            this.Synchronise = new Signal<SynchroniseCommand>(this);
            this.DeleteInCloud = new Signal<DeleteInCloudCommand>(this);
            this.BackupToCloud = new Signal<BackupToCloudCommand>(this);
            this.RestoreFromCloud = new Signal<RestoreFromCloudCommand>(this);
            // The name strings match the property names and the keys that Read and Write use.
            this._SyncModeProperty = new P<SyncMode>(this, "SyncMode");
            this._SyncResultProperty = new P<SyncResult>(this, "SyncResult");
        }
        
        public virtual void ExecuteSynchronise(SyncMode argument)
        {
            // Unlike the view's Execute methods, this leaves Sender unset and fills only Argument.
            this.Synchronise.OnNext(new SynchroniseCommand
                    {
                        Argument = argument,
                    });
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // The enums round-trip as ints: a SyncMode with value 2 is written as 2 and cast back
            // to 2. An int with no matching member is still cast without error.
            this.SyncMode = ((SyncMode)(stream.DeserializeInt("SyncMode")));
            this.SyncResult = ((SyncResult)(stream.DeserializeInt("SyncResult")));
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            // These key strings must stay equal to the ones in Read, or Read will not find the
            // saved values.
            stream.SerializeInt("SyncMode", ((int)(this.SyncMode)));
            stream.SerializeInt("SyncResult", ((int)(this.SyncResult)));
        }
        
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType typeof(void) marks the three commands that take no argument; only
            // Synchronise declares a SyncMode parameter.
            list.Add(new ViewModelCommandInfo("Synchronise", this.Synchronise) { ParameterType=typeof(SyncMode)});
            list.Add(new ViewModelCommandInfo("DeleteInCloud", this.DeleteInCloud) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("BackupToCloud", this.BackupToCloud) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("RestoreFromCloud", this.RestoreFromCloud) { ParameterType=typeof(void)});
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Both properties use the same flags, and both differ from the other view models here
            // only in the third flag being true.
            list.Add(new ViewModelPropertyInfo(this._SyncModeProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(this._SyncResultProperty, false, false, true, false));
        }
    }
}
