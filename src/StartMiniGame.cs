/*
 * Publishes a minigame start command carrying the goal, timer and category through the uFrame
 * event aggregator, then succeeds in the same tick.
 */
using UnityEngine;
using Welravia;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using uFrame.Kernel;


[TaskDescription("Publish MiniGame Start Command  \n MiniGame Category : Tap .. \n Usage : Goal - count to tap or time to push , Timer - timer/seconds")]
[TaskCategory("Welravia/Minigame")]
public class StartMiniGame : Action
{
    public SharedInt goal;
    public SharedFloat timer;
    public MinigameCategory gameCategory;

    StartMinigameCommand cmd;

    public StartMiniGame() {}

    public override void OnAwake()
    {
        // One command instance is made per awake, then refilled and republished on every run.
        cmd = new StartMinigameCommand ();
    }

    public override TaskStatus OnUpdate()
    {
        cmd.Goal = goal.Value;
        cmd.Timer = timer.Value;
        cmd.MinigameCategory = gameCategory;
       
        uFrameKernel.EventAggregator.Publish ( cmd );

        return TaskStatus.Success;
    }

    public override void OnBehaviorComplete()
    {
        // Resets the shared goal and timer, so other tasks reading them after completion see
        // zeros.
        goal.Value = 0;
        timer.Value = 0f;
    }
}
