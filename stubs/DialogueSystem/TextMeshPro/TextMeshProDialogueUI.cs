// Stand-in for PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProDialogueUI and its controls: shows subtitles in
// the NPC/PC TextMeshPro subtitle panels and responses in the response menu's buttons.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PixelCrushers.DialogueSystem.TextMeshPro
{
    [Serializable]
    public class TextMeshProSubtitleControls
    {
        public Graphic panel;
        public TextMeshProUGUI line;
        public Image portraitImage;
        public TextMeshProUGUI portraitName;
        public Button continueButton;

        public void Show(Subtitle subtitle, bool showContinueButton)
        {
            SetActive(true);
            if (line != null) { line.gameObject.SetActive(true); line.text = subtitle.formattedText.text; }
            // The portrait image is never set in this stub; the Dialogue System shows the
            // speaker's portrait in portraitImage.
            if (portraitName != null) portraitName.text = subtitle.speakerInfo != null ? subtitle.speakerInfo.Name : string.Empty;
            if (continueButton != null) continueButton.gameObject.SetActive(showContinueButton);
        }

        public void SetActive(bool value)
        {
            if (panel != null) panel.gameObject.SetActive(value);
            if (!value && continueButton != null) continueButton.gameObject.SetActive(false);
        }
    }

    [Serializable]
    public class TextMeshProResponseMenuControls
    {
        public Graphic panel;
        public TextMeshProResponseButton[] buttons = new TextMeshProResponseButton[0];

        public void Show(Response[] responses, TextMeshProDialogueUI ui)
        {
            if (panel != null) panel.gameObject.SetActive(true);
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i] == null) continue;
                var response = responses != null && i < responses.Length ? responses[i] : null;
                buttons[i].Set(response, ui);
            }
        }

        public void Hide()
        {
            if (panel != null) panel.gameObject.SetActive(false);
            foreach (var b in buttons) if (b != null) b.Set(null, null);
        }
    }

    [Serializable]
    public class TextMeshProDialogueControls
    {
        public Graphic panel;
        public TextMeshProSubtitleControls npcSubtitle = new TextMeshProSubtitleControls();
        public TextMeshProSubtitleControls pcSubtitle = new TextMeshProSubtitleControls();
        public TextMeshProResponseMenuControls responseMenu = new TextMeshProResponseMenuControls();
    }

    /// <summary>A response menu button: clicking it sends its response to the dialogue UI.</summary>
    public class TextMeshProResponseButton : MonoBehaviour
    {
        public Button button;
        public TextMeshProUGUI label;
        public Response response;
        TextMeshProDialogueUI _ui;

        public void Set(Response response, TextMeshProDialogueUI ui)
        {
            this.response = response;
            _ui = ui;
            // Response.enabled is not checked in this stub, so every response's button can be
            // clicked; the Dialogue System makes a disabled response's button non-interactable.
            gameObject.SetActive(response != null);
            if (label != null) label.text = response != null ? response.formattedText.text : string.Empty;
            if (button != null)
            {
                button.onClick.RemoveListener(OnClick);
                if (response != null) button.onClick.AddListener(OnClick);
            }
        }

        public void OnClick()
        {
            if (_ui != null && response != null) _ui.OnClick(response);
        }
    }

    public class TextMeshProDialogueUI : AbstractDialogueUI
    {
        public TextMeshProDialogueControls dialogue = new TextMeshProDialogueControls();

        public override void Open()
        {
            base.Open();
            if (dialogue.panel != null) dialogue.panel.gameObject.SetActive(true);
            dialogue.npcSubtitle.SetActive(false);
            dialogue.pcSubtitle.SetActive(false);
            dialogue.responseMenu.Hide();
        }

        public override void Close()
        {
            dialogue.npcSubtitle.SetActive(false);
            dialogue.pcSubtitle.SetActive(false);
            dialogue.responseMenu.Hide();
            if (dialogue.panel != null) dialogue.panel.gameObject.SetActive(false);
            base.Close();
        }

        TextMeshProSubtitleControls Controls(Subtitle subtitle)
        {
            return subtitle != null && subtitle.speakerInfo != null && subtitle.speakerInfo.IsPlayer ? dialogue.pcSubtitle : dialogue.npcSubtitle;
        }

        public override void ShowSubtitle(Subtitle subtitle)
        {
            if (subtitle == null) return;
            dialogue.responseMenu.Hide();
            var controls = Controls(subtitle);
            (controls == dialogue.pcSubtitle ? dialogue.npcSubtitle : dialogue.pcSubtitle).SetActive(false);
            var settings = DialogueManager.Instance != null ? DialogueManager.Instance.displaySettings.subtitleSettings : null;
            // In this stub only the Always mode shows the continue button; the Dialogue System
            // also shows it in other modes, such as Optional.
            controls.Show(subtitle, settings != null && settings.continueButton == DisplaySettings.SubtitleSettings.ContinueButtonMode.Always);
        }

        public override void HideSubtitle(Subtitle subtitle)
        {
            Controls(subtitle).SetActive(false);
        }

        public override void ShowResponses(Subtitle subtitle, Response[] responses, float timeout)
        {
            base.ShowResponses(subtitle, responses, timeout);
            dialogue.npcSubtitle.SetActive(false);
            dialogue.pcSubtitle.SetActive(false);
            dialogue.responseMenu.Show(responses, this);
        }

        public override void HideResponses()
        {
            base.HideResponses();
            dialogue.responseMenu.Hide();
        }
    }
}
