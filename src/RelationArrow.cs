/*
 * Draws a UIArrowRenderer line through a list of RectTransform points, either at once or by
 * animating one segment after another with DOTween. Callers set shouldPlayAnim or shouldSetPoints
 * before enabling the object, and OnEnable acts on each flag once and clears it. The renderer is
 * fetched on first enable and must sit on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using DG.Tweening;

public class RelationArrow : MonoBehaviour
{
    public enum LineType
    {
        Straight,
        Curved
    }

    public RectTransform[] paths;
    public LineType lineType;
    
    [Range(1, 10)]
    public int speed = 10;

    UIArrowRenderer _myArrowRenderer;

    [HideInInspector]
    public bool shouldPlayAnim=false, shouldSetPoints=false;

    void OnEnable()
    {
        // initialize UIArrowRenderer
        if (_myArrowRenderer == null)
        {
            _myArrowRenderer = transform.GetComponent<UIArrowRenderer>();

            _myArrowRenderer.Points = new Vector2[0];
        }
        
        if (shouldPlayAnim)
        {
            PlayArrowAnim();
            shouldPlayAnim = false;
        }

        if (shouldSetPoints)
        {
            SetPoins();
            shouldSetPoints = false;
        }
    }

    void SetPoins()
    {
        Debug.Log("SetPoints : " + gameObject.name);
        // Snaps the line to all points at once using anchored positions and replaces any previous
        // points.
        _myArrowRenderer.Points = new Vector2[paths.Length];

        for (int i = 0; i < paths.Length; ++i)
        {
            _myArrowRenderer.Points[i] = paths[i].anchoredPosition;
        }
    }

    void PlayArrowAnim()
    {
        // clear all paths
        DOTween.Kill(this);
        _myArrowRenderer.Points = new Vector2[0];

        DrawArrowPath(0);
    }

    void DrawArrowPath(int pathIdx)
    {
        if (pathIdx >= paths.Length)
        {
            return;
        }

        /* 이전에 그려져있던 점 colleciton 복사 */
        Vector2[] prevPath = _myArrowRenderer.Points;

        // The point array grows by one per segment and the old points are copied in, so for three
        // paths it holds 1, then 2, then 3 points.
        _myArrowRenderer.Points = new Vector2[pathIdx + 1];
        
        for (int i=0; i<prevPath.Length; ++i) 
        {
            _myArrowRenderer.Points[i] = prevPath[i];
        }

        if (pathIdx == 0)
        {
            _myArrowRenderer.Points[0] = paths[pathIdx].localPosition;
            DrawArrowPath(1);
        }
        else
        {
            Vector2 toPos = paths[pathIdx].localPosition;
            // The new end point starts on the previous path point and is tweened toward toPos,
            // which makes the segment appear to grow.
            _myArrowRenderer.Points[pathIdx] = paths[pathIdx - 1].localPosition;
            
            float distance = 0;
            // The x gap is used when it is over 5, else the y gap when it is over 5, else the full
            // distance; from (0,0) to (100,40) the distance is 100.
            if (Mathf.Abs(paths[pathIdx].localPosition.x - paths[pathIdx-1].localPosition.x) > 5)
            {
                distance = Mathf.Abs(paths[pathIdx].localPosition.x - paths[pathIdx - 1].localPosition.x);
            }
            else if (Mathf.Abs(paths[pathIdx].localPosition.y - paths[pathIdx - 1].localPosition.y) > 5)
            {
                distance = Mathf.Abs(paths[pathIdx].localPosition.y - paths[pathIdx - 1].localPosition.y);
            }
            else
            {
                distance = (paths[pathIdx].localPosition - paths[pathIdx - 1].localPosition).magnitude;
            }

            // With speed 10 and a smooth delta of about 0.0167 at 60 fps, a distance of 100 gives
            // about 0.17 seconds; a higher speed shortens it.
            float duration = distance / speed * Time.smoothDeltaTime;
            Debug.LogFormat("distance : {0}, duration : {1}", distance, duration);

            DOTween.To(() => _myArrowRenderer.Points[pathIdx], x => _myArrowRenderer.Points[pathIdx] = x, toPos, duration).SetTarget(this).OnUpdate(() =>
            {
                // SetAllDirty redraws the line after each tweened write, and on completion the
                // next segment starts, until pathIdx passes the last path.
                _myArrowRenderer.SetAllDirty();
            }).OnComplete(() =>
            {
                DrawArrowPath(pathIdx + 1);
            });
        }
    }
}
