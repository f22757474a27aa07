/*
 * Debug overlay showing frame rate, version, a fixed mode label and the latest game state, with a
 * field for retyping the time scale. Enabling starts a once-a-second frame counter and fills the
 * static labels, and disabling stops the counter. Binding subscribes to game status events and the
 * field's end-edit event, and initialising seeds the field with the current time scale.
 */
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    public class HudDebugUIView : HudDebugUIViewBase
    {
        public UnityEngine.UI.InputField	timeScaleInputField;
        public TMPro.TextMeshProUGUI 		textMode;
        public TMPro.TextMeshProUGUI 		textGameState;
        public TMPro.TextMeshProUGUI 		textFPS;
        public TMPro.TextMeshProUGUI 		textVersion;

        protected override void OnEnable ()
        {
            base.OnEnable();

            // Started on every enable and stopped in OnDisable, so only one counting loop runs at
            // a time.
            StartCoroutine(ShowFPS());
            SetVerstionText();
            SetModeText();
        }

        protected override void OnDisable ()
        {
            base.OnDisable();

            StopAllCoroutines();
        }

        public override void Bind ()
        {
            base.Bind();

            this.OnEvent<GameStatusChangedEvent>().Subscribe(SetGameStateText).DisposeWith(this);
            timeScaleInputField.onEndEdit.AddListener(OnTimeScaleInputFieldEndEdit);
        }

        protected override void Initialize ()
        {
            base.Initialize();

            timeScaleInputField.text = UnityEngine.Time.timeScale.ToString();
        }

        void OnTimeScaleInputFieldEndEdit (string value)
        {
            // The text is parsed as a number, so typing 2 doubles game speed and 0 stops
            // scaled time.
            float timeScale;
            if (float.TryParse(value, out timeScale))
                UnityEngine.Time.timeScale = timeScale;
        }

        System.Collections.IEnumerator ShowFPS ()
        {
            float prevFPS = UnityEngine.Time.frameCount;

            while (true)
            {
                yield return new UnityEngine.WaitForSecondsRealtime(1.0f);

                // Shows the frames counted since the previous tick: for example, a frameCount of
                // 600 and then 660 displays FPS : 60.0.
                textFPS.text = string.Format("FPS : {0:0.0}", UnityEngine.Time.frameCount - prevFPS);
                prevFPS = UnityEngine.Time.frameCount;
            }
        }

        void SetVerstionText ()
        {
            textVersion.text = string.Format("v{0}", MMTools.GetGameVersion());
        }

        void SetModeText ()
        {
            textMode.text = "Mode : Play";
        }

        void SetGameStateText (GameStatusChangedEvent data)
        {
            textGameState.text = "GameState : " + data.Status;
        }
    }
}
