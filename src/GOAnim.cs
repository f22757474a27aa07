/*
 * Per-frame movement coroutines for IsoTransform objects, reached through a static instance that
 * the latest Awake sets. MoveTo moves a fixed fraction of the path each frame, and Jump lerps
 * along the path while adding a parabolic z offset.
 */
using System.Collections;

using Assets.UltimateIsometricToolkit.Scripts.Core;

using UnityEngine;

public class GOAnim: MonoBehaviour
{
    public static GOAnim instance;

    public void Awake()
    {
        GOAnim.instance = this;
    }

    public IEnumerator MoveTo(IsoTransform obj, Vector3 to, float speed)
    {
        var from = obj.Position;
        var distance = Vector3.Distance( from, to );
        var time = distance / speed;
        while(distance > float.Epsilon )
        {
            var step = Time.deltaTime / time;
            // Each frame moves deltaTime/time of the whole from-to vector. From (0,0,0) to
            // (10,0,0) at speed 5, time is 2, so a 0.1 s frame moves 0.5.
            var distanceToGo = Vector3.Lerp( from, to, step ) - from;
            if (distanceToGo.magnitude >= distance)
                obj.Position = to;
            else
                obj.Position = obj.Position + distanceToGo;
            distance = distance - distanceToGo.magnitude;
            yield return null;
        }
    }


    public IEnumerator Jump(IsoTransform obj, Vector3 to, float jumpHeight, float speed )
    {
        var from = obj.Position;
        var distance = Vector3.Distance( from, to );
        var time = distance / speed;
        float step = 0f;
        while( (1-step) > float.Epsilon )
        {
            step = step + Time.deltaTime / time;
            if(step > 1f)
            {
                step = 1f;
            }
            var pos = Vector3.Lerp( from, to, step );
            // The offset is h - 4h(step - 0.5)², which is 0 at step 0 and at step 1 and peaks at h
            // when step is 0.5.
            pos.z = pos.z + ( -Mathf.Pow(step - 0.5f, 2) * 4f * jumpHeight + jumpHeight );
            obj.Position = pos;

            Debug.Log( step );

            yield return null;
        }

        obj.Position = to;
    }
}
