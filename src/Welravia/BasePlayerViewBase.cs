/*
 * Generated uFrame view base for the player, extending the character view with a
 * BasePlayerViewModel. On model creation it copies the inspector's playable character and both
 * control-blocking flags into the model after the inherited values. Three view components, trigger
 * box, touch controller and gossip, are provided lazily through getters. Bind adds nothing beyond
 * the inherited bindings, and ExecuteSetPlayerCharacter forwards a command to the model with the
 * model as sender.
 */
using System;
using UnityEngine;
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
    /// This is the View associated with the BasePlayerViewModel ViewModel.
    /// </summary>
    public class BasePlayerViewBase : BaseCharacterView {
        /// <summary>
        /// Serialized component references, each filled on first access by its getter when unset.
        /// </summary>
        [SerializeField]
        private BasePlayerTriggerBoxVC _BasePlayerTriggerBoxVC;
        
        [SerializeField]
        private BasePlayerTouchControllerVC _BasePlayerTouchControllerVC;
        
        [SerializeField]
        private BasePlayerGossipVC _BasePlayerGossipVC;
        
        /// <summary>
        /// Hidden inspector values copied into the player model on creation.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public PlayableCharacter _PlayerCharacter;
        
        [SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public bool _BlockControl;
        
        [SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public bool _ForceBlockControl;
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        public override System.Type ViewModelType {
            get {
                return typeof(BasePlayerViewModel);
            }
        }
        /// <summary>
        /// Gets the Typed ViewModel.
        /// </summary>
        public BasePlayerViewModel BasePlayer {
            get {
                return ((BasePlayerViewModel)(ViewModelObject));
            }
        }
        /// <summary>
        /// Each component getter returns the serialized reference when set, otherwise ensures the
        /// component on this GameObject and caches it.
        /// </summary>
        public virtual BasePlayerTriggerBoxVC BasePlayerTriggerBoxVC {
            get {
                return _BasePlayerTriggerBoxVC = _BasePlayerTriggerBoxVC ?? ViewBindings.EnsureComponent<BasePlayerTriggerBoxVC>(gameObject);
            }
        }
        public virtual BasePlayerTouchControllerVC BasePlayerTouchControllerVC {
            get {
                return _BasePlayerTouchControllerVC = _BasePlayerTouchControllerVC ?? ViewBindings.EnsureComponent<BasePlayerTouchControllerVC>(gameObject);
            }
        }
        public virtual BasePlayerGossipVC BasePlayerGossipVC {
            get {
                return _BasePlayerGossipVC = _BasePlayerGossipVC ?? ViewBindings.EnsureComponent<BasePlayerGossipVC>(gameObject);
            }
        }
        /// <summary>
        /// Initializes the ViewModel when it is created
        /// </summary>
        /// <param name="viewModel">The viewModel.</param>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            // The inherited initialization runs first, so object and character values are set
            // before the player fields.
            base.InitializeViewModel(model);
            var viewModel = ((BasePlayerViewModel)(model));
            viewModel.PlayerCharacter = this._PlayerCharacter;
            viewModel.BlockControl = this._BlockControl;
            viewModel.ForceBlockControl = this._ForceBlockControl;
        }
        /// <summary>
        /// Bind the Commands/Events/Properties here
        /// </summary>
        public override void Bind() {
            base.Bind();
        }
        /// <summary>
        /// Sender is overwritten with this view's model before the command is pushed.
        /// </summary>
        public virtual void ExecuteSetPlayerCharacter(SetPlayerCharacterCommand command) {
            command.Sender = BasePlayer;
            BasePlayer.SetPlayerCharacter.OnNext(command);
        }
    }
}
