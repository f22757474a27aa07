// Stand-in for PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProBarkUI: shows a bark line over a character for the
// line's duration; Hide/Show only change visibility while the bark keeps playing.
using TMPro;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.TextMeshPro
{
    public class TextMeshProBarkUI : MonoBehaviour
    {
        public TextMeshProUGUI textComponent;
        float _doneTime = -1;
        bool _shown;

        public bool IsPlaying { get { return _doneTime >= 0 && DialogueTime.time < _doneTime; } }

        /// <summary>Shows the subtitle's text for max(minSubtitleSeconds, length / subtitleCharsPerSecond).</summary>
        public void Bark(Subtitle subtitle)
        {
            var text = subtitle != null ? subtitle.formattedText.text : string.Empty;
            var settings = DialogueManager.Instance.displaySettings.subtitleSettings;
            _doneTime = DialogueTime.time + Mathf.Max(settings.minSubtitleSeconds, text.Length / Mathf.Max(1f, settings.subtitleCharsPerSecond));
            if (textComponent == null) textComponent = GetComponentInChildren<TextMeshProUGUI>(true);
            if (textComponent != null) textComponent.text = text;
            Show();
        }

        public void Show()
        {
            _shown = true;
            if (textComponent != null) textComponent.enabled = true;
        }

        public void Hide()
        {
            _shown = false;
            if (textComponent != null) textComponent.enabled = false;
        }

        void Update()
        {
            if (_shown && _doneTime >= 0 && !IsPlaying) { _doneTime = -1; Hide(); }
        }
    }
}
