/*
 * Behavior tree conditional that succeeds only when the game manager's current status equals the
 * status picked in the inspector, and fails otherwise.
 */
using UnityEngine;
using BD = BehaviorDesigner.Runtime;
using BDT = BehaviorDesigner.Runtime.Tasks;

[BDT.TaskCategory("Welravia")]
public class CheckGameStatus : BDT.Conditional
{
	public Welravia.GameStatus gameStatus;

	public override BDT.TaskStatus OnUpdate()
	{
		// Zero is treated as no status selected.
		if( gameStatus == Welravia.GameStatus.None)
		{
			Debug.LogError("Plz select GameStatus that you want to check.");
			return BDT.TaskStatus.Failure;
		}

		if (this.gameStatus == MMTools.GameManager.GameStatus)
		{
			return BDT.TaskStatus.Success;
		}

		return BDT.TaskStatus.Failure;
	}
}
