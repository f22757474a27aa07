/*
 * Behavior tree condition that succeeds when the Dialogue System reports the named quest as
 * Success, and mirrors the outcome into result.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using PixelCrushers.DialogueSystem;

[TaskCategory("Dialogue System")]
[TaskIcon("DialogueSystemIcon.png")]
public class IsQuestSuccess : Conditional
{
    public SharedString questName;
    public SharedBool result;

    public override TaskStatus OnUpdate()
    {
        // A None quest name fails without writing result.
        if (questName.IsNone)
        {
            return TaskStatus.Failure;
        }
        if (QuestLog.GetQuestState(questName.Value) == QuestState.Success)
        {
            result.Value = true;
            return TaskStatus.Success;
        }
        result.Value = false;
        return TaskStatus.Failure;
    }
}
