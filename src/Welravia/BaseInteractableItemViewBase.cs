/*
 * View base for interactable items, built on BaseItemView and bound to
 * BaseInteractableItemViewModel. It adds no property bindings, and InitializeViewModel and Bind
 * only defer to the base class. Its one addition is a BaseInteractableItemTriggerBoxVC component.
 * That component comes from the serialized field when assigned, or else from
 * ViewBindings.EnsureComponent on this GameObject at first access, and is then cached.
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
    public class BaseInteractableItemViewBase : Welravia.BaseItemView
    {
        
        [UnityEngine.SerializeField()]
        private BaseInteractableItemTriggerBoxVC _BaseInteractableItemTriggerBoxVC;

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
                return typeof(BaseInteractableItemViewModel);
            }
        }
        
        public BaseInteractableItemViewModel BaseInteractableItem
        {
            get
            {
                return ((BaseInteractableItemViewModel)(this.ViewModelObject));
            }
        }
        
        public virtual BaseInteractableItemTriggerBoxVC BaseInteractableItemTriggerBoxVC
        {
            get
            {
                if ((this._BaseInteractableItemTriggerBoxVC == null))
                {
                    // This lookup runs only while the field is null; after that, the stored
                    // reference is returned unchanged.
                    this._BaseInteractableItemTriggerBoxVC = ViewBindings.EnsureComponent<BaseInteractableItemTriggerBoxVC>(this.gameObject);
                }
                return this._BaseInteractableItemTriggerBoxVC;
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
