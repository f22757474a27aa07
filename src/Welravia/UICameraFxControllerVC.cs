/*
 * Post-processes a UI camera's image with up to two full-screen material passes, a color tint and
 * a blur, and tweens their shader properties in response to commands received through the
 * UICameraManagerView. The *_active flags decide which passes OnRenderImage applies. Set sequences
 * raise them at their start and clear sequences lower them at their end. In manual mode, Update
 * instead pushes the inspector color and blur values into the materials every frame and derives
 * the flags from them. Color set and clear sequences cancel each other through
 * ResetUIColorFilterSequence, while blur sequences are not tracked and can overlap.
 */
using System;
using Welravia;
using uFrame.Kernel;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;

namespace Welravia
{
public class UICameraFxControllerVC : UICameraFxControllerVCBase 
{
    // uiColor
    public const string ShaderoMaterialProperty_Color = "_TintRGBA_Color_1";
    /// <summary>
    /// Shader property names on the tint material. The fade property is tweened toward the color's
    /// alpha.
    /// </summary>
    public const string ShaderoMaterialProperty_Fade  = "_OperationBlend_Fade_1";



    private UICameraManagerView _uiCameraManagerView = null;

    /// <summary>
    /// When true, Update rewrites both materials every frame, so any tween in progress is
    /// overwritten.
    /// </summary>
    public bool manualMode = false;

    // stage clear UI color filter
    public Shader uiColorFilterFull_shader;
    public Material uiColorFilterFull_material;
    public bool uiColorFilterFull_active = false;
    public Color uiColorFilterFull_color;

    private Sequence _uiColorFilterFull_setSequence;
    private Sequence _uiColorFilterFull_clearSequence;

    // blur movie effect
    public Shader uiScreenFilterBlurMovie_shader;
    public Material uiScreenFilterBlurMovie_material;
    public bool uiScreenFilterBlurMovie_active = false;
    [Range(0, 10)]
    public float uiScreenFilterBlurMovie_blur;

    #region Override

    
    #region (Initialize)

    /// <summary>
    /// The materials are built from the shader fields, replacing any material assigned in the
    /// inspector.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        View = GetComponent<UICameraManagerView>();
        _uiCameraManagerView = View as UICameraManagerView;

        uiColorFilterFull_material = new Material(uiColorFilterFull_shader);
        uiScreenFilterBlurMovie_material = new Material(uiScreenFilterBlurMovie_shader);

    }

    #endregion

    #region  MVVM Section

    public override void Bind(ViewBase view)
    {
        base.Bind(view);

        _uiCameraManagerView.OnEvent<SetUIColorFilterCommand>()
            .Subscribe(a => SetUIColorFilter(a.Color, a.Duration, a.EndCallback))
                .DisposeWith(_uiCameraManagerView);

        _uiCameraManagerView.OnEvent<ClearUIColorFilterCommand>()
            .Subscribe(a => ClearUIColorFilter(a.Duration, a.EndCallback))
                .DisposeWith(_uiCameraManagerView);

        _uiCameraManagerView.OnEvent<SetBlurMovieFilterCommand>()
            .Subscribe(a => SetUIBlurMovieFilter(a.Blur, a.Duration, a.Endcallback))
                .DisposeWith(_uiCameraManagerView);

        _uiCameraManagerView.OnEvent<ClearBlurMovieFilterCommand>()
            .Subscribe(a => ClearUIBlurMoviewFilter(a.EndCallback))
                .DisposeWith(_uiCameraManagerView);

    }

    #endregion

#endregion


#region  MonoBehavior Life-Cycle

    private void Update()
    {
        if (manualMode)
        {
            // The filter is active unless all four components are zero. A color with alpha 0 but
            // non-zero RGB still counts as active.
            uiColorFilterFull_active = uiColorFilterFull_color == Color.clear ? false : true;
            uiColorFilterFull_material.SetColor(ShaderoMaterialProperty_Color, uiColorFilterFull_color);
            uiColorFilterFull_material.SetFloat(ShaderoMaterialProperty_Fade, uiColorFilterFull_color.a);
            // A blur radius of 0 or below disables the blur pass.
            uiScreenFilterBlurMovie_active = uiScreenFilterBlurMovie_blur <= 0 ? false : true;
            uiScreenFilterBlurMovie_material.SetFloat("_Radius", uiScreenFilterBlurMovie_blur);
        }
        
    }
    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        this.ApplyUIScreenFx(source, destination);

    }
#endregion

    /// <summary>
    /// Each active pass renders source into dest through its material, then copies dest back into
    /// source so the next pass reads the result. With both passes active, the blur is applied to
    /// the tinted image. With none active, a plain copy still fills dest.
    /// </summary>
    private void ApplyUIScreenFx (RenderTexture source, RenderTexture dest)
    {
        bool isEffect = false;

        if (uiColorFilterFull_active)
        {
            Graphics.Blit(source, dest, uiColorFilterFull_material);
            Graphics.Blit(dest, source);

            isEffect = true;
            
        }
        if(uiScreenFilterBlurMovie_active)
        {
            Graphics.Blit(source, dest, uiScreenFilterBlurMovie_material);
            Graphics.Blit(dest, source);

            isEffect = true;
        }

        if(isEffect == false)
        {
            Graphics.Blit(source, dest);
        }

    }



    #region Color Filter Full

    public void SetUIColorFilter (Color color, float duration, UnityAction endCallback = null)
    {
        Debug.Log("SetUIColorFilter. color : " + color);
        // Stops any running set or clear sequence, so only one of them drives the material at a
        // time.
        ResetUIColorFilterSequence();
        _uiColorFilterFull_setSequence = DOTween.Sequence();
        _uiColorFilterFull_setSequence.AppendCallback(() => 
        {
            uiColorFilterFull_active = true;
        });
        // The color is applied instantly (duration 0), then the fade tweens from its current value
        // to color.a.
        _uiColorFilterFull_setSequence.Append(uiColorFilterFull_material.DOColor(color, ShaderoMaterialProperty_Color, 0));
        _uiColorFilterFull_setSequence.Append(uiColorFilterFull_material.DOFloat(color.a, ShaderoMaterialProperty_Fade, duration));
        if (endCallback != null)
        {
            // OnKill fires when DOTween kills the sequence, which happens on normal completion
            // under default auto-kill and also when ResetUIColorFilterSequence interrupts it. The
            // callback therefore runs either way.
            _uiColorFilterFull_setSequence.OnKill(() => 
            {
                endCallback();
            });
        }
        _uiColorFilterFull_setSequence.Play();
    }

    public void ClearUIColorFilter (float duration, UnityAction endCallback = null)
    {
        ResetUIColorFilterSequence();
        _uiColorFilterFull_clearSequence = DOTween.Sequence();
        // Fades first, then clears the color, then disables the pass, so the tint disappears
        // gradually before the blit stops.
        _uiColorFilterFull_clearSequence.Append(uiColorFilterFull_material.DOFloat(0, ShaderoMaterialProperty_Fade, duration));
        _uiColorFilterFull_clearSequence.Append(uiColorFilterFull_material.DOColor(Color.clear, ShaderoMaterialProperty_Color, 0));
        _uiColorFilterFull_clearSequence.AppendCallback(() => 
        {
            uiColorFilterFull_active = false;
        });
        if (endCallback != null)
        {
            _uiColorFilterFull_clearSequence.OnKill(() => 
            {
                endCallback();
            });
        }
        _uiColorFilterFull_clearSequence.Play();

    }

    /// <summary>
    /// Only playing sequences are killed. A paused or finished one is left alone.
    /// </summary>
    private void ResetUIColorFilterSequence ()
    {
        if (_uiColorFilterFull_setSequence != null)
        {
            if (_uiColorFilterFull_setSequence.IsPlaying())
            {
                _uiColorFilterFull_setSequence.Kill();
            }
        }
        if (_uiColorFilterFull_clearSequence != null)
        {
            if (_uiColorFilterFull_clearSequence.IsPlaying())
            {
                _uiColorFilterFull_clearSequence.Kill();
            }
        }
    }

    #endregion



    #region Blur Movie Fx

    private void SetUIBlurMovieFilter (float blur, float duration, UnityAction endCallback = null)
    {
        // Not stored anywhere, so a later set or clear blur runs alongside this one. The callback
        // runs only on completion.
        Sequence setBlurScreenFxSeq = DOTween.Sequence();
        setBlurScreenFxSeq.AppendCallback(() => 
        {
            uiScreenFilterBlurMovie_active = true;
        });
        setBlurScreenFxSeq.Append(uiScreenFilterBlurMovie_material.DOFloat(blur, "_Radius", duration));
        if (endCallback != null)
        {
            setBlurScreenFxSeq.AppendCallback(() => 
            {
                endCallback();
            });
        }
        setBlurScreenFxSeq.Play();
    }

    private void ClearUIBlurMoviewFilter (UnityAction endCallback = null)
    {
        Sequence setBlurScreenFxSeq = DOTween.Sequence();
        // The blur clears over a fixed 0.5 seconds, whatever the caller needs.
        setBlurScreenFxSeq.Append(uiScreenFilterBlurMovie_material.DOFloat(0, "_Radius", 0.5f));
        setBlurScreenFxSeq.AppendCallback(() => 
        {
            uiScreenFilterBlurMovie_active = false;
        });
        if (endCallback != null)
        {
            setBlurScreenFxSeq.AppendCallback(() => 
            {
                endCallback();
            });
        }
        setBlurScreenFxSeq.Play();
    }

    #endregion

    /// <summary>
    /// The color clear has zero duration, but the blur clear still takes 0.5 seconds to finish.
    /// </summary>
    public void ResetUICameraFx()
    {
        Debug.Log("ResetUICameraFx");
        this.ClearUIColorFilter(0f);
        this.ClearUIBlurMoviewFilter();
    }
}
    
} // namespace Welravia
