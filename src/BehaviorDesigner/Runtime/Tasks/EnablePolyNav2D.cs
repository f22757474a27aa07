/*
 * Turns the PolyNav obstacle and polygon collider tied to a character back on, the counterpart of
 * DisablePolyNav2D, using the same lookup. OnAwake caches both components, and OnUpdate enables
 * whichever were found and always succeeds, even if neither exists.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PolyNav;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Enable Character's PolyNav2D Obstacle and PolygonCollider")]
    [TaskCategory("Welravia/Character")]
    public class EnablePolyNav2D : Action
    {
        public SharedGameObject target;

        PolyNavObstacle _polyObstacle;
        PolygonCollider2D _polyCollider;

       
        public override void OnAwake()
        {
            if (target.IsNone || target.Value == null) { target.Value = this.gameObject; }

            // Looks in the target and its children first, but only when it has children; the
            // parent search below still checks a childless target.
            if (target.Value.transform.childCount > 0)
            {
                if (_polyObstacle == null)
                {
                    _polyObstacle = target.Value.GetComponentInChildren<PolyNavObstacle>();
                }

                if (_polyCollider == null)
                {
                    _polyCollider = target.Value.GetComponentInChildren<PolygonCollider2D>();
                }
            }

            // Searching from the parent reaches siblings, so a collider or obstacle kept beside
            // the character is found.
            if (_polyCollider == null && target.Value.transform.parent != null)
            {
                _polyCollider = target.Value.transform.parent.GetComponentInChildren<PolygonCollider2D>(); // collider has enabled before, then another check.
            }
            if (_polyObstacle == null && target.Value.transform.parent != null)
            {
                _polyObstacle = target.Value.transform.parent.GetComponentInChildren<PolyNavObstacle>();
            }

            if (_polyCollider == null)
            {
                _polyCollider = target.Value.GetComponentInParent<PolygonCollider2D>();
            }
            if (_polyObstacle == null)
            {
                _polyObstacle = target.Value.GetComponentInParent<PolyNavObstacle>();
            }
        }
            
        public override TaskStatus OnUpdate()
        {
            if (_polyCollider != null)
            {
                _polyCollider.enabled = true;
            }

            if (_polyObstacle != null)
            {
                _polyObstacle.enabled = true;
            }

            return TaskStatus.Success;
        }

        /// <summary>
        /// Unlike DisablePolyNav2D, the cached components are kept here, so the null checks in
        /// OnAwake skip searching for any already found.
        /// </summary>
        public override void OnBehaviorComplete()
        {
            base.OnBehaviorComplete();
        }
    }
}
