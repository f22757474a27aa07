/*
 * Enables and restarts the behaviour trees on this object and its children, including those on
 * inactive objects. The list is collected once in OnAwake, only trees whose Group is 0 are
 * touched, and the task succeeds at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class ActivateAllChildBehaviorTree : BehaviorDesigner.Runtime.Tasks.Action
{
    private BehaviorTree[] btList;

    public override void OnAwake()
    {
        base.OnAwake();
        btList = this.gameObject.GetComponentsInChildren<BehaviorTree>(true);
    }

    public override TaskStatus OnUpdate()
    {
        for (int i = 0; i < this.btList.Length; i++)
        {
            if (this.btList[i].Group == 0)
            {
                this.btList[i].enabled = true;
                this.btList[i].Start();
            }
        }

        return TaskStatus.Success;
    }
}
