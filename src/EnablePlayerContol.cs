/*
 * Clears BasePlayer.ForceBlockControl, the flag set by DisablePlayerContol, and succeeds at once.
 * No movement call is made here.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class EnablePlayerContol : BehaviorDesigner.Runtime.Tasks.Action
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
        MMTools.Player.BasePlayer.ForceBlockControl = false;
		return TaskStatus.Success;
    }
}
