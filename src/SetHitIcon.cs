/*
 * Shows or hides the SpriteRenderer on a child named HitIcon according to a shared bool, and hides
 * it when the behavior tree completes.
 */
using PolyNav;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Welravia")] 
[RequireComponent(typeof(PolyNavObstacle))]
public class SetHitIcon : Action 
{

    public SharedBool enable;
    
    SpriteRenderer renderer;


    public override void OnAwake()
    {
        // Looked up once; transform.Find searches the immediate children by name.
        renderer = transform.Find("HitIcon").GetComponent<SpriteRenderer>();   
    }

    public override TaskStatus OnUpdate()
    {
        if(renderer == null)
            return TaskStatus.Failure;
            
        renderer.enabled = enable.Value;

        return TaskStatus.Success;
    }

    public override void OnBehaviorComplete()
    {
        base.OnBehaviorComplete();
        renderer.enabled = false;
    }

}
