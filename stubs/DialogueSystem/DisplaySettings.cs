// Stand-in for the Dialogue System's DisplaySettings (the DialogueSystemController's display options).
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    [System.Serializable]
    public class DisplaySettings
    {
        public GameObject dialogueUI;
        public LocalizationSettings localizationSettings = new LocalizationSettings();
        public SubtitleSettings subtitleSettings = new SubtitleSettings();
        public CameraSettings cameraSettings = new CameraSettings();
        public InputSettings inputSettings = new InputSettings();

        [System.Serializable]
        public class LocalizationSettings
        {
            public string language = string.Empty;
        }

        [System.Serializable]
        public class SubtitleSettings
        {
            /// <summary>
            /// Only Never and Always exist here; the Dialogue System's ContinueButtonMode has
            /// further modes such as Optional.
            /// </summary>
            public enum ContinueButtonMode { Never, Always }

            public bool showNPCSubtitlesDuringLine = true;
            public bool showPCSubtitlesDuringLine = true;   // the game shows PC lines in its own PC panel
            public float subtitleCharsPerSecond = 30;
            public float minSubtitleSeconds = 2;
            public ContinueButtonMode continueButton = ContinueButtonMode.Never;
        }

        [System.Serializable]
        public class CameraSettings
        {
            public string defaultSequence = "Delay({{end}})";
        }

        [System.Serializable]
        public class InputSettings
        {
            public bool alwaysForceResponseMenu = false;
        }
    }
}
