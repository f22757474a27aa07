/*
 * Drives an orthographic 2D camera: each frame it eases toward a tracked transform plus an offset,
 * then clamps its position so the view stays inside a BoxCollider2D boundary. Bind subscribes
 * handlers on the CameraManagerView, so level start and end, zoom, shake, pan, offset and target
 * changes all arrive as events. OnLevelStartReady must run before any following happens: it finds
 * the boundary, sizes the camera from the UI canvas reference resolution and snaps to the player.
 * OnLevelEndReady clears the boundary, which stops Update from following. A zoom with a target
 * position and MoveCamera turn tracking off and leave it off, while MoveRoundCamera turns it back
 * on when it finishes.
 */
using DG.Tweening;
using Welravia;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using uFrame.MVVM.Views;
using uFrame.MVVM.ViewModels;
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
public class CameraMoveControllerVC : CameraMoveControllerVCBase 
{
    // 추적대상 객체
    private Transform _target;
    /// <summary>
    /// When the field is null, the getter looks up the object tagged "Player" and caches it.
    /// Unity's == treats a destroyed object as null, so after the player is destroyed the next read
    /// searches again. If nothing is found it returns null and Update skips following.
    /// </summary>
    public Transform Target
    {
        set
        {
            _target = value;
        }
        get
        {
            if(_target == null)
            {
                GameObject obj = GameObject.FindWithTag("Player");
                if(obj != null)
                {
                    _target = obj.transform;
                }
            }
            return _target;
        }
    }    

    // 카메라 1unit pixel 크기(TexturePackerSetting 과 동일해야 합니다) 
    private const float _PIXEL_PER_UNIT = 100f;

    // 배경객체
    private Transform _background;

    // 카메라가 추적대상을 따라다니기 시작하는 마진(target (약간)이동에 바로 따라 다니지 않도록)
    public Vector2 margin;

    // 카메라의 추적 반응 부드러움 정도
    public Vector2 smoothing;

    /// <summary>
    /// Update follows only while this is true. Awake and OnLevelStartReady set it to true, and
    /// MoveRoundCamera sets it back to true when its sequence finishes.
    /// </summary>
    public bool isTargetTracking = false;

    // 카메라 이동 시 넘어가지 않도록 하는 한계영역
    private BoxCollider2D _cameraBoundary;

    // background 객체 bounds max, min
    private Vector3 _min, _max;

    // orthographicSize default value : referenceResolution 영역을 카메라가 보여줄 수 있도록 그리고 배경이 카메라 촬영영역 밖으로 나가지 않도록 최대값 조절.
    private float _defaultCameraSize;

    // 카메라
    private Camera _camera;

    const bool _cameraFadeIn = true;
    const bool _cameraFadeOut = false;

    private CameraManagerView _cameraManagerView = null;

    /// <summary>
    /// Base offset used everywhere. targetOffset is reset to it, command offsets are added to it,
    /// and the Move commands add it to their destination.
    /// </summary>
    private Vector2 _originTargetOffset = new Vector2(0, 0.43f);

    /// <summary>
    /// Added to the target's position in FollowTarget. Awake overwrites any inspector value with
    /// _originTargetOffset.
    /// </summary>
    public Vector2 targetOffset = Vector2.zero;

    public bool Test = false;


    #region override

    #region (Initialize) 

    /// <summary>
    /// Overwrites the inspector values of targetOffset, isTargetTracking and smoothing with fixed
    /// values, while margin keeps its inspector value.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        
        View = GetComponent<CameraManagerView>();
        _cameraManagerView = View as CameraManagerView;
        _camera = GetComponent<Camera>();

        this.targetOffset = _originTargetOffset;
        this.isTargetTracking = true;
        
        this.smoothing = new Vector2(2f, 2f);
    }

#endregion

    #region  uFrame Section

    /// <summary>
    /// Each subscription is disposed together with the view. Level events are filtered to the Start
    /// and End states respectively.
    /// </summary>
    public override void Bind(ViewBase view)
    {
        base.Bind(view);

        _cameraManagerView.OnEvent<LevelStartReadyEvent>().Where(a => a.State == LevelStartReadyEventState.Start)
            .Subscribe(_ => this.OnLevelStartReady())
                .DisposeWith(_cameraManagerView);
        _cameraManagerView.OnEvent<LevelEndReadyEvent>().Where(a => a.State == LevelEndReadyEventState.End)
            .Subscribe(_ => this.OnLevelEndReady())
                .DisposeWith(_cameraManagerView);

        _cameraManagerView.OnEvent<ZoomCameraCommand>().Subscribe(cmd => this.ZoomCamera(cmd))
            .DisposeWith(_cameraManagerView);
        
        _cameraManagerView.OnEvent<ShakeCameraCommand>().Subscribe(cmd => this.ShakeCamera(cmd))
            .DisposeWith(_cameraManagerView);
        
        _cameraManagerView.OnEvent<MoveRoundCameraCommand>().Subscribe(cmd => this.MoveRoundCamera(cmd))
            .DisposeWith(_cameraManagerView);

        _cameraManagerView.OnEvent<MoveCameraCommand>().Subscribe(cmd => this.MoveCamera(cmd))
            .DisposeWith(_cameraManagerView);

        _cameraManagerView.OnEvent<SetCameraTargetTrackingCommand>().Subscribe(cmd => SetTargetTracking(cmd.active))
            .DisposeWith(_cameraManagerView);

        _cameraManagerView.OnEvent<ChangeCameraOffsetCommand>().Subscribe(cmd => this.ChangeTargetOffset(cmd))
            .DisposeWith(_cameraManagerView);

        _cameraManagerView.OnEvent<ResetCameraOffsetCommand>().Subscribe(cmd => this.ResetTargetOffset(cmd))
            .DisposeWith(_cameraManagerView);
        _cameraManagerView.OnEvent<ChangeCameraTargetCommand>().Subscribe(cmd => this.SwapTarget(cmd.targetObject, cmd.isDirect))
            .DisposeWith(_cameraManagerView);
    }

    #endregion

#endregion

#region MonoBehavior Life-Cycle

    private void Update()
    {
        // _cameraBoundary is null before the first level start and after a level end, so no
        // following happens then. Reading Target may run a tag search every frame while no player
        // exists.
        if (Target != null && Target.gameObject.activeSelf && isTargetTracking && this._cameraBoundary != null)
        {
            this.FollowTarget();
        }
    }

#endregion

    // 타겟객체를 따라다닙니다. (마진, 스무드 적용)
    private void FollowTarget()
    {
        float x = this.transform.position.x;
        float y = this.transform.position.y;

        // 타겟과 카메라의 거리 x, y

        float targetX = Target.position.x + targetOffset.x;
        float targetY = Target.position.y + targetOffset.y;

        // This is a dead zone: an axis moves only while the gap exceeds the margin, so the camera
        // can rest up to margin units away from the target.
        if (Mathf.Abs(x - targetX) > margin.x)
        {
            // Lerp with t = smoothing * deltaTime closes a fraction of the gap each frame. For
            // example, with smoothing 2 at 60 fps, t is about 0.033, so a gap of 5 shrinks by
            // about 0.17. If t reaches 1, Lerp clamps it and the camera snaps.
            x = Mathf.Lerp(x, targetX, smoothing.x * Time.deltaTime);
        }

        if (Mathf.Abs(y - targetY) > margin.y)
        {
            y = Mathf.Lerp(y, targetY, smoothing.y * Time.deltaTime);
        }

        // The camera is clamped every frame after easing, so the boundary always wins over the
        // target.
        this.transform.position = ClampCameraPositionToBoundary(new Vector2(x, y));

    }

    /// <summary>
    /// 카메라 경계좌표값을 넘어가지 않도록 제한합니다.
    /// </summary>
    /// <param name="cameraPos"></param>
    /// <returns></returns>
    private Vector3 ClampCameraPositionToBoundary(Vector2 cameraPos)
    {
        float cameraX = cameraPos.x;
        float cameraY = cameraPos.y;

        // 이미지 ratio 와 화면 ration 을 맞춘 이후, 좌상단 우하단 두 꼭지점 좌표 확인
        // 종횡비에 따라 값이 달라짐...(카메라 시야에 보내줄 수 있는 세계의 거리.. 참고)
        // (카메라size 는 픽셀사이즈가 아님 unit 사이즈..)

        // 종횡비 처리 (height 기준)
        float boundaryWidthRange = this._camera.orthographicSize * ((float)Screen.width / Screen.height);
        // orthographicSize is half the view height in world units. For example, size 6.4 on a
        // 1080x1920 screen gives a half-width of 3.6.
        float boundaryHeightRange = this._camera.orthographicSize;

        // 가로 최대 ~ 가로 최소 / 세로도 마찬가지...
        float maximumCameraOffsetX_left  = this._cameraBoundary.bounds.min.x + boundaryWidthRange;
        // This is the range the camera centre may occupy. For a boundary from -10 to 10 with a
        // half-width of 3.6, x is limited to [-6.4, 6.4]. When the view is wider than the boundary
        // the range inverts, and the branch below centres the camera instead.
        float maximumCameraOffsetX_right = this._cameraBoundary.bounds.max.x - boundaryWidthRange;

        // X축 offset 지정
        if (maximumCameraOffsetX_left > maximumCameraOffsetX_right)
        {
            // 카메라범위(boundaryWidthRange)가 카메라영역(_cameraBoundary)보다 가로로 클경우
            cameraX = this._cameraBoundary.bounds.center.x ;

        }
        else
        {
            // The half-width comes from Screen dimensions, not the camera's viewport rect.
            cameraX = Mathf.Clamp(cameraX, maximumCameraOffsetX_left, maximumCameraOffsetX_right);
        }

        // 세로 최대 ~ 세로 최소
        float maximumCameraOffsetY_bottom = this._cameraBoundary.bounds.min.y + boundaryHeightRange;
        float maximumCameraOffsetY_top = this._cameraBoundary.bounds.max.y - boundaryHeightRange;

        // Y축 offset 지정
        if (maximumCameraOffsetY_bottom > maximumCameraOffsetY_top)
        {
            // 카메라범위(boundaryHeightRange)가 카메라영역(_cameraBoundary)보다 세로로 클경우
            cameraY = this._cameraBoundary.bounds.center.y;
        }
        else
        {
            // The same rule applies to height. The returned z is taken from the current transform,
            // not from the argument.
            cameraY = Mathf.Clamp(cameraY, maximumCameraOffsetY_bottom, maximumCameraOffsetY_top);
        }
        
        // 카메라 z축 거리 유지
        return new Vector3(cameraX, cameraY, this.transform.position.z);

    }

    // 카메라에 보일 offset 설정
    private void SetOrthographicSize()
    {
        // If the canvas is missing, the method logs and returns, leaving orthographicSize and
        // _defaultCameraSize unchanged.
        GameObject canvasObj = GameObject.FindWithTag("GameUICanvas");
        if(canvasObj == null)
        {
            Debug.LogError("should not ouccr!!. Could not find GameUICanvas.");
            return;
        }
        // CanvasScaler is read from the tagged canvas and is expected to be present.
        CanvasScaler scaler = canvasObj.GetComponent<CanvasScaler>();
        

        // 현재 화면 비율
        float screenRatio = (float)Screen.width / (float)Screen.height;

        // camera ratio 설정
        // (픽셀 가로/세로비) 720 / 1280;
        float refRatio = scaler.referenceResolution.x / scaler.referenceResolution.y;

        // 100 은 타일팩 과 같으므로, 카메라 단위 == 픽셀 , pixelperunit  =100;
        this._camera.orthographicSize = scaler.referenceResolution.y / 2f / _PIXEL_PER_UNIT;

        // 기기에 볼 수 있는 화면 가로 픽셀 (기준 해상도 높이 기준)
        float backgroundSizeX = (screenRatio * scaler.referenceResolution.y);
        
        // 필요한 부분에 대한 카메라 보정
        // 화면 비율을 가로동기화, 현재 화면 넓이 / 목표 16:9 비율
        float controlSizeX = (_cameraBoundary.size.x * _PIXEL_PER_UNIT);

        // The view is shrunk only when the screen is wider than the reference and the visible
        // width in reference pixels exceeds the boundary width. For example, with a reference of
        // 720x1280 (size 6.4) on a 1440x1920 screen (ratio 0.75) and a boundary of size 8 (800
        // px): 960 > 800, so size becomes 6.4 * 0.5625 / 0.75 = 4.8, and the visible width returns
        // to 720 px.
        if (screenRatio > refRatio && backgroundSizeX > controlSizeX)
        {
            this._camera.orthographicSize *= (refRatio / screenRatio);
        }

        // ZoomCamera divides this stored size by its ratio, so zooms are relative to this value,
        // not to the current size.
        this._defaultCameraSize = this._camera.orthographicSize;
        
        Debug.Log("_cam.orthographicSize : " + this._camera.orthographicSize);

    }

    // target 재설정
    private void SwapTarget(Transform target, bool isDirect)
    {
        // Assigning null makes the getter fall back to the "Player" tag search.
        this.Target = target;
        if (isDirect)
        {
            // Snaps immediately without clamping. The next FollowTarget frame applies the
            // boundary.
            transform.position =new  Vector3(target.position.x, target.position.y, transform.position.z);
        }
    }

    #region Camera Option

    // 카메라 줌/줌아웃
    // 카메라 ratio(확대/축소) 인자 추가
    // ZoomCamera({targetposition}, 1.5f, 10, () =>{EndCallback});
    private void ZoomCamera(ZoomCameraCommand cmd)
    {
        // The end callback is appended to the sequence, so it runs only if the sequence completes.
        Sequence seq = DOTween.Sequence();
        if (cmd.targetPosition.HasValue)
        {
            // Tracking is turned off here and is not restored when the zoom ends.
            isTargetTracking = false;
            var targetPosition = new Vector3(cmd.targetPosition.Value.x, cmd.targetPosition.Value.y, transform.position.z);
            seq.Append(_camera.transform.DOMove(targetPosition, cmd.duration));
            // Join runs the move and the size tween together. OnUpdate is on the whole sequence
            // and re-clamps each tick, because changing the size changes the allowed range and
            // overrides the DOMove position when they conflict.
            seq.Join(_camera.DOOrthoSize(this._defaultCameraSize / cmd.ratio, cmd.duration)).OnUpdate(() =>
            {
                transform.position = ClampCameraPositionToBoundary(transform.position);
            });
        }
        else
        {
            // A ratio of 2 halves the default size, which shows twice the magnification. The
            // camera stays in place apart from clamping.
            seq.Append(_camera.DOOrthoSize(this._defaultCameraSize / cmd.ratio, cmd.duration))
                              .OnUpdate(() =>
                              {
                                 transform.position = ClampCameraPositionToBoundary(transform.position);
                              });
        }
        if (cmd.endAction != null)
        {
            seq.AppendCallback(() =>
            {
                cmd.endAction();
            });
        }
        seq.Play();
    }

    // 카메라 흔들기
    // duration = 흔들리는 시간 
    // strength = 흔들림의 강도
    // vibrato = 흔들림의 진동회수 (speed * 1.5)
    // randomness = 진동 반동 숫자(0~ 180)
    // DOShakePosition(float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool ignoreZAxis = false);
    private void ShakeCamera(ShakeCameraCommand cmd)
    {
       Sequence seq =  DOTween.Sequence();
        // Vibrato is speed * 1.5 truncated, so speed 10 gives 15. The Vector2 strength becomes a
        // Vector3 with z = 0, so z is not shaken.
        seq.Append(_camera.DOShakePosition(cmd.duration , cmd.strength, (int)(cmd.speed*1.5f),90));
        if (cmd.endAction != null)
        {
            seq.AppendCallback(() =>
            {
                cmd.endAction();
            });
        }
        seq.Play();
    }
    // 카메라 타겟 추적을 멈추고, 지정된 좌표로 이동한 뒤 원래 위치로 복귀한다.
    // MoveRoundCamera (Vector3 position, duration); position = 회귀 좌표, duration - 이동 지속시간(초)
    private void MoveRoundCamera (MoveRoundCameraCommand cmd)
    {
        Vector3 curCameraPos = _camera.transform.position;
        // The destination adds the base offset rather than the current targetOffset, and it is not
        // clamped, unlike in MoveCamera.
        Vector3 finPos = new Vector3(cmd.targetPosition.x + _originTargetOffset.x, cmd.targetPosition.y+ _originTargetOffset.y, curCameraPos.z );
        float moveDuration = cmd.moveDuration;
        float returnDuration = cmd.returnDuration;
        Sequence seq = DOTween.Sequence();
        // Tracking stops when the sequence starts, so FollowTarget does not fight the move.
        seq.AppendCallback(() =>
        {
            this.isTargetTracking = false;
        });
        // Relative blendable moves go out by the difference and back by its negation, returning
        // the camera to where it was when the command arrived. A returnDuration of 0 jumps back
        // instantly.
        seq.Append(_camera.transform.DOBlendableLocalMoveBy(finPos - curCameraPos, moveDuration));
        seq.AppendInterval(cmd.waitDuration);
        seq.Append(_camera.transform.DOBlendableLocalMoveBy(curCameraPos - finPos, returnDuration));
        seq.AppendCallback(() =>
        {
            // Tracking resumes before endAction runs.
            this.isTargetTracking = true;
        });
        if (cmd.endAction != null)
        {
            seq.AppendCallback(() =>
            {
                cmd.endAction();
            });
        }
        seq.Play();
    }
    // 카메라 타겟 추적을 멈추고, 지정된 좌표로 이동한다.
    // MoveCamera (Vector3 position, duration); position = 회귀 좌표, duration - 이동 지속시간(초)
    private void MoveCamera(MoveCameraCommand cmd)
    {
        // Tracking stays off after the move until SetTargetTracking or the next level start.
        isTargetTracking = false;
        Vector3 curCameraPos = _camera.transform.position;
        Vector3 finPos = new Vector3(cmd.targetPosition.x + _originTargetOffset.x, cmd.targetPosition.y + _originTargetOffset.y, curCameraPos.z);
        // The destination is clamped against the boundary using the current orthographicSize.
        finPos = ClampCameraPositionToBoundary(finPos);
        float moveDuration = cmd.moveDuration;
        Sequence seq = DOTween.Sequence();
        seq.Append(_camera.transform.DOBlendableLocalMoveBy(finPos - curCameraPos, moveDuration));
        if (cmd.endAction != null)
        {
            seq.AppendCallback(() =>
            {
                cmd.endAction();
            });
        }
        seq.Play();
    }



    // 카메라 추적 해제/재개
    public void SetTargetTracking(bool active)
    {
        this.isTargetTracking = active;
    }

    #endregion // Camera Option

    private void ChangeTargetOffset(ChangeCameraOffsetCommand cmd)
    {
        // The result is relative to the base offset, not cumulative: two commands of (1,0) both
        // give (1, 0.43). endAction runs synchronously.
        this.targetOffset = cmd.offset + _originTargetOffset;
        if (cmd.endAction != null)
        {
            cmd.endAction();
        }
    }

    private void ResetTargetOffset(ResetCameraOffsetCommand cmd)
    {
        // Restores the base offset and ignores the command's contents.
        this.targetOffset = _originTargetOffset;
    }

    private void SetCameraPosition(Vector3 pos)
    {
        
        _camera.transform.position = new Vector3(pos.x, pos.y, _camera.transform.position.z);
    }

    public void OnLevelStartReady()
    {
        // initialize 
        _cameraBoundary =  GameObject.Find("_GameSceneRoot/Field/CameraBoundary").GetComponent<BoxCollider2D>();

        // set ortographic size.
        if (_cameraBoundary != null)
        {
             // The camera is sized only when a boundary exists, because SetOrthographicSize reads
             // its size.
             SetOrthographicSize();
        }
        {
            // Snaps to the player without clamping. The first FollowTarget frame applies the
            // boundary.
            GameObject player = MMTools.GetObject(ObjectType.Character, "Player");
            if(player)
            {
                SetCameraPosition(player.transform.position);
            }
        }

        // Re-enables tracking even if an earlier MoveCamera or zoom left it off.
        SetTargetTracking(true);
    }

    public void OnLevelEndReady()
    {
        // With no boundary, Update's guard fails, so following stops until the next level start.
        _cameraBoundary = null;
    }
}

/// <summary>
/// When targetPosition is null, the camera zooms in place and tracking is left as it was.
/// </summary>
public struct ZoomCameraCommand
{
    public Vector3? targetPosition;
    public float ratio;
    public float duration;
    public UnityAction endAction;

    public ZoomCameraCommand (float ratio, float duration, UnityAction endAction = null)
    {
        targetPosition = null;
        this.ratio = ratio;
        this.duration = duration;
        this.endAction = endAction;
    }
    public ZoomCameraCommand (Vector3 targetPosition, float ratio, float duration, UnityAction endAction = null)
    {
        this.targetPosition = targetPosition;
        this.ratio = ratio;
        this.duration = duration;
        this.endAction = endAction;
    }
}

/// <summary>
/// strength is the per-axis shake extent, and speed is turned into the vibrato count.
/// </summary>
public struct ShakeCameraCommand
{
    public Vector2 strength;
    public float speed;
    public float duration;
    public UnityAction endAction;

    public ShakeCameraCommand (Vector2 strength, float speed, float duration, UnityAction endAction = null)
    {
        this.strength = strength;
        this.speed = speed;
        this.duration = duration;
        this.endAction = endAction;
    }
}

/// <summary>
/// The camera visits targetPosition, waits waitDuration seconds, then returns.
/// </summary>
public struct MoveRoundCameraCommand
{
    public Vector3 targetPosition;
    public float moveDuration;
    public float waitDuration;
    public float returnDuration;
    public UnityAction endAction;
    public MoveRoundCameraCommand (Vector3 position, float moveDuration, float waitDuration, float returnDuration = 0, UnityAction endAction = null)
    {
        this.targetPosition = position;
        this.moveDuration = moveDuration;
        this.waitDuration = waitDuration;
        this.returnDuration = returnDuration;
        this.endAction = endAction;
    }
}

/// <summary>
/// Tracking is not restored after this move completes.
/// </summary>
public struct MoveCameraCommand
{
    public Vector3 targetPosition;
    public float moveDuration;
    public UnityAction endAction;

    public MoveCameraCommand(Vector3 position, float moveDuration, UnityAction endAction = null)
    {
        this.targetPosition = position;
        this.moveDuration = moveDuration;
        this.endAction = endAction;
    }
}

/// <summary>
/// offset is applied on top of the base offset, not on top of the previous offset.
/// </summary>
public struct ChangeCameraOffsetCommand
{
    public Vector2 offset;
    public UnityAction endAction;

    public ChangeCameraOffsetCommand (Vector2 offset, UnityAction endAction = null)
    {
        this.offset = offset;
        this.endAction = endAction;
    }
}

} // namespace Welravia
