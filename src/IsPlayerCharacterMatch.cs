/*
 * Conditional that compares the playable character recorded in the Dialogue System's Lua data with
 * the selected enum value.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Welravia;

[TaskCategory("Welravia")]
public class IsPlayerCharacterMatch : Conditional
{
    public PlayableCharacter character;
    private string curPlayerCharacter;

    public override void OnStart()
    {
        base.OnStart();

        // Read once each time the task starts, from the PlayerCharacter field of the actor named
        // "Player".
        curPlayerCharacter = PixelCrushers.DialogueSystem.DialogueLua.GetActorField("Player", "PlayerCharacter").AsString;
    }

    public override TaskStatus OnUpdate()
    {
        // Compares exact strings: the stored value must equal the enum member's name.
        if (curPlayerCharacter == character.ToString())
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
