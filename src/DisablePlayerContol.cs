/*
 * Sets BasePlayer.ForceBlockControl to block player control, then calls StopMove and succeeds at
 * once. EnablePlayerContol clears the same flag.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class DisablePlayerContol : BehaviorDesigner.Runtime.Tasks.Action
{
	public override void OnAwake ()
	{
		base.OnAwake ();
	}

	public override void OnStart ()
	{
		base.OnStart ();
	}

    public override TaskStatus OnUpdate()
    {
        MMTools.Player.BasePlayer.ForceBlockControl = true;
        MMTools.Player.StopMove();
		return TaskStatus.Success;
    }
}
