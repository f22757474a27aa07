/*
 * Sequencer command that fades to black over the number of seconds in parameter 0 (default 0). It
 * uses the UI color filter when parameter 1 is true and the full-screen camera filter otherwise.
 */
using PixelCrushers.DialogueSystem;
using Welravia;

using uFrame.Kernel;

using UnityEngine;
using UnityEngine.Events;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandFadeOut : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("FadeOut");

            float time = GetParameterAsFloat(0, 0);
            bool UIMode = GetParameterAsBool(1, false);

            // 화면 크기 사용 시
            if (UIMode)
            {
                uFrameKernel.Instance.Publish(new SetUIColorFilterCommand()
                {
                    Color = Color.black,
                    Duration = time,
                    EndCallback = new UnityAction(Stop)
                });
            }
            // 실제 화면 사용 시
            else
            {
                // Stop runs only when the filter handler invokes EndCallback, and that call is
                // what ends this sequencer command.
                uFrameKernel.Instance.Publish(new SetColorFilterCommand()
                {
                    Type = ColorFilterType.Full,
                    Color = Color.black,
                    Duration = time,
                    EndCallback = new UnityAction(Stop)
                });
            }
        }
    }
}
