/*
 * Logs the given sound name and publishes it as a PlayEffectSoundCommand.
 */
using Welravia;
using uFrame.Kernel;
using UnityEngine;


public class PlayAnimationEffectSound : uFrameComponent
{
   
    public void PlayEffectSound(string effectSoundName)
    {
        Debug.Log("PlayEffectSound : " + effectSoundName);
        this.Publish(new PlayEffectSoundCommand() { SoundName = effectSoundName});
    }
}
