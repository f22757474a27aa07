/*
 * Enables or disables the Anima2dCharacterAutoAction component on the target. It looks on the
 * target itself first and then in its children, and keeps the found component cached between runs.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


[TaskCategory("Welravia")]
public class ChangeSAutoActionState : BehaviorDesigner.Runtime.Tasks.Action
{
    public SharedGameObject target;
    public bool enable;

    private Anima2dCharacterAutoAction _autoAction;
    private GameObject _oldTarget;

    public override void OnAwake()
    {
        this.UpdateOldTargetAndComponent();
    }

    public override void OnStart()
    {
        // Fetches the component again when the shared target has changed or the cached one is
        // missing, for example when the target was assigned after OnAwake ran.
        if (this._oldTarget != target.Value || this._autoAction == null)
        {
            this.UpdateOldTargetAndComponent();
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (this._autoAction == null)
        {
            return TaskStatus.Failure;
        }

        this._autoAction.enabled = this.enable;

        return TaskStatus.Success;
    }

    private void UpdateOldTargetAndComponent()
    {
        this._oldTarget = target.Value;

        this._autoAction = null;
        if (this._oldTarget != null)
        {
            this._autoAction = this._oldTarget.GetComponent<Anima2dCharacterAutoAction>();

            if (this._autoAction == null)
            {
                this._autoAction = this._oldTarget.GetComponentInChildren<Anima2dCharacterAutoAction>();
            }
        }
    }
}
