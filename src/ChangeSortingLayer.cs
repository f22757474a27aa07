/*
 * Sets the sorting layer name and order on the target's SkinnedMeshRenderer, which changes its
 * draw order against other renderers. The renderer is searched on the target and then in its
 * children, and is cached between runs in the same way as ChangeSAutoActionState.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


[TaskCategory("Welravia")]
public class ChangeSortingLayer : BehaviorDesigner.Runtime.Tasks.Action
{
    public SharedGameObject target;
    public string sortingLayerName;
    public int sortingOrder;
    
    private SkinnedMeshRenderer _renderer;
    private GameObject _oldTarget;

    public override void OnAwake()
    {
        this.UpdateOldTargetAndComponent();
    }

    public override void OnStart()
    {
        // Fetches the renderer again when the target has changed or none was found, so a target
        // assigned after OnAwake still works.
        if (this._oldTarget != target.Value || this._renderer == null)
        {
            this.UpdateOldTargetAndComponent();
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (this._renderer == null)
        {
            return TaskStatus.Failure;
        }

        // An empty layer name fails and leaves the renderer unchanged.
        if (string.IsNullOrEmpty(sortingLayerName))
        {
            return TaskStatus.Failure;
        }

        this._renderer.sortingLayerName = sortingLayerName;
        this._renderer.sortingOrder = sortingOrder;

        return TaskStatus.Success;
    }

    private void UpdateOldTargetAndComponent()
    {
        this._oldTarget = target.Value;

        this._renderer = null;
        if (this._oldTarget != null)
        {
            this._renderer = this._oldTarget.GetComponent<SkinnedMeshRenderer>();

            if (this._renderer == null)
            {
                // Only the first SkinnedMeshRenderer found in the children is changed; any others
                // keep their layer.
                this._renderer = this._oldTarget.GetComponentInChildren<SkinnedMeshRenderer>();
            }
        }
    }

}
