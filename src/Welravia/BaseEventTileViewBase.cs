/*
 * View base for event tiles bound to BaseEventTileViewModel. It adds no bindings of its own and
 * only exposes a BaseEventTileTriggerBoxVC component. That component comes from the serialized
 * field when one is assigned in the inspector. Otherwise, on first access, it comes from
 * ViewBindings.EnsureComponent on this GameObject and is cached in the field.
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
    public class BaseEventTileViewBase : Welravia.BaseObjectView
    {
        
        [UnityEngine.SerializeField()]
        private BaseEventTileTriggerBoxVC _BaseEventTileTriggerBoxVC;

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
                return typeof(BaseEventTileViewModel);
            }
        }
        
        public BaseEventTileViewModel BaseEventTile
        {
            get
            {
                return ((BaseEventTileViewModel)(this.ViewModelObject));
            }
        }
        
        public virtual BaseEventTileTriggerBoxVC BaseEventTileTriggerBoxVC
        {
            get
            {
                if ((this._BaseEventTileTriggerBoxVC == null))
                {
                    // This lookup runs only while the field is null; later calls reuse the cached
                    // reference.
                    this._BaseEventTileTriggerBoxVC = ViewBindings.EnsureComponent<BaseEventTileTriggerBoxVC>(this.gameObject);
                }
                return this._BaseEventTileTriggerBoxVC;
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
