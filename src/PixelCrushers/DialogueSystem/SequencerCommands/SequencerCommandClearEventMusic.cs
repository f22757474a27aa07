/*
 * Clears music on the Event sound layer and also blanks the current main quest's
 * LastEventMusicPlayPoint field, the field SetEventMusic writes. Its parameters are a refresh flag
 * and fade-out and fade-in durations, defaulting to false, 1.5 and 1.0.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandClearEventMusic : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("[ClearEventMusic]");

            var refreshMusic = GetParameterAsBool(0, false);
            var fadeOutDuration = GetParameterAsFloat(1, 1.5f);
            var fadeInDuration = GetParameterAsFloat(2, 1.0f);

            var curFullQuestName = DialogueLua.GetVariable("CurQuestMainName").AsString;
            DialogueLua.SetQuestField(curFullQuestName, "LastEventMusicPlayPoint", string.Empty);

            var command = new Welravia.ClearMusicCommand();
            command.SoundLayer = Welravia.SoundLayer.Event;
            command.RefreshMusic = refreshMusic;
            command.FadeOutDuration = fadeOutDuration;
            command.FadeInDuration = fadeInDuration;
            // The command finishes only when the handler of the published command invokes
            // EndAction.
            command.EndAction = () => Stop();

            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(command);
        }
    }
}
