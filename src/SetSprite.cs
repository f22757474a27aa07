/*
 * Replaces the sprite on the task's own SpriteRenderer, which is found once on awake, and fails
 * when it has none.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Welravia")]
public class SetSprite : Action
{
    public Sprite newSprite;

    private SpriteRenderer renderer;

    public override void OnAwake()
    {
        renderer = GetComponent<SpriteRenderer>();
    }

    public override TaskStatus OnUpdate()
    {
        if (renderer == null)
        {
            return TaskStatus.Failure;
        }

        renderer.sprite = newSprite;
        return TaskStatus.Success;
    }
}
