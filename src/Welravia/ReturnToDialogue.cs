/*
 * Publishes a FinishMinigameCommand through the uFrame kernel's event aggregator and succeeds in
 * the same update.
 */
#pragma warning disable 1591
using UnityEngine;
using uFrame.Kernel;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using BehaviorDesigner.Runtime;
using System;
using BehaviorDesigner.Runtime.Tasks;

namespace Welravia
{ 
    [TaskCategory("Welravia")]
    [TaskDescription("Finish MiniGame")]
    public class ReturnToDialogue : BehaviorDesigner.Runtime.Tasks.Action 
    {
        FinishMinigameCommand cmd;

        public override void OnAwake()
        {
            // One command instance is created per task at awake, and the same object is published
            // on every update.
            cmd = new FinishMinigameCommand();

        }


        public override TaskStatus OnUpdate()
        {
            
            uFrameKernel.EventAggregator.Publish(cmd);
            return TaskStatus.Success;
        }
    }
}    
#pragma warning restore 1591
