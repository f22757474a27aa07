/*
 * Sets each object in a shared list active or inactive to match a shared bool, and fails only when
 * the list itself is null; an empty list succeeds with no change.
 */
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]

public class SetActiveAll : Action {

    public SharedGameObjectList targetList;
    public SharedBool active;


    public override TaskStatus OnUpdate()
    {
        if(targetList.Value == null)
        {
            return TaskStatus.Failure;
        }

        for (int i = 0; i < targetList.Value.Count; i++)
        {
            targetList.Value[i].SetActive(active.Value);
        }

        return TaskStatus.Success;
    }
}
