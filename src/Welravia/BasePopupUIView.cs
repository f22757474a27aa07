/*
 * Base for popups that announce becoming active or inactive through a game status command and a UI
 * depth push or pop.
 */
namespace Welravia
{
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.Bindings;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;
    using UnityEngine.Events;
    using uFrame.MVVM.Views;
    public class BasePopupUIView : BasePopupUIViewBase
    {
        /// <summary>
        /// Action carried by the depth push; it defaults to Close in Awake, and subclasses can
        /// replace it.
        /// </summary>
        protected UnityAction _uiDepthChangedAction;

        protected override void Awake()
        {
            base.Awake();
            _uiDepthChangedAction = Close;
        }

        protected override void OnActive()
        {
            base.OnActive();
            this.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup, NextPopupType = BasePopupUI.PopupType });

            // The push follows the status change; OnInactive publishes the matching pop without an
            // action.
            this.Publish(new UIDepthChangedEvent (UIDepthChangeType.Push, _uiDepthChangedAction));
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            Debug.Log("OnInactive : " + name, this.gameObject);
            this.Publish(new GameStatusChangeToPrevStatusCommand { PrevPopupType = BasePopupUI.PopupType });

            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
        }
    }
}
