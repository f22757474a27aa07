/*
 * A popup view for cloud sync. It seeds the model's SyncMode and SyncResult from inspector fields,
 * and it turns backup and restore calls into commands on the CloudServiceUIViewModel signals, each
 * command carrying the bound model as Sender.
 */
namespace Welravia {
    
    
    public class CloudServiceUIViewBase : BasePopupUIView {
        
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public SyncMode _SyncMode;
        
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public SyncResult _SyncResult;
        
        public override string DefaultIdentifier {
            get {
                // Returns a fixed identifier instead of deferring to the base, as the other view
                // bases here do.
                return "CloudServiceUI";
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(CloudServiceUIViewModel);
            }
        }
        
        public CloudServiceUIViewModel CloudServiceUI {
            get {
                return (CloudServiceUIViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            // The inspector values overwrite whatever SyncMode and SyncResult the model held
            // before initialization.
            CloudServiceUIViewModel _self = (CloudServiceUIViewModel)(model);
            _self.SyncMode = this._SyncMode;
            _self.SyncResult = this._SyncResult;
        }
        
        public override void Bind() {
            base.Bind();
        }
        
        /// <summary>
        /// This needs a bound model: CloudServiceUI is read first, then its BackupToCloud signal
        /// receives the new command. RestoreFromCloud below follows the same steps.
        /// </summary>
        public virtual void ExecuteBackupToCloud() {
            uFrame.MVVM.ViewModels.Signal<BackupToCloudCommand> commandSignal = this.CloudServiceUI.BackupToCloud;
            BackupToCloudCommand command = new BackupToCloudCommand();
            command.Sender = this.CloudServiceUI;
            commandSignal.OnNext(command);
        }
        
        public virtual void ExecuteRestoreFromCloud() {
            uFrame.MVVM.ViewModels.Signal<RestoreFromCloudCommand> commandSignal = this.CloudServiceUI.RestoreFromCloud;
            RestoreFromCloudCommand command = new RestoreFromCloudCommand();
            command.Sender = this.CloudServiceUI;
            commandSignal.OnNext(command);
        }
    }
}
