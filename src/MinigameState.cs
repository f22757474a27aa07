/*
 * Behavior tree condition that waits for minigame success or game-over events from the uFrame
 * kernel, then reports Success or Failure. The subscriptions open in OnAwake and are disposed in
 * OnBehaviorComplete, so events change the state even while the task is idle. OnStart resets the
 * state to Running for each run. A success also publishes an analytics event carrying the fail
 * count, the quest name and the elapsed seconds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System;

using uFrame.Kernel;
using UniRx;

using PixelCrushers.DialogueSystem;


using Welravia;

[TaskCategory("Welravia/Minigame")]
public class MinigameState: Conditional
{        
    public SharedBool minigameResult;

    private enum MinigameCondition
    {
        Running,
        Success,
        Failure
    }

    private MinigameCondition minigameCondition;
    private IDisposable successEventHook;
    private IDisposable failureEventHook;

   
    private DateTime _minigameStartDateTime;
    /// <summary>
    /// Counts failures across every run since awake; a success does not reset it.
    /// </summary>
    private int _failCount;
    /// <summary>
    /// One instance is reused for every publish, so fields that are not rewritten keep their
    /// earlier values.
    /// </summary>
    private AnalyticsMinigameClearEvent _analyticsMinigameClearEvent;

    public override void OnAwake()
    {
        successEventHook = uFrameKernel.Instance.OnEvent<MinigameSuccessEvent>().Subscribe(Success);
        failureEventHook = uFrameKernel.Instance.OnEvent<MinigameOverEvent>().Subscribe(Failure);

        _analyticsMinigameClearEvent = new AnalyticsMinigameClearEvent();

        _failCount = 0;

    }

    public override void OnStart()
    {
        minigameCondition = MinigameCondition.Running;
        _minigameStartDateTime = DateTime.Now;
        minigameResult.Value = false;
    }

    private void Success(MinigameSuccessEvent evt)
    {
        minigameCondition = MinigameCondition.Success;
        minigameResult.Value = true;

        _analyticsMinigameClearEvent.FailCount = _failCount;

        // When there is no current quest, GameName keeps whatever an earlier success set.
        if(MMTools.ConversationManager.QuestManager.CurQuestInfo != null)
        {
            _analyticsMinigameClearEvent.GameName = MMTools.ConversationManager.QuestManager.CurQuestInfo.FullName;
        }

        // Whole seconds, truncated: a 75.8 s run reports 75.
        _analyticsMinigameClearEvent.ClearTimespan
            = (int)DateTime.Now.Subtract(_minigameStartDateTime).TotalSeconds;

        uFrameKernel.Instance.Publish(_analyticsMinigameClearEvent);

    }

    private void Failure(MinigameOverEvent evt)
    {
        minigameCondition = MinigameCondition.Failure;
        _failCount++;

    }

    public override TaskStatus OnUpdate()
    {
        switch(minigameCondition)
        {
            case MinigameCondition.Running:
                return TaskStatus.Running;
            case MinigameCondition.Success:
                minigameResult.Value = true;
                return TaskStatus.Success;
            case MinigameCondition.Failure:
            default:
                return TaskStatus.Failure;
        }            
    }

    public override void OnBehaviorComplete()
    {
        base.OnBehaviorComplete();
        this.successEventHook.Dispose();
        this.failureEventHook.Dispose();
    }
}
