/*
 * Sequencer command that sets the FOW filter to the size in parameter 0 over the duration in
 * parameter 1, or clears it when the size is above 0.9.
 */
using Welravia;

using PixelCrushers.DialogueSystem;
using uFrame.Kernel;

using UnityEngine;
using UnityEngine.Events;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetFOWFilter : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("CameraFocus");

            float size = GetParameterAsFloat(0, 0);
            float time = GetParameterAsFloat(1, 0);

            // Example: a size of 1 clears, while 0.9 itself still sets. A missing size defaults to
            // 0 and sets size 0.
            if (size > 0.9)
            {
                uFrameKernel.Instance.Publish(new ClearFOWFilterCommand()
                {
                    Duration = time,
                    EndCallback = new UnityAction(Stop)
                });
            }
            else
            {
                uFrameKernel.Instance.Publish(new SetFOWFilterCommand()
                {
                    Size = size,
                    Duration = time,
                    EndCallback = new UnityAction(Stop)
                });
            }
        }
    }
}
