/*
 * Behavior tree action that copies a shared float into the slowing distance of the PolyNav agent
 * found on this task's object or one of its parents.
 */
using UnityEngine;
using BD = BehaviorDesigner.Runtime;
using BDT = BehaviorDesigner.Runtime.Tasks;
using PolyNav;
using Assets.UltimateIsometricToolkit.Scripts.Core;

namespace BehaviorDesigner.Runtime.Tasks
{
	[BDT.TaskCategory("WelraVia")]
	[RequireComponent(typeof(IsoTransform))]
	public class SetSlowingDistance : BDT.Action
	{
		public BD.SharedGameObject target;
		public BD.SharedFloat slowingDistance;

		PolyNavAgent _agent;

		public override void OnAwake()
		{
			base.OnAwake();
			// The agent is looked up once at wake; if none is found, every update logs an error
			// and fails.
			_agent = transform.GetComponentInParent<PolyNavAgent>();
		}

		public override TaskStatus OnUpdate()
		{
			if(_agent != null)
			{
				_agent.slowingDistance = slowingDistance.Value;
				return TaskStatus.Success;
			}

			Debug.LogError("PolyNavAgen is null.", this.gameObject);
			return TaskStatus.Failure;
		}
	}
}
