// Stand-in for PixelCrushers.DialogueSystem.DialogueTime: the clock the sequencer and barks use
// (game time when Mode is Gameplay, unscaled time when Realtime).
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueTime
    {
        public enum TimeMode { Realtime, Gameplay }

        public static TimeMode Mode = TimeMode.Realtime;

        public static float time { get { return Mode == TimeMode.Gameplay ? Time.time : Time.realtimeSinceStartup; } }
    }
}
