/*
 * Behavior tree condition that succeeds while the target's IsoTransform lies inside a rectangle,
 * testing its x and z coordinates. The IsoTransform is looked up on awake, and again on start only
 * when the shared target has changed, so OnUpdate reads a cached component.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using UnityEngine;

[TaskCategory("Welravia")]
public class TargetIsInBoundary: Conditional
{
    public SharedRect boundary;
    public SharedGameObject target;

    private GameObject _oldTarget;
    private IsoTransform _iso;
    

    public override void OnAwake()
    {
        _oldTarget = target.Value;

        this.GetComponentsFromTarget();
    }

    public override void OnStart()
    {
        if( this._oldTarget != target.Value )
        {
            this._oldTarget = target.Value;

            this.GetComponentsFromTarget();
        }
    }

    public override TaskStatus OnUpdate()
    {
        if( _iso == null ) {
            return TaskStatus.Failure;
        }

        var rect = boundary.Value;
        var pos = _iso.Position;

        // Rect.Contains includes the min edges and excludes the max edges. With rect (0,0,10,10),
        // x 3 and z 5 pass, but x 10 fails.
        if( rect.Contains( new UnityEngine.Vector2(pos.x, _iso.Position.z) ) ) {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }

    private void GetComponentsFromTarget() {
        _iso = null;
        if( _oldTarget != null ) {
            _iso = _oldTarget.GetComponent<IsoTransform>();

            if(_iso == null) {
                _iso = _oldTarget.GetComponentInChildren<IsoTransform>();
            }
        }
    }
}
