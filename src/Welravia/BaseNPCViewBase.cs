/*
 * View base for NPCs bound to BaseNPCViewModel. Because it derives from BaseCharacterView, the
 * character behaviour it inherits, such as the Speed binding, still applies through base.Bind. It
 * adds two trigger-box components, an auto-gossip box and a general NPC box. Each comes from its
 * serialized field if assigned, or else from ViewBindings.EnsureComponent on this GameObject when
 * first read, and is kept in that field afterwards.
 */
using UnityEngine;
using System;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BaseNPCViewBase : Welravia.BaseCharacterView
    {
        
        [UnityEngine.SerializeField()]
        private BaseNPCAutoGossipTriggerBoxVC _BaseNPCAutoGossipTriggerBoxVC;
        
        [UnityEngine.SerializeField()]
        private BaseNPCTriggerBoxVC _BaseNPCTriggerBoxVC;

        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof(BaseNPCViewModel);
            }
        }
        
        public BaseNPCViewModel BaseNPC
        {
            get
            {
                return ((BaseNPCViewModel)(this.ViewModelObject));
            }
        }
        
        public virtual BaseNPCAutoGossipTriggerBoxVC BaseNPCAutoGossipTriggerBoxVC
        {
            get
            {
                if ((this._BaseNPCAutoGossipTriggerBoxVC == null))
                {
                    // This lookup runs only while the field is null; once filled, the field is
                    // returned directly.
                    this._BaseNPCAutoGossipTriggerBoxVC = ViewBindings.EnsureComponent<BaseNPCAutoGossipTriggerBoxVC>(this.gameObject);
                }
                return this._BaseNPCAutoGossipTriggerBoxVC;
            }
        }
        
        public virtual BaseNPCTriggerBoxVC BaseNPCTriggerBoxVC
        {
            get
            {
                if ((this._BaseNPCTriggerBoxVC == null))
                {
                    // Handled the same way as the auto-gossip box but in its own field, so each
                    // trigger box is obtained independently on its first access.
                    this._BaseNPCTriggerBoxVC = ViewBindings.EnsureComponent<BaseNPCTriggerBoxVC>(this.gameObject);
                }
                return this._BaseNPCTriggerBoxVC;
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
        }
        
        /// <summary>
        /// Used to bind event handlers and view model properties
        /// </summary>
        public override void Bind()
        {
            base.Bind();
        }
    }
}
