/*
 * Announces that a minigame has ended by publishing one event object, which is built once on awake
 * and reused on every run, then succeeds at once.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Welravia;
using uFrame.Kernel;

[BehaviorDesigner.Runtime.Tasks.TaskCategory("Welravia/Minigame")]
public class MinigameFail : BehaviorDesigner.Runtime.Tasks.Action {
    private MinigameOverEvent evt;
    
    public override void OnAwake() {
        this.evt = new MinigameOverEvent();
    }
    
    public override TaskStatus OnUpdate() {
        uFrameKernel.EventAggregator.Publish<MinigameOverEvent>(this.evt);
        return TaskStatus.Success;
    }
}
