/*
 * Applies the shared colour to the task's own SpriteRenderer each time it runs, and fails when
 * there is no renderer.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Welravia")]
public class SetSpriteColor : Action
{
    public SharedColor color;
    private SpriteRenderer _sprite;

    public override void OnAwake()
    {
        _sprite = GetComponent<SpriteRenderer>();
    }

    public override TaskStatus OnUpdate()
    {
        if (_sprite == null)
        {
            return TaskStatus.Failure;
        }

        _sprite.color = color.Value;
        return TaskStatus.Success;
    }
}
