/*
 * Sequencer command that turns the sepia filter on when parameter 0 is true and off otherwise; the
 * default is off.
 */
using Welravia;

using PixelCrushers.DialogueSystem;
using uFrame.Kernel;

using UnityEngine;
using UnityEngine.Events;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetSepiaFilter : SequencerCommand
    {
        public void Start()
        {
            bool filterMode = GetParameterAsBool(0, false);

            if (filterMode)
            {
                // No duration is sent, and this command ends when the filter handler calls Stop
                // through EndCallback.
                uFrameKernel.Instance.Publish(new SetSepiaFilterCommand()
                {
                    EndCallback = new UnityAction(Stop)
                });
            }
            else
            {
                uFrameKernel.Instance.Publish(new ClearSpeiaFilterCommand()
                {
                    EndCallback = new UnityAction(Stop)
                });
            }
        }
    }
}
