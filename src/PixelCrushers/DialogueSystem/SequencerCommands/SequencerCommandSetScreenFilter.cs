/*
 * Sequencer command that applies a palette color to the full-screen color filter over the duration
 * in parameter 1. It clears the filter instead when parameter 0 is "0" or names no real color.
 */
using Welravia;

using PixelCrushers.DialogueSystem;
using uFrame.Kernel;

using UnityEngine;
using UnityEngine.Events;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetScreenFilter : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("SetScreenFilter");

            string colorPalette = GetParameter(0);

            // parameter가 0일 경우 오류가 발생할 수 있으니 이펙트 해재로 간주한다.
            if (colorPalette == "0")
            {
                // Parameter 1 is read separately in each branch, and defaults to 0 when absent.
                uFrameKernel.Instance.Publish(new ClearColorFilterCommand()
                {
                    Type = ColorFilterType.Full,
                    Duration = GetParameterAsFloat(1, 0),
                    EndCallback = new UnityAction(Stop)
                });
                return;
            }

            // clear, reset and unknown names all come back as Color.clear and fall into the clear
            // branch.
            Color color = ColorPalette.GetColor(colorPalette);

            // 지우기를 할 경우 색상 값이 투명으로 지정되어 있어야 한다.
            if (color == Color.clear)
            {
                uFrameKernel.Instance.Publish(new ClearColorFilterCommand()
                {
                    Type = ColorFilterType.Full,
                    Duration = GetParameterAsFloat(1, 0),
                    EndCallback = new UnityAction(Stop)
                });
                return;
            }

            // Example: SetScreenFilter(night, 1.5) publishes a Full SetColorFilterCommand with the
            // night palette color that lasts 1.5 s.
            uFrameKernel.Instance.Publish(new SetColorFilterCommand()
            {
                Type = ColorFilterType.Full,
                Color = color,
                Duration = GetParameterAsFloat(1, 0),
                EndCallback = new UnityAction(Stop)
            });
        }
    }
}
