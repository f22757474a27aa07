/*
 * Drives an Anima2D character that has a front rig and a back rig, each with its own Animator,
 * keeping both in step for facing, movement state, timed trigger animations, colour fades and
 * swappable head parts. Awake caches the two animators, the sprite roots, every SpriteMeshInstance
 * and the variable parts, and it expects children named Front, Back, Front/Sprites and
 * Back/Sprites. Each LateUpdate compares the current position with the one from the previous
 * frame. From that it sets the isMoving flag on both animators and turns the character toward the
 * direction of travel. Colour changes run as coroutines that blend from the last colour they
 * applied, and timed animations run as DOTween sequences that fire a trigger and later its
 * matching End trigger.
 */
using Anima2D;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds the name of the bool parameter that UpdateCharacterMoving writes on both animators.
/// </summary>
public static class AnimParam
{
    public static string isMoving = "isMoving";
}

public class Anima2dCharacterAutoAction : MonoBehaviour
{
    public Welravia.CharacterDirectionType characterDirectionType;

    /// <summary>
    /// Recomputed every LateUpdate from how far the transform moved since the previous frame.
    /// </summary>
    public bool isMoving;
    public bool isDirectionChangeAvailable;

    public Bounds characterBounds;

    private Animator _frontAnimator = null;
    private GameObject _frontMeshRoot = null;

    private Animator _backAnimator = null;
    private GameObject _backMeshRoot = null;

    private List<SpriteMeshAnimation> _variablePartsList = null;

    public int _statusNumber = 0;
    private SpriteMeshInstance[] _meshInstances = null;

    /// <summary>
    /// Position seen in the previous LateUpdate, with z dropped; null until the first LateUpdate or
    /// after Reset, so the first frame never counts as movement.
    /// </summary>
    private Vector3? _latePos = null;
    /// <summary>
    /// These two flags together encode the four diagonal facings; ApplyDirection turns them into a
    /// mirrored scale and a choice of front or back rig.
    /// </summary>
    private bool _flipToRight = false;
    private bool _flipToBack = false;
    private List<string> _availableAnimTriggers = null;

    /// <summary>
    /// Last colour applied by ChangeCharacterColor and the starting point of the next blend;
    /// SetVisible and SetInvisible do not update it.
    /// </summary>
    private Color _wrappedColor = Color.white;
    /// <summary>
    /// The timed animation currently running, kept so that a new animation or movement can finish
    /// it early.
    /// </summary>
    private Sequence _playAnimationSequence = null;

    #region FUNCTION
    /// <summary>
    /// Clears the tracked position, the facing and the colour so the next LateUpdate starts again
    /// as if on the first frame.
    /// </summary>
    public void Reset()
    {
        _latePos = null;
        _flipToRight = false;
        _flipToBack = false;
        _wrappedColor = Color.white;
    }

    void Awake()
    {
        Debug.Log("Awake");

        _frontAnimator = transform.Find("Front").GetComponent<Animator>();
        _frontMeshRoot = transform.Find("Front/Sprites").gameObject;

        _backAnimator = transform.Find("Back").GetComponent<Animator>();
        _backMeshRoot = transform.Find("Back/Sprites").gameObject;

        _variablePartsList = new List<SpriteMeshAnimation>();

        _meshInstances = GetComponentsInChildren<SpriteMeshInstance>();

        _availableAnimTriggers = new List<string>();

        // setup trigger data
        for (int i = 0; i < _frontAnimator.parameterCount; i++)
        {
            if (_frontAnimator.parameters[i].type == AnimatorControllerParameterType.Trigger && !_availableAnimTriggers.Contains(_frontAnimator.parameters[i].name))
            {
                _availableAnimTriggers.Add(_frontAnimator.parameters[i].name);
            }
        }

        for (int i = 0; i < _backAnimator.parameterCount; i++)
        {
            if (_backAnimator.parameters[i].type == AnimatorControllerParameterType.Trigger && !_availableAnimTriggers.Contains(_backAnimator.parameters[i].name))
            {
                _availableAnimTriggers.Add(_backAnimator.parameters[i].name);
            }
        }

        InitCharacterBounds();
        InitVariableParts();
    }

    void LateUpdate()
    {
        UpdateCharacterMoving();
    }

    public void PlayAnimation(string animName, float duration = 1.5f, UnityEngine.Events.UnityAction endCallback = null)
    {
        // A sequence still running is completed first so its End trigger and callback run before
        // the new trigger is set.
        ForceCurPlayingAnimationToComplete();

        _playAnimationSequence = DOTween.Sequence();
        // Timeline: the trigger fires at once, then after duration seconds OnComplete sets the End
        // trigger and calls endCallback; for example "Attack" with the default 1.5 sets
        // "AttackEnd" 1.5 s later.
        _playAnimationSequence.AppendCallback(() => { PlayLoopAnimation(animName); });
        _playAnimationSequence.AppendInterval(duration);
        _playAnimationSequence.OnComplete(() =>
        {
            StopLoopAnimation(animName);
            if (endCallback != null)
            {
                endCallback();
            }
        });
        _playAnimationSequence.Play();
    }

    public void PlayLoopAnimation(string triggerName)
    {
        // A pending trigger is reset before it is set again so the trigger is set fresh. Both
        // animators receive it, which keeps the hidden rig in the same state as the visible one.
        _frontAnimator.ResetTrigger(triggerName);
        _backAnimator.ResetTrigger(triggerName);

        _frontAnimator.SetTrigger(triggerName);
        _backAnimator.SetTrigger(triggerName);
    }

    public void StopLoopAnimation(string triggerName)
    {
        // The end trigger is the loop trigger name with "End" appended, so each controller needs a
        // matching pair of trigger names.
        string endTriggerName = triggerName + "End";

        _frontAnimator.ResetTrigger(endTriggerName);
        _backAnimator.ResetTrigger(endTriggerName);

        _frontAnimator.SetTrigger(endTriggerName);
        _backAnimator.SetTrigger(endTriggerName);
    }

    void ForceCurPlayingAnimationToComplete()
    {
        if (_playAnimationSequence != null && _playAnimationSequence.IsPlaying())
        {
            _playAnimationSequence.Complete();
        }
    }

    public IEnumerator FadeOut(float duration = 1.0f)
    {
        yield return StartCoroutine(ChangeCharacterColor(new Color(1, 1, 1, 0), duration));
    }

    public IEnumerator FadeIn(float duration = 1.0f)
    {
        // Zeroing the stored alpha makes the blend in ChangeCharacterColor start from fully
        // transparent, whatever colour was applied last.
        _wrappedColor = new Color(_wrappedColor.r, _wrappedColor.g, _wrappedColor.b, 0);
        yield return StartCoroutine(ChangeCharacterColor(Color.white, duration));
    }

    IEnumerator ChangeCharacterColor(Color color, float duration = 1.0f)
    {
        // A duration below float.Epsilon applies the colour in one step with no frame wait.
        // Otherwise the loop blends once per frame; with duration 1 and elapsed 0.5 every mesh
        // gets the colour halfway between the start and the target. On the last pass
        // elapsed/duration can exceed 1, and Color.Lerp clamps it to 1.
        if (duration < float.Epsilon)
        {
            for (var i = 0; i < _meshInstances.Length; ++i)
            {
                _meshInstances[i].color = color;
            }
        }
        else
        {
            float elapsed = 0.0f;
            while (elapsed < duration)
            {
                elapsed += Time.smoothDeltaTime;
                for (var i = 0; i < _meshInstances.Length; ++i)
                {
                    _meshInstances[i].color = Color.Lerp(_wrappedColor, color, elapsed / duration);
                }
                yield return null;
            }
        }

        // Records the final colour so the next fade blends from here.
        _wrappedColor = color;
    }

    public void SetVisible()
    {
        for (var i = 0; i < _meshInstances.Length; ++i)
        {
            _meshInstances[i].color = Color.white;
        }
    }

    public void SetInvisible()
    {
        for (var i = 0; i < _meshInstances.Length; ++i)
        {
            _meshInstances[i].color = new Color(1, 1, 1, 0);
        }
    }



    /// <summary>
    /// Sets both facing flags for one of the four diagonal directions; GetDirection below maps the
    /// flags back the same way.
    /// </summary>
    public void SetDirection(Welravia.ObjectDirection direction)
    {
        switch (direction)
        {
            case Welravia.ObjectDirection.LeftDown:
                _flipToRight = false;
                _flipToBack = false;
                break;
            case Welravia.ObjectDirection.LeftUp:
                _flipToRight = false;
                _flipToBack = true;
                break;
            case Welravia.ObjectDirection.RightUp:
                _flipToRight = true;
                _flipToBack = true;
                break;
            case Welravia.ObjectDirection.RightDown:
                _flipToRight = true;
                _flipToBack = false;
                break;
        }

        ApplyDirection();
    }

    public Welravia.ObjectDirection GetDirection()
    {
        if (!_flipToRight && !_flipToBack)
        {
            return Welravia.ObjectDirection.LeftDown;
        }
        else if (!_flipToRight && _flipToBack)
        {
            return Welravia.ObjectDirection.LeftUp;
        }
        else if (_flipToRight && _flipToBack)
        {
            return Welravia.ObjectDirection.RightUp;
        }
        else
        {
            return Welravia.ObjectDirection.RightDown;
        }
    }

    /// <summary>
    /// Faces toward targetPos relative to the previous-frame position, so right means a larger x
    /// and back means a larger y; it must run before _latePos is overwritten.
    /// </summary>
    public void SetDirection(Vector3 targetPos)
    {
        _flipToRight = _latePos.Value.x < targetPos.x;
        _flipToBack = _latePos.Value.y < targetPos.y;

        ApplyDirection();
    }

    void ApplyDirection()
    {
        // Facing right is drawn by mirroring the left-facing art with x scale -1, and facing up
        // shows the back rig while hiding the front one.
        transform.localScale = _flipToRight ? new Vector3(-1, 1, 1) : new Vector3(1, 1, 1);

        _backMeshRoot.SetActive(_flipToBack);
        _frontMeshRoot.SetActive(!_flipToBack);
    }

    /// <summary>
    /// Maps the facing to an index: right and back gives 1, right and front gives 0, left and back
    /// gives 2, left and front gives 3.
    /// </summary>
    int GetDirectionIndex()
    {
        if (_flipToRight)
        {
            return _flipToBack ? 1 : 0;
        }
        else
        {
            return _flipToBack ? 2 : 3;
        }
    }

    void UpdateCharacterMoving()
    {
        // Converting to Vector2 keeps x and y and drops z.
        Vector2 xzPos = transform.position;
        if (_latePos == null)
        {
            _latePos = xzPos;
        }

        // Any move larger than 0.001 units between frames counts as walking; a move of 0.0005
        // leaves isMoving false.
        var minDist = 0.001f;
        var distance = Vector2.Distance(xzPos, _latePos.Value);
        isMoving = distance > minDist;

        if (isMoving)
        {
            // Starting to move cuts a running timed animation short so walking can take over.
            ForceCurPlayingAnimationToComplete();
        }

        _frontAnimator.SetBool(AnimParam.isMoving, isMoving);
        _backAnimator.SetBool(AnimParam.isMoving, isMoving);

        if (isMoving)
        {
            SetDirection(xzPos);
        }
        // Stored last, after SetDirection has used the old value.
        _latePos = xzPos;
    }

    /// <summary>
    /// Takes the current position as last frame's, so a jump made by code is not read as walking on
    /// the next LateUpdate.
    /// </summary>
    public void SetPosition()
    {
        _latePos = transform.position;
    }

    void InitCharacterBounds()
    {
        // The box grows from a zero-size box at the world origin by taking the min and max of each
        // SkinnedMeshRenderer's world bounds, so the result always contains the origin. With no
        // such renderers it stays a zero box.
        characterBounds = new Bounds(Vector3.zero, Vector3.zero);

        var tempMin = characterBounds.min;
        var tempMax = characterBounds.max;

        var solidMeshRenderer = GetComponentsInChildren<SkinnedMeshRenderer>();
        for (var i = 0; i < solidMeshRenderer.Length; ++i)
        {
            var rendererBounds = solidMeshRenderer[i].bounds;
            tempMax = Vector3.Max(rendererBounds.max, tempMax);
            tempMin = Vector3.Min(solidMeshRenderer[i].bounds.min, tempMin);
        }
        characterBounds.SetMinMax(tempMin, tempMax);
    }

    /// <summary>
    /// 캐릭터의 variable parts(모자, 가면 등) 찾기
    /// </summary>
    public void InitVariableParts()
    {
        // Clears first so repeated calls do not add duplicates; a hat or mask missing on either
        // rig is skipped, giving at most four entries.
        _variablePartsList.Clear();
        GetVariableParts("Front/Sprites/Head/Hat");
        GetVariableParts("Front/Sprites/Head/Mask");

        GetVariableParts("Back/Sprites/Head/Hat");
        GetVariableParts("Back/Sprites/Head/Mask");
    }

    /// <summary>
    /// Adds the SpriteMeshAnimation at the given child path and skips it quietly when the child or
    /// the component is absent.
    /// </summary>
    public void GetVariableParts(string path)
    {
        var part = transform.Find(path);
        if (part == null)
            return;

        var spriteMeshAnimation = part.GetComponent<SpriteMeshAnimation>();
        if (spriteMeshAnimation == null)
            return ;

        _variablePartsList.Add(spriteMeshAnimation);
    }

    /// <summary>
    /// Sets every variable part to the given frame; the logging reads transform.parent, so the
    /// character needs a parent.
    /// </summary>
    public void SetCharacterVariation(int variationIndex, bool fade = false)
    {
        Debug.Log("SetCharacterVariation : " + transform.parent.name + " - " + variationIndex, transform.parent.gameObject);
        for (int i = 0; i < _variablePartsList.Count; i++)
        {
            if (fade)
            {
                // With fade each part fades to clear over 0.5 s, switches frame, then fades back
                // to white over 0.5 s; each part runs its own sequence, so all parts run in
                // parallel.
                Sequence sequence = DOTween.Sequence();
                SpriteMeshInstance spriteMesh = _variablePartsList[i].cachedSpriteMeshInstance;
                // A copy of the loop index is captured so the delayed callback refers to this part
                // and not the loop's final value.
                int index = i;
                sequence.Append(DOTween.To(() => spriteMesh.color, color => spriteMesh.color = color, Color.clear, 0.5f));
                sequence.AppendCallback(() => {
                    Debug.Log("parts assigned : " + transform.parent.name + "/" + _variablePartsList[index].name, transform.parent.gameObject);
                    _variablePartsList[index].frame = variationIndex;
                });
                sequence.Append(DOTween.To(() => spriteMesh.color, color => spriteMesh.color = color, Color.white, 0.5f));
                sequence.Play();
            }
            else
            {
                _variablePartsList[i].frame = variationIndex;
            }
        }
    }
    #endregion
}
