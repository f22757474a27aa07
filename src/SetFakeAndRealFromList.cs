/*
 * Gives each object in a shared list a BoxCollider2D and a new BehaviorTree, running one randomly
 * chosen object on trueBehavior and all the others on fakeBehavior.
 */
using PolyNav;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

[TaskCategory("Welravia")]
public class SetFakeAndRealFromList : Action {

    public SharedGameObjectList inputList;
    public ExternalBehavior fakeBehavior;
    public ExternalBehavior trueBehavior;

    public override TaskStatus OnUpdate()
    {
        // Integer Random.Range excludes its maximum, so with 4 objects the index is 0 to 3 and
        // exactly one object gets trueBehavior.
        int fakeIndex = Mathf.RoundToInt(Random.Range(0, inputList.Value.Count));
        for(int i = 0 ; i < inputList.Value.Count; i++ )
        {
            inputList.Value[i].AddComponent<BoxCollider2D>();
            var behavior = inputList.Value[i].AddComponent<BehaviorTree>();

            if(i == fakeIndex)
            {
                behavior.BehaviorName = trueBehavior.name;
                behavior.ExternalBehavior = trueBehavior;
                continue;
            }

            behavior.BehaviorName = fakeBehavior.name;
            behavior.ExternalBehavior = fakeBehavior;
        }

        if(inputList.IsNone)
        {
            return TaskStatus.Failure;
        }
        return TaskStatus.Success;
    }
}
