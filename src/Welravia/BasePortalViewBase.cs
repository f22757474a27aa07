/*
 * Generated uFrame view base for portals backed by a BasePortalViewModel. Portal type, unlock
 * state and level parameter come from the inspector into the model when it is created, after the
 * inherited values. Bind adds, when its toggle is on, a subscription of IsUnlockedChanged to the
 * unlock property honoring the only-when-changed flag. The two ExecuteSetupNextLevel overloads
 * push a SetupNextLevel command with this portal's model as sender.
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
    /// This is the View associated with the BasePortalViewModel ViewModel.
    /// </summary>
    public class BasePortalViewBase : BaseObjectView {
        /// <summary>
        /// Serialized trigger-box component; its getter fills it on first access when unset.
        /// </summary>
        [SerializeField]
        private BasePortalTriggerBoxVC _BasePortalTriggerBoxVC;
        
        /// <summary>
        /// Hidden inspector values copied into the portal model on creation.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public PortalType _Type;
        
        [SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public bool _IsUnlocked;
        
        [SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public string _LevelParameter;
        
        /// <summary>
        /// Only-when-changed flag passed to BindProperty; FormerlySerializedAs maps the older
        /// serialized name so existing data loads.
        /// </summary>
        [UFGroup("IsUnlocked")]
        [SerializeField]
        [FormerlySerializedAs("_IsUnlockedonlyWhenChanged")]
        [HideInInspector]
        protected bool _IsUnlockedOnlyWhenChanged;
        
        /// <summary>
        /// When false, Bind leaves IsUnlockedChanged unwired.
        /// </summary>
        [HideInInspector]
        [UFToggleGroup("IsUnlocked")]
        public bool _BindIsUnlocked = true;
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        public override System.Type ViewModelType {
            get {
                return typeof(BasePortalViewModel);
            }
        }
        /// <summary>
        /// Gets the Typed ViewModel.
        /// </summary>
        public BasePortalViewModel BasePortal {
            get {
                return ((BasePortalViewModel)(ViewModelObject));
            }
        }
        /// <summary>
        /// Returns the cached component, otherwise ensures one on this GameObject and caches it.
        /// </summary>
        public virtual BasePortalTriggerBoxVC BasePortalTriggerBoxVC {
            get {
                return _BasePortalTriggerBoxVC = _BasePortalTriggerBoxVC ?? ViewBindings.EnsureComponent<BasePortalTriggerBoxVC>(gameObject);
            }
        }
        /// <summary>
        /// Initializes the ViewModel when it is created
        /// </summary>
        /// <param name="viewModel">The viewModel.</param>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            var viewModel = ((BasePortalViewModel)(model));
            viewModel.Type = this._Type;
            viewModel.IsUnlocked = this._IsUnlocked;
            viewModel.LevelParameter = this._LevelParameter;
        }
        /// <summary>
        /// Bind the Commands/Events/Properties here
        /// </summary>
        public override void Bind() {
            base.Bind();
            if ((this._BindIsUnlocked == true)) {
                ViewBindings.BindProperty<bool>(this, BasePortal.IsUnlockedProperty, this.IsUnlockedChanged, _IsUnlockedOnlyWhenChanged);
            }
        }
        /// <summary>
        /// Empty handler for subclasses, called with each unlock value the binding delivers.
        /// </summary>
        public virtual void IsUnlockedChanged(bool arg1) {
        }
        /// <summary>
        /// Creates a new command with no payload and this portal's model as sender.
        /// </summary>
        public virtual void ExecuteSetupNextLevel() {
            BasePortal.SetupNextLevel.OnNext(new SetupNextLevelCommand() {
                Sender = BasePortal,
            });
        }
        /// <summary>
        /// Overwrites the given command's Sender with this portal's model before pushing it.
        /// </summary>
        public virtual void ExecuteSetupNextLevel(SetupNextLevelCommand command) {
            command.Sender = BasePortal;
            BasePortal.SetupNextLevel.OnNext(command);
        }
    }
}
