/*
 * Publishes a command setting the minigame timer to timeLimit for the chosen category and succeeds
 * at once.
 */
using UnityEngine;
using Welravia;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using uFrame.Kernel;


[TaskCategory("Welravia/Minigame")]
public class StartMinigameTimer : Action
{
    public SharedFloat timeLimit;   
    public MinigameCategory gameCategory;

    SetMinigameTimerCommand cmd;

    public StartMinigameTimer() {}

    public override void OnAwake()
    {
        cmd = new SetMinigameTimerCommand();
    }

    public override TaskStatus OnUpdate()
    {
        // The command object from OnAwake is refilled each run; unlike StartMiniGame, nothing is
        // reset on completion.
        cmd.Time = timeLimit.Value;
        cmd.Category = gameCategory;
       
        uFrameKernel.EventAggregator.Publish ( cmd );

        return TaskStatus.Success;
    }

}
