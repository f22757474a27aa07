/*
 * Behavior tree action that computes a push-away vector for the agent. It sums a fixed-length step
 * away from the player, taken when the player is within range, and a fixed-length step away from
 * the nearest tagged obstacle, taken when that obstacle is within range. Player and obstacle
 * IsoTransforms are cached in OnAwake and rebuilt in OnStart only when the player variable points
 * to another object, so obstacles that appear or become active later are not seen until then. The
 * result is an offset, not a position, and both parts have z zeroed.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;

[RequireComponent(typeof(IsoTransform))]
[TaskCategory("Welravia")]
public class GetPositionAwayFromPlayerAndObstacles : Action
{
    public SharedVector3 resultDirection;

    public SharedString obstacleTagName;
    public SharedFloat obstacleDetectRange;
    public SharedFloat distanceToMoveFromObstacle;

    public SharedGameObject player;
    public SharedFloat playerDetectRange;
    public SharedFloat distanceToMoveFromPlayer;


    GameObject _oldTarget;

    IsoTransform _iso;
    IsoTransform _playerIso;
    /// <summary>
    /// Built only when a player object exists; OnUpdate checks _playerIso before reading this list,
    /// so that check must stay first.
    /// </summary>
    List<IsoTransform> _obstacleIsoList;

    public override void OnAwake()
    {
        base.OnAwake();

        _oldTarget = player.Value;

        GetComponentsFromTarget();
        _iso = GetComponent<IsoTransform>();
        if (_iso == null)
        {
            _iso = transform.GetComponentInParent<IsoTransform>();
        }
    }

    public override void OnStart()
    {
        if (_oldTarget != player.Value)
        {
            _oldTarget = player.Value;
            GetComponentsFromTarget();
        }
    }
    /// <summary>
    /// The player's IsoTransform is taken from the object itself, else from its children; the
    /// obstacle list is rebuilt from scratch each time.
    /// </summary>
    void GetComponentsFromTarget()
    {
        _playerIso = null;
        if (_oldTarget != null)
        {
            _playerIso = _oldTarget.GetComponent<IsoTransform>();
            if (_playerIso == null)
            {
                _playerIso = _oldTarget.GetComponentInChildren<IsoTransform>();
            }
            _obstacleIsoList = new List<IsoTransform>();
            var objects = GameObject.FindGameObjectsWithTag(obstacleTagName.Value);
            for (int i = 0; i < objects.Length; i++)
            {
                if (!objects[i].activeSelf)
                {
                    continue;
                }
                var iso = objects[i].GetComponent<IsoTransform>();
                if (iso != null)
                {
                    _obstacleIsoList.Add(iso);
                }
            }
        }
    }
    public override TaskStatus OnUpdate()
    {

        if(_iso == null)
        {
            return TaskStatus.Failure;
        }
        if(_playerIso == null)
        {
            return TaskStatus.Failure;
        }

        if(_obstacleIsoList.Count == 0)
        {
            return TaskStatus.Failure;
        }
        IsoTransform nearObstacleIso = null;
        // Linear scan for the closest obstacle; nearObstacleIso is non-null afterwards because the
        // list was checked to be non-empty.
        float distToNearObstacle = float.MaxValue;
        for (int i = 0; i < _obstacleIsoList.Count; i++)
        {
            var dist = Vector3.Distance(_iso.Position, _obstacleIsoList[i].Position);
            if (dist < distToNearObstacle)
            {
                distToNearObstacle = dist;
                nearObstacleIso = _obstacleIsoList[i];
            }
        }

        Vector3 obstacleDirection = Vector3.zero;
        // Example: nearest obstacle 1.5 away with range 2 and distanceToMoveFromObstacle 3 gives a
        // step of length 3 away from it.
        if (distToNearObstacle < obstacleDetectRange.Value)
        {
            //"move" away from obstacle
            var dir = _iso.Position - nearObstacleIso.Position;
            obstacleDirection = dir.normalized * distanceToMoveFromObstacle.Value;
            // Zeroing z after normalising means an offset with a z part comes out shorter than the
            // set distance.
            obstacleDirection.z = 0;
        }

        Vector3 playerDirection = Vector3.zero;

        float distToPlayer = Vector3.Distance(_iso.Position, _playerIso.Position);
        if (distToPlayer < playerDetectRange.Value)
        {
            playerDirection = (_iso.Position - _playerIso.Position).normalized * distanceToMoveFromPlayer.Value;
            playerDirection.z = 0;
        }

        // With both active the steps add; e.g. 3 away from the player along +X and 3 away from an
        // obstacle along +Y give (3, 3, 0).
        resultDirection.Value = playerDirection + obstacleDirection;

        return TaskStatus.Success;
    }

}
