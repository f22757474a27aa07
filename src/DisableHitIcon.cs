/*
 * Hides the child named "HitIcon" of the task's object; it is looked up once on awake, and the
 * task fails when no such child exists.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Welravia")]
public class DisableHitIcon : Action
{
    private GameObject hitIcon;

    public override void OnAwake()
    {
        Transform iconTransform = transform.Find("HitIcon");
        if(iconTransform != null)
        {
            hitIcon = iconTransform.gameObject;
        }
    }

    public override TaskStatus OnUpdate()
    {
        if(hitIcon == null)
        {
            return TaskStatus.Failure;
        }

        hitIcon.SetActive(false);
        return TaskStatus.Success;
    }
}
