/*
 * Disables the behaviour trees below this object but leaves the trees on the object itself
 * running, so the tree executing this task is not stopped. Both arrays are filled once in OnAwake,
 * so children that were inactive then, or are added later, are never reached.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class DeactivateAllChildBehaviorTree : BehaviorDesigner.Runtime.Tasks.Action
{
    private BehaviorTree[] currentBt;

    private BehaviorTree[] btList;

    public override void OnAwake()
    {
        base.OnAwake();
        currentBt = this.gameObject.GetComponents<BehaviorTree>();
        btList = this.gameObject.GetComponentsInChildren<BehaviorTree>(false);
    }

    public override TaskStatus OnUpdate()
    {
        for (int i = 0; i < this.btList.Length; i++)
        {
            // GetComponentsInChildren also returns this object's own trees, so each entry is
            // compared against them.
            bool isCurrentBtArray = false;

            for (int j = 0; j < currentBt.Length; j++)
            {
                if (this.btList[i] == currentBt[j])
                {
                    isCurrentBtArray = true;
                }
            }

            if (isCurrentBtArray)
            {
                continue;
            }

            this.btList[i].StopAllCoroutines();
            this.btList[i].enabled = false;
        }

        return TaskStatus.Success;
    }
}
