/*
 * Sequencer command that removes a fade. Parameter 0 is the duration (default 0), and parameter 1
 * picks the UI filter (default false). The command stays running until the filter calls back Stop.
 */
using Welravia;

using PixelCrushers.DialogueSystem;
using uFrame.Kernel;

using UnityEngine;
using UnityEngine.Events;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandFadeIn : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("FadeIn");

            float time = GetParameterAsFloat(0, 0);
            bool UIMode = GetParameterAsBool(1, false);

            // 화면 크기 사용 시
            if (UIMode)
            {
                // Stop is handed over as EndCallback, so this command ends when the filter handler
                // invokes it rather than right away.
                uFrameKernel.Instance.Publish(new ClearUIColorFilterCommand()
                {
                    Duration = time,
                    EndCallback = new UnityAction(Stop)
                });
            }
            // 실제 화면 사용 시
            else
            {
                // 화면 이펙트 끄기
                uFrameKernel.Instance.Publish(new ClearColorFilterCommand()
                {
                    Type = ColorFilterType.Full,
                    Duration = time,
                    EndCallback = new UnityAction(Stop)
                });
            }
        }
    }
}
