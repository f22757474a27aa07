/*
 * Sequencer command that ends as soon as it starts; its Awake and OnDestroy hooks have empty
 * bodies, so it has no effect in a sequence.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UniRx;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandTempletet : SequencerCommand
    {
        public void Awake()
        {
        }

        public void Start()
        {
            Stop();
        }

        public void OnDestroy()
        {
        }
    }
}
