/*
 * Shows or hides an icon by switching its SpriteRenderer and BoxCollider2D together, and fails
 * unless both components are on the task's object.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Welravia")]
public class SetIconStatus : Action
{
    public SharedBool active;
    private SpriteRenderer _sprite;
    private BoxCollider2D _collider;

    public override void OnAwake()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _collider = GetComponent<BoxCollider2D>();
    }

    public override TaskStatus OnUpdate()
    {
        if (_sprite != null && _collider != null)
        {
            _sprite.enabled = active.Value;
            _collider.enabled = active.Value;
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
