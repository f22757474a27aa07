/*
 * Behavior tree action that fades every object in a shared list from transparent to opaque over
 * duration seconds. With useBoneAnim it starts a fade coroutine on each object's
 * Anima2dCharacterAutoAction, or makes the object visible at once when duration is near zero, and
 * succeeds in that same update. Otherwise it sets SpriteRenderer alpha itself across updates,
 * returning Running until the elapsed time reaches duration.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class FadeInAll : Action
{
    public SharedGameObjectList targetList;
    public float duration;
    public bool useBoneAnim;

    Color _color;
    float _elapsedTime;

    public override void OnStart()
    {
        _elapsedTime = 0f;
    }


    public override TaskStatus OnUpdate()
    {
        if (useBoneAnim)
        {
            for (int i = 0; i < targetList.Value.Count; i++)
            {
                var animObj = targetList.Value[i].GetComponent<Anima2dCharacterAutoAction>();
                if (duration < float.Epsilon)
                {
                    animObj.SetVisible();
                    Debug.Log("visible");
                }
                else
                {
                    StartCoroutine(animObj.FadeIn(duration));
                }
            }
            return TaskStatus.Success;
        }
        // The while acts as an if: it returns after one step, so each update advances the fade by
        // one frame's time; e.g. with duration 2, after 0.5 s alpha is 0.25.
        while (_elapsedTime < duration)
        {

            _elapsedTime += Time.deltaTime;

            for (int i = 0; i < targetList.Value.Count; i++)
            {
                var render = targetList.Value[i].GetComponent<SpriteRenderer>();
                _color = render.color;
                _color.a = Mathf.Lerp(0.0f, 1.0f, _elapsedTime / duration);
                render.color = _color;
            }

            return TaskStatus.Running;
        }
        // Reached once elapsed time is at least duration, and at once when duration is zero or
        // less, so alpha is set to exactly 1.
        for (int i = 0; i < targetList.Value.Count; i++)
        {
            var render = targetList.Value[i].GetComponent<SpriteRenderer>();
            _color = render.color;
            _color.a = 1.0f;
            render.color = _color;
        }
        return TaskStatus.Success;
    }
}
