/*
 * Sends a text message to the minigame by publishing a reused command object when the task starts.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Welravia;
using uFrame.Kernel;

[BehaviorDesigner.Runtime.Tasks.TaskCategory("Welravia/Minigame")]
public class MinigameMessage : BehaviorDesigner.Runtime.Tasks.Action {
    public SharedString message;
    
    private MinigameMessageCommand cmd;
    
    public override void OnAwake() {
        this.cmd = new MinigameMessageCommand();
    }
    
    public override void OnStart() {
        // With no message the task logs and publishes nothing, and the command keeps any earlier
        // text.
        if ( message.IsNone ) {
            Debug.LogError("no message assigned. do nothing");
            return;
        }
        cmd.Message = message.Value;
        uFrameKernel.EventAggregator.Publish<MinigameMessageCommand>(cmd);
    }
}
