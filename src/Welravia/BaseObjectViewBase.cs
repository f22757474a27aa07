/*
 * Generated uFrame view base that links a scene object to a BaseObjectViewModel. Values set in the
 * inspector for name, status and object type are copied into the new model in InitializeViewModel.
 * Bind then, per toggle, subscribes NameInUnityChanged and StatusChanged to the model's properties
 * and SetupObjectExecuted to its SetupObject command. The Execute methods push SetupObject
 * commands into the model with the model itself as sender, and the empty virtual handlers are left
 * for subclasses to override.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using uFrame.MVVM.Attributes;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;
using UniRx;

namespace Welravia {
    /// <summary>
    /// This is the View associated with the BaseObjectViewModel ViewModel.
    /// </summary>
    public class BaseObjectViewBase : ViewBase {
        /// <summary>
        /// Serialized component reference; the TriggerIconNewVC property fills it on first access
        /// when it is unset.
        /// </summary>
        [SerializeField]
        private TriggerIconNewVC _TriggerIconNewVC;
        
        /// <summary>
        /// Hidden inspector values copied into the view model when it is created.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public string _NameInUnity;
        
        [SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public int _Status;
        
        [SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public ObjectType _ObjectType;
        
        /// <summary>
        /// Passed to BindProperty as its only-when-changed flag; FormerlySerializedAs maps the
        /// older serialized name so existing scene data still loads into it.
        /// </summary>
        [UFGroup("NameInUnity")]
        [SerializeField]
        [FormerlySerializedAs("_NameInUnityonlyWhenChanged")]
        [HideInInspector]
        protected bool _NameInUnityOnlyWhenChanged;
        
        [UFGroup("Status")]
        [SerializeField]
        [FormerlySerializedAs("_StatusonlyWhenChanged")]
        [HideInInspector]
        protected bool _StatusOnlyWhenChanged;
        
        /// <summary>
        /// Each Bind toggle decides whether the matching handler is wired in Bind; switching one
        /// off leaves that handler uncalled by the model.
        /// </summary>
        [HideInInspector]
        [UFToggleGroup("NameInUnity")]
        public bool _BindNameInUnity = true;
        
        [UFToggleGroup("SetupObject")]
        [HideInInspector]
        public bool _BindSetupObject = true;
        
        [HideInInspector]
        [UFToggleGroup("Status")]
        public bool _BindStatus = true;
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        public override System.Type ViewModelType {
            get {
                return typeof(BaseObjectViewModel);
            }
        }
        /// <summary>
        /// Gets the Typed ViewModel.
        /// </summary>
        public BaseObjectViewModel BaseObject {
            get {
                return ((BaseObjectViewModel)(ViewModelObject));
            }
        }
        /// <summary>
        /// Returns the cached component, otherwise ensures one on this GameObject and caches it for
        /// later calls.
        /// </summary>
        public virtual TriggerIconNewVC TriggerIconNewVC {
            get {
                return _TriggerIconNewVC = _TriggerIconNewVC ?? ViewBindings.EnsureComponent<TriggerIconNewVC>(gameObject);
            }
        }
        /// <summary>
        /// Initializes the ViewModel when it is created
        /// </summary>
        /// <param name="viewModel">The viewModel.</param>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            // The base runs first, then inspector values seed the model, overwriting what it held.
            base.InitializeViewModel(model);
            var viewModel = ((BaseObjectViewModel)(model));
            viewModel.NameInUnity = this._NameInUnity;
            viewModel.Status = this._Status;
            viewModel.ObjectType = this._ObjectType;
        }
        /// <summary>
        /// Bind the Commands/Events/Properties here
        /// </summary>
        public override void Bind() {
            base.Bind();
            if ((this._BindNameInUnity == true)) {
                // The handler receives the model's NameInUnity property updates, subject to the
                // only-when-changed flag.
                ViewBindings.BindProperty<string>(this, BaseObject.NameInUnityProperty, this.NameInUnityChanged, _NameInUnityOnlyWhenChanged);
            }
            if ((this._BindSetupObject == true)) {
                ViewBindings.BindCommandExecuted(this, BaseObject.SetupObject, this.SetupObjectExecuted);
            }
            if ((this._BindStatus == true)) {
                ViewBindings.BindProperty<int>(this, BaseObject.StatusProperty, this.StatusChanged, _StatusOnlyWhenChanged);
            }
        }
        public virtual void NameInUnityChanged(string arg1) {
        }
        public virtual void SetupObjectExecuted(SetupObjectCommand command) {
        }
        public virtual void StatusChanged(int arg1) {
        }
        /// <summary>
        /// Sender is overwritten with this view's model before the command is pushed.
        /// </summary>
        public virtual void ExecuteSetupObject(SetupObjectCommand command) {
            command.Sender = BaseObject;
            BaseObject.SetupObject.OnNext(command);
        }
        /// <summary>
        /// Wraps the GameObject as the command argument and sends it with this view's model as
        /// sender.
        /// </summary>
        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg) {
            BaseObject.SetupObject.OnNext(new SetupObjectCommand() {
                Sender = BaseObject,
                Argument = arg,
            });
        }
    }
}
