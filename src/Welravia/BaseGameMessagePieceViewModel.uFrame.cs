/*
 * Generated view model for one game-message piece: it holds an active flag, a TextMeshPro text
 * component and a CanvasGroup as reactive properties, plus a reset signal. Bind must run first,
 * since it creates the property objects and the signal that the accessors and
 * ExecuteResetGameMessagePiece dereference. Only the active flag is persisted by Read and Write;
 * the two component references are not. FillCommands and FillProperties expose the signal and the
 * three properties by name to the MVVM framework.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using TMPro;

namespace Welravia
{
    public class BaseGameMessagePieceViewModelBase : ViewModel 
    {
        /// <summary>
        /// Backing reactive properties stay null until Bind; reading IsActive, TextMessage or
        /// MessageCanvasGroup earlier throws a NullReferenceException.
        /// </summary>
        private P<Boolean> _IsActiveProperty;
        
        private P<TMPro.TextMeshProUGUI> _TextMessageProperty;
        
        private P<UnityEngine.CanvasGroup> _MessageCanvasGroupProperty;
 
        private uFrame.MVVM.ViewModels.Signal<Welravia.ResetGameMessagePieceCommand> _ResetGameMessagePiece;
        public BaseGameMessagePieceViewModelBase(IEventAggregator aggregator) : 
                base(aggregator) {
        }
     
        public virtual P<System.Boolean> IsActiveProperty {
            get {
                return _IsActiveProperty;
            }
            set {
                _IsActiveProperty = value;
            }
        }
     
        public virtual P<TMPro.TextMeshProUGUI> TextMessageProperty {
            get {
                return _TextMessageProperty;
            }
            set {
                _TextMessageProperty = value;
            }
        }
     
        public virtual P<UnityEngine.CanvasGroup> MessageCanvasGroupProperty {
            get {
                return _MessageCanvasGroupProperty;
            }
            set {
                _MessageCanvasGroupProperty = value;
            }
        }
     
        /// <summary>
        /// Plain-value accessors read and write through the P&lt;T&gt; wrapper's Value, so a change
        /// goes through the reactive property rather than a field.
        /// </summary>
        public virtual System.Boolean IsActive {
            get {
                return IsActiveProperty.Value;
            }
            set {
                IsActiveProperty.Value = value;
            }
        }
     
        public virtual TMPro.TextMeshProUGUI TextMessage {
            get {
                return TextMessageProperty.Value;
            }
            set {
                TextMessageProperty.Value = value;
            }
        }
     
        public virtual UnityEngine.CanvasGroup MessageCanvasGroup {
            get {
                return MessageCanvasGroupProperty.Value;
            }
            set {
                MessageCanvasGroupProperty.Value = value;
            }
        }
     
        public virtual uFrame.MVVM.ViewModels.Signal<Welravia.ResetGameMessagePieceCommand> ResetGameMessagePiece {
            get {
                return _ResetGameMessagePiece;
            }
            set {
                _ResetGameMessagePiece = value;
            }
        }
     

        public override void Bind() {
            base.Bind();
            // Each P<T> is given the same name as its plain accessor, and "IsActive" is also the
            // key that Read and Write use.
            this.ResetGameMessagePiece = new uFrame.MVVM.ViewModels.Signal<Welravia.ResetGameMessagePieceCommand>(this);
            this._IsActiveProperty = new P<System.Boolean>(this, "IsActive");
            this._TextMessageProperty = new P<TMPro.TextMeshProUGUI>(this, "TextMessage");
            this._MessageCanvasGroupProperty = new P<UnityEngine.CanvasGroup>(this, "MessageCanvasGroup");
        }

        /// <summary>
        /// Publishes a fresh ResetGameMessagePieceCommand on the signal for each call; it throws if
        /// Bind has not created the signal yet.
        /// </summary>
        public virtual void ExecuteResetGameMessagePiece() {
            this.ResetGameMessagePiece.OnNext(new ResetGameMessagePieceCommand());
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream) {
            base.Read(stream);
            // Only IsActive is restored; TextMessage and MessageCanvasGroup hold Unity component
            // references and are left as they are.
            IsActive = stream.DeserializeBool("IsActive");
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream) {
            base.Write(stream);
            stream.SerializeBool("IsActive", IsActive);
        }

        protected override void FillCommands(List<ViewModelCommandInfo> list) {
            base.FillCommands(list);
            // ParameterType void marks the reset command as taking no argument.
            list.Add(new ViewModelCommandInfo("ResetGameMessagePiece", ResetGameMessagePiece) {ParameterType = (typeof(void))});
        }

        protected override void FillProperties(List<ViewModelPropertyInfo> list) {
            base.FillProperties(list);
            // Registers the three backing properties in declaration order, each with the same four
            // false flags.
            list.Add(new ViewModelPropertyInfo(_IsActiveProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_TextMessageProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_MessageCanvasGroupProperty, false, false, false, false));
        }
    }
}
