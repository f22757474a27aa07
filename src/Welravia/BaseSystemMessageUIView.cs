/*
 * Shows a system-message popup: each ShowSystemMessageCommand writes its text into the label and
 * calls Show, so a new message replaces the old one and replays the show animation.
 */
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class BaseSystemMessageUIView : BaseSystemMessageUIViewBase
    {
        TextMeshProUGUI _textSystemMessage;

        protected override void Awake()
        {
            base.Awake();
            // Requires uiContainer to be assigned and to hold a PnlSystemMessage/TextMessage child
            // with a TextMeshProUGUI.
            _textSystemMessage = uiContainer.transform.Find("PnlSystemMessage/TextMessage").GetComponent<TextMeshProUGUI>();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<ShowSystemMessageCommand>()
                .Subscribe(ShowSystemMessageHandler)
                .DisposeWith(this);
        }

        void ShowSystemMessageHandler(ShowSystemMessageCommand data)
        {
            _textSystemMessage.text = data.Message;
            Show();
        }
    }
}
