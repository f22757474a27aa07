/*
 * Connects a message-piece view to its BaseGameMessagePieceViewModel in three steps. When the
 * model is initialized, the inspector fields _IsActive, _TextMessage and _MessageCanvasGroup are
 * copied onto it. Bind then routes changes of IsActiveProperty to the overridable IsActiveChanged
 * hook, but only if _BindIsActive is set. Either ExecuteResetGameMessagePiece overload pushes a
 * ResetGameMessagePieceCommand on the model's ResetGameMessagePiece signal, with Sender set to
 * that model.
 */
using TMPro;
using uFrame.MVVM;
using uFrame.MVVM.Attributes;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Services;
using uFrame.MVVM.Views;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using System;

namespace Welravia
{
    public class BaseGameMessagePieceViewBase : uFrame.MVVM.Views.ViewBase
    {
        /// <summary>
        /// Inspector value copied into the model's IsActive during InitializeViewModel; it is not
        /// read again after that.
        /// </summary>
        [SerializeField]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [HideInInspector()]
        public bool _IsActive;

        [SerializeField]
        [HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public TMPro.TextMeshProUGUI _TextMessage;

        [SerializeField]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [HideInInspector()]
        public CanvasGroup _MessageCanvasGroup;

        /// <summary>
        /// Passed to BindProperty as its third argument. FormerlySerializedAs lets data saved under
        /// the older lower-case field name still load into this field.
        /// </summary>
        [UFGroup("IsActive")]
        [SerializeField()]
        [FormerlySerializedAs("_IsActiveonlyWhenChanged")]
        [HideInInspector()]
        protected bool _IsActiveOnlyWhenChanged;

        /// <summary>
        /// Defaults to true. When cleared in the inspector, Bind makes no subscription, and
        /// IsActiveChanged is never called from this class.
        /// </summary>
        [HideInInspector()]
        [UFToggleGroup("IsActive")]
        public bool _BindIsActive = true;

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
                return typeof(BaseGameMessagePieceViewModel);
            }
        }
        
        public BaseGameMessagePieceViewModel BaseGameMessagePiece
        {
            get
            {
                // This is a direct cast, so a bound model of any other type throws
                // InvalidCastException here.
                return (BaseGameMessagePieceViewModel)this.ViewModelObject;
            }
        }
        
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            BaseGameMessagePieceViewModel vm = ((BaseGameMessagePieceViewModel)(model));
            // The inspector values overwrite whatever the model already held for these three
            // members.
            vm.IsActive = this._IsActive;
            vm.TextMessage = this._TextMessage;
            vm.MessageCanvasGroup = this._MessageCanvasGroup;

        }
        
        public override void Bind()
        {
            base.Bind();
            if ((this._BindIsActive == true))
            {
                // Subscribes IsActiveChanged to the model's IsActiveProperty, so each IsActive
                // change reaches the hook with the new bool.
                this.BindProperty(this.BaseGameMessagePiece.IsActiveProperty, this.IsActiveChanged , _IsActiveOnlyWhenChanged);
            }
        }
        
        /// <summary>
        /// Called when IsActive is Changed
        /// </summary>
        public virtual void IsActiveChanged(bool arg1)
        {
        }
        
        public virtual void ExecuteResetGameMessagePiece()
        {
            // Builds a fresh command on each call, with Sender filled in so handlers can tell
            // which piece asked for the reset.
            this.BaseGameMessagePiece.ResetGameMessagePiece.OnNext(new Welravia.ResetGameMessagePieceCommand() {
                        Sender = this.BaseGameMessagePiece});
        }

        public virtual void ExecuteResetGameMessagePiece(Welravia.ResetGameMessagePieceCommand command)
        {
            // Any Sender the caller set is overwritten with this view's model before the command
            // is published.
            command.Sender = this.BaseGameMessagePiece;
            this.BaseGameMessagePiece.ResetGameMessagePiece.OnNext(command);
        }
    }
}
