/*
 * Drives full-screen camera post effects and a rain particle effect for the camera. Awake builds a
 * private material for each effect shader, and Bind routes command events from the
 * CameraManagerView to the public Set and Clear methods. Those methods run DOTween sequences that
 * animate material properties and switch each effect's active flag. OnRenderImage then chains
 * every active effect through Graphics.Blit in a fixed order, so the flags and material values are
 * the state that the tweens and the render pass share. A manual mode lets Update derive the same
 * flags and values from inspector fields every frame instead. Rain is loaded lazily from
 * Resources, and a coroutine ramps its emission rate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using DG.Tweening;

namespace Welravia
{
    public class CameraFxControllerVC : CameraFxControllerVCBase
    {
        //달라진 셰이더의 프로퍼티 이름
        public const string ShaderoMaterialProperty_Color = "_TintRGBA_Color_1";
        /// <summary>
        /// All three color filter materials use both property names, including the full filter that
        /// the flashback effect borrows; fade is tweened apart from the tint, so the color can snap
        /// while the strength animates.
        /// </summary>
        public const string ShaderoMaterialProperty_Fade = "_OperationBlend_Fade_1";

        /// <summary>
        /// Each effect has a shader assigned in the inspector, a runtime material built from it in
        /// Awake, and an active flag read by ApplyGameScreenFx; the color fields are read only in
        /// manual mode, and the set and clear sequences are kept so a new request can kill those
        /// still running for the same filter type.
        /// </summary>
        public Shader colorFilterTop_shader;
        public Material colorFilterTop_material;
        public bool colorFilterTop_active = false;
        public Color colorFilterTop_color;
        Sequence colorFilterTop_setSequence;
        Sequence colorFilterTop_clearSequence;

        public Shader colorFilterCorner_shader;
        public Material colorFilterCorner_material;
        public bool colorFilterCorner_active = false;
        public Color colorFilterCorner_color;
        Sequence colorFilterCorner_setSequence;
        Sequence colorFilterCorner_clearSequence;

        public Shader colorFilterFull_shader;
        public Material colorFilterFull_material;
        public bool colorFilterFull_active = false;
        public Color colorFilterFull_color;
        Sequence colorFilterFull_setSequence;
        Sequence colorFilterFull_clearSequence;

        /// <summary>
        /// The screen filter float fields range from 0 to 1 and are read only by Update in manual
        /// mode, because tweens write straight into the materials; only the clear sequence is
        /// stored, so a Set call can cancel a pending Clear before that Clear switches the flag
        /// off.
        /// </summary>
        public Shader screenFilterGrayscale_shader;
        public Material screenFilterGrayscale_material;
        public bool screenFilterGrayscale_active = false;
        [Range(0, 1)]
        public float screenFilterGrayscale_fade = 0;
        Sequence screenFilterGrayscale_clearSequence;

        public Shader screenFilterFOW_shader;
        public Material screenFilterFOW_material;
        public bool screenFilterFOW_active = false;
        [Range(0, 1)]
        public float screenFilterFOW_size = 0;
        Sequence screenFilterFOW_clearSequence;

        public Shader screenFilterSepia_shader;
        public Material screenFilterSepia_material;
        public bool screenFilterSepia_active = false;
        [Range(0, 1)]
        public float screenFilterSepia_fade = 0;
        Sequence screenFilterSepia_clearSequence;

        /// <summary>
        /// Flashback stores no sequence, so its set and clear calls never cancel each other.
        /// </summary>
        public Shader screenFilterFlashback_shader;
        public Material screenFilterFlashback_material;
        public bool screenFilterFlashback_active = false;
        [Range(0, 1)]
        public float screenFilterFlashback_glow = 0;

        public Shader screenFilterHaze_shader;
        public Material screenFilterHaze_material;
        public bool screenFilterHaze_active = false;
        [Range(0, 1)]
        public float screenFilterHaze_fade = 0;
        Sequence screenFilterHaze_clearSequence;

        /// <summary>
        /// Broken glass has no animated value; its flag switches the pass on or off at once.
        /// </summary>
        public Shader screenFilterBrokenGlass_shader;
        public Material screenFilterBrokenGlass_material;
        public bool screenFilterBrokenGlass_active = false;

        /// <summary>
        /// Rain state holds the spawned object, its child particle system, a copy of its emission
        /// module used to change the rate, and the running ramp coroutine, if there is one.
        /// </summary>
        GameObject _rainFx;
        ParticleSystem _rainParticle;
        ParticleSystem.EmissionModule _rainParticleEmitModule;
        Coroutine _rainEmitCoroutine;

        /// <summary>
        /// The typed view is cached in Awake; Bind subscribes through it.
        /// </summary>
        CameraManagerView _cameraManagerView;

        public override void Awake()
        {
            base.Awake();
            // A CameraManagerView component is required on the same GameObject, because Bind
            // subscribes through this cached reference.
            this.View = this.GetComponent<CameraManagerView>();
            _cameraManagerView = this.View as CameraManagerView;

            // new Material(shader) gives each effect its own instance, so the tweens below never
            // change a shared material asset; each shader field is expected to be assigned in the
            // inspector.
            this.colorFilterFull_material = new Material(this.colorFilterFull_shader);
            this.colorFilterCorner_material = new Material(this.colorFilterCorner_shader);
            this.colorFilterTop_material = new Material(this.colorFilterTop_shader);

            this.screenFilterGrayscale_material = new Material(this.screenFilterGrayscale_shader);
            this.screenFilterFOW_material = new Material(this.screenFilterFOW_shader);
            this.screenFilterSepia_material = new Material(this.screenFilterSepia_shader);
            this.screenFilterFlashback_material = new Material(this.screenFilterFlashback_shader);
            // The resolution is captured once, from the screen size at the time Awake runs.
            this.screenFilterFlashback_material.SetVector("_ScreenResolution", new Vector2(Screen.width, Screen.height));
            this.screenFilterHaze_material = new Material(this.screenFilterHaze_shader);
            // A broken glass material assigned in the inspector is kept; one is built from the
            // shader only when none is set.
            if (this.screenFilterBrokenGlass_material == null)
                this.screenFilterBrokenGlass_material = new Material(this.screenFilterBrokenGlass_shader);
        }

        public override void Bind(uFrame.MVVM.Views.ViewBase view)
        {
            // Bind relies on Awake having already cached _cameraManagerView; DisposeWith keeps
            // each subscription alive until that view is disposed, and command fields pass
            // straight into the methods below without checks.
            base.Bind(view);
            _cameraManagerView.OnEvent<SetColorFilterCommand>().Subscribe(a => this.SetColorFilter(a.Type, a.Color, a.Duration, a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<ClearColorFilterCommand>().Subscribe(a => this.ClearColorFilter(a.Type, a.Duration, a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<SetFOWFilterCommand>().Subscribe(a => this.SetFOWFilter(a.Size, a.Duration, a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<ClearFOWFilterCommand>().Subscribe(a => this.ClearFOWFilter(a.Duration, a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<SetFlashbackFilterCommand>().Subscribe(a => this.SetFlashbackFilter(a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<ClearFlashbackFilterCommand>().Subscribe(a => this.ClearFlashbackFilter(a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<SetSepiaFilterCommand>().Subscribe(a => this.SetSepiaFilter(a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<ClearSpeiaFilterCommand>().Subscribe(a => this.ClearSepiaFilter(a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<SetGrayscaleFilterCommand>().Subscribe(a => this.SetGrayscaleFilter(a.Duration, a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<ClearGrayscaleFilterCommand>().Subscribe(a => this.ClearGrayscaleFilter(a.Duration, a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<SetHazeFilterCommand>().Subscribe(a => this.SetHazeFilter(a.Duration, a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<ClearHazeFilterCommand>().Subscribe(a => this.ClearHazeFilter(a.Duration, a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<SetBrokenGlassCommand>().Subscribe(a => this.SetBrokenGlassFilter(a.EndCallback)).DisposeWith(_cameraManagerView);
            _cameraManagerView.OnEvent<ClearBrokenGlassCommand>().Subscribe(a => this.ClearBrokenGlassFilter(a.EndCallback)).DisposeWith(_cameraManagerView);
        }

        /// <summary>
        /// When true, Update rewrites every flag and material value from the inspector fields on
        /// each frame, alongside whatever the tweens write.
        /// </summary>
        public bool manualMode = false;
        void Update()
        {
            if (manualMode)
            {
                // A color filter counts as active whenever its color differs from Color.clear,
                // which is (0,0,0,0); alpha doubles as the fade, so a color with zero alpha but
                // nonzero RGB still enables the pass at zero fade.
                this.colorFilterFull_active = !(this.colorFilterFull_color == Color.clear);
                this.colorFilterFull_material.SetColor(ShaderoMaterialProperty_Color, this.colorFilterFull_color);
                this.colorFilterFull_material.SetFloat(ShaderoMaterialProperty_Fade, this.colorFilterFull_color.a);

                this.colorFilterCorner_active = !(this.colorFilterCorner_color == Color.clear);
                this.colorFilterCorner_material.SetColor(ShaderoMaterialProperty_Color, this.colorFilterCorner_color);
                this.colorFilterCorner_material.SetFloat(ShaderoMaterialProperty_Fade, this.colorFilterCorner_color.a);

                this.colorFilterTop_active = !(this.colorFilterTop_color == Color.clear);
                this.colorFilterTop_material.SetColor(ShaderoMaterialProperty_Color, this.colorFilterTop_color);
                this.colorFilterTop_material.SetFloat(ShaderoMaterialProperty_Fade, this.colorFilterTop_color.a);

                // The float filters switch on once the value exceeds float.Epsilon, so an exact 0
                // disables the pass and skips its blits.
                this.screenFilterGrayscale_active = this.screenFilterGrayscale_fade > float.Epsilon;
                this.screenFilterGrayscale_material.SetFloat("_Fade", this.screenFilterGrayscale_fade);

                this.screenFilterFOW_active = this.screenFilterFOW_size > float.Epsilon;
                // A size from 0 to 1 maps to a range from -1 to 1: 0 gives -1, 0.5 gives 0 and 1
                // gives 1; SetFOWFilter uses the same mapping.
                this.screenFilterFOW_material.SetFloat("_Generate_Donut_Size_1", this.screenFilterFOW_size * 2 - 1);

                this.screenFilterSepia_active = this.screenFilterSepia_fade > float.Epsilon;
                this.screenFilterSepia_material.SetFloat("_Fade", this.screenFilterSepia_fade);

                this.screenFilterFlashback_active = this.screenFilterFlashback_glow > float.Epsilon;
                this.screenFilterFlashback_material.SetFloat("_Glow", this.screenFilterFlashback_glow);

                this.screenFilterHaze_active = this.screenFilterHaze_fade > float.Epsilon;
                this.screenFilterHaze_material.SetFloat("SpriteFade", this.screenFilterHaze_fade);
            }
        }

        /// <summary>
        /// Unity calls this after the camera renders, and every effect is applied inside it.
        /// </summary>
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            ApplyGameScreenFx(source, destination);
        }

        /// <summary>
        /// Each active pass blits source into dest through its material and then copies dest back
        /// into source, so the next pass reads the accumulated image and dest holds the latest
        /// result. The order sets the stacking: grayscale, then the top, corner and full tints,
        /// FOW, flashback, sepia, haze, and broken glass last. For example, with grayscale and
        /// sepia both on, sepia is applied to the image that is already gray.
        /// </summary>
        void ApplyGameScreenFx(RenderTexture source, RenderTexture dest)
        {
            // This records whether any pass wrote dest, because otherwise dest would be left
            // unwritten.
            bool applying = false;
            //Grayscale
            if (this.screenFilterGrayscale_active)
            {
                Graphics.Blit(source, dest, this.screenFilterGrayscale_material);
                Graphics.Blit(dest, source);
                applying = true;
            }
            //ColorFilter
            if (this.colorFilterTop_active)
            {
                Graphics.Blit(source, dest, this.colorFilterTop_material);
                Graphics.Blit(dest, source);
                applying = true;
            }
            if (this.colorFilterCorner_active)
            {
                Graphics.Blit(source, dest, this.colorFilterCorner_material);
                Graphics.Blit(dest, source);
                applying = true;
            }
            if (this.colorFilterFull_active)
            {
                Graphics.Blit(source, dest, this.colorFilterFull_material);
                Graphics.Blit(dest, source);
                applying = true;
            }
            //Low Hp FOW
            if (this.screenFilterFOW_active)
            {
                Graphics.Blit(source, dest, this.screenFilterFOW_material);
                Graphics.Blit(dest, source);
                applying = true;
            }
            //flashback
            if (this.screenFilterFlashback_active)
            {
                Graphics.Blit(source, dest, this.screenFilterFlashback_material);
                Graphics.Blit(dest, source);
                applying = true;
            }
            //Sepia
            if (this.screenFilterSepia_active)
            {
                Graphics.Blit(source, dest, this.screenFilterSepia_material);
                Graphics.Blit(dest, source);
                applying = true;
            }
            //haze
            if (this.screenFilterHaze_active)
            {
                Graphics.Blit(source, dest, this.screenFilterHaze_material);
                Graphics.Blit(dest, source);
                applying = true;
            }
            if (this.screenFilterBrokenGlass_active)
            {
                Graphics.Blit(source, dest, this.screenFilterBrokenGlass_material);
                Graphics.Blit(dest, source);
                applying = true;
            }

            // With no active effect, the frame passes through unchanged.
            if (!applying)
                Graphics.Blit(source, dest);
        }

        #region CameraFx
        /// <summary>
        /// Any running set or clear sequence for this filter type is killed first. The new sequence
        /// then turns the pass on, snaps the tint with a zero-length tween, and tweens the fade to
        /// color.a over the duration. For example, red at alpha 0.5 with a duration of 1 shows red
        /// at once and raises the fade from its current value to 0.5 over one second.
        /// </summary>
        public void SetColorFilter(ColorFilterType type, Color color, float duration, UnityEngine.Events.UnityAction endCallback = null)
        {
            Debug.Log("SetColorFilter");
            Debug.LogFormat("type : {0}, color : {1}, duration : {2}", type, color, duration);
            // A type outside Full, Corner and Top gets null here, so the call logs an error and
            // does nothing.
            Material selectedFilterMaterial = this.GetColorFilterMaterial(type);
            if (selectedFilterMaterial == null)
            {
                Debug.LogError("selectedFilterMaterial is null");
                return;
            }
            // Killing first stops an earlier set or clear from writing the fade after this one
            // starts; a killed sequence still runs its OnKill callback, so the previous caller's
            // endCallback fires at this point.
            ResetColorFilterSequence(type);

            var seq = DOTween.Sequence();
            seq.AppendCallback(()=> { SetColorFilterActive(type, true); });
            seq.Append(selectedFilterMaterial.DOColor(color, ShaderoMaterialProperty_Color, 0));
            seq.Append(selectedFilterMaterial.DOFloat(color.a, ShaderoMaterialProperty_Fade, duration));
            if (endCallback != null)
            {
                // OnKill runs whenever the sequence is killed, either by a later call for the same
                // type or at completion under DOTween's default auto-kill, so endCallback also
                // signals an interruption.
                seq.OnKill(() => {
                    endCallback(); 
                });
            }
            seq.Play();

            // The sequence is stored so the next set or clear for this type can kill it.
            SetColorFilterSetSequence(type, seq);
        }
        /// <summary>
        /// This mirrors SetColorFilter in reverse: the fade goes to 0 over the duration, the tint
        /// snaps to clear, and the pass is switched off last, so it keeps drawing until the fade
        /// ends. Running sequences for the type are killed first and the new one is stored, as in
        /// the set path.
        /// </summary>
        public void ClearColorFilter(ColorFilterType type, float duration, UnityEngine.Events.UnityAction endCallback = null)
        {
            Debug.Log("ClearColorFilter. type : " + type);
            Material selectedFilterMaterial = this.GetColorFilterMaterial(type);
            if (selectedFilterMaterial == null)
            {
                Debug.LogError("selectedFilterMaterial is null");
                return;
            }
            ResetColorFilterSequence(type);

            var seq = DOTween.Sequence();
            seq.Append(selectedFilterMaterial.DOFloat(0, ShaderoMaterialProperty_Fade, duration));
            seq.Append(selectedFilterMaterial.DOColor(Color.clear, ShaderoMaterialProperty_Color, 0));
            seq.AppendCallback(() => { SetColorFilterActive(type, false); });
            if (endCallback != null)
            {
                seq.OnKill(() => {
                    endCallback();
                });
            }
            seq.Play();

            SetColorFilterClearSequence(type, seq);
        }
        /// <summary>
        /// Any type other than Top or Corner lands in the Full slots; GetColorFilterMaterial has
        /// already rejected other types before this point.
        /// </summary>
        void SetColorFilterSetSequence(ColorFilterType type, Sequence seq)
        {
            if (type == ColorFilterType.Top)
                colorFilterTop_setSequence = seq;
            else if (type == ColorFilterType.Corner)
                colorFilterCorner_setSequence = seq;
            else
                colorFilterFull_setSequence = seq;
        }
        void SetColorFilterClearSequence(ColorFilterType type, Sequence seq)
        {
            if (type == ColorFilterType.Top)
                colorFilterTop_clearSequence = seq;
            else if (type == ColorFilterType.Corner)
                colorFilterCorner_clearSequence = seq;
            else
                colorFilterFull_clearSequence = seq;
        }
        /// <summary>
        /// Only sequences reported as playing are killed, and a finished or paused one is left as
        /// it is; an unknown type does nothing.
        /// </summary>
        void ResetColorFilterSequence(ColorFilterType type)
        {
            if (type == ColorFilterType.Top)
            {
                if (colorFilterTop_setSequence != null && colorFilterTop_setSequence.IsPlaying())
                    colorFilterTop_setSequence.Kill();
                if (colorFilterTop_clearSequence != null && colorFilterTop_clearSequence.IsPlaying())
                    colorFilterTop_clearSequence.Kill();
            }
            else if (type == ColorFilterType.Corner)
            {
                if (colorFilterCorner_setSequence != null && colorFilterCorner_setSequence.IsPlaying())
                    colorFilterCorner_setSequence.Kill();
                if (colorFilterCorner_clearSequence != null && colorFilterCorner_clearSequence.IsPlaying())
                    colorFilterCorner_clearSequence.Kill();
            }
            else if (type == ColorFilterType.Full)
            {
                if (colorFilterFull_setSequence != null && colorFilterFull_setSequence.IsPlaying())
                    colorFilterFull_setSequence.Kill();
                if (colorFilterFull_clearSequence != null && colorFilterFull_clearSequence.IsPlaying())
                    colorFilterFull_clearSequence.Kill();
            }
        }
        /// <summary>
        /// This returns null for any type outside the three cases, and callers treat that as an
        /// invalid request.
        /// </summary>
        public Material GetColorFilterMaterial(ColorFilterType type)
        {
            switch (type)
            {
                case ColorFilterType.Full:
                    return this.colorFilterFull_material;
                case ColorFilterType.Corner:
                    return this.colorFilterCorner_material;
                case ColorFilterType.Top:
                    return this.colorFilterTop_material;
                default:
                    break;
            }
            return null;
        }
        /// <summary>
        /// Sequence callbacks call this, so a flag changes when the sequence reaches that step, not
        /// when Set or Clear is called.
        /// </summary>
        public void SetColorFilterActive(ColorFilterType type, bool active)
        {
            switch (type)
            {
                case ColorFilterType.Full:
                    this.colorFilterFull_active = active;
                    break;
                case ColorFilterType.Corner:
                    this.colorFilterCorner_active = active;
                    break;
                case ColorFilterType.Top:
                    this.colorFilterTop_active = active;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This cancels a clear still in progress, so that clear's last step cannot switch the pass
        /// off after this set starts; the kill fires that clear's endCallback. The pass is enabled
        /// first, then _Fade tweens to 1 over the duration. The set sequence is not stored, and
        /// endCallback is appended, so it runs only if the tween completes.
        /// </summary>
        public void SetGrayscaleFilter(float duration = 0.3f, UnityEngine.Events.UnityAction endCallback = null)
        {
            if (screenFilterGrayscale_clearSequence != null && screenFilterGrayscale_clearSequence.IsActive())
                screenFilterGrayscale_clearSequence.Kill();
            var seq = DOTween.Sequence();
            seq.AppendCallback(() => { this.screenFilterGrayscale_active = true; });
            seq.Append(this.screenFilterGrayscale_material.DOFloat(1, "_Fade", duration));
            if (endCallback != null)
                seq.AppendCallback(()=> { endCallback(); });

            seq.Play();
        }

        /// <summary>
        /// The fade goes to 0 before the pass is disabled. The sequence is stored so a later
        /// SetGrayscaleFilter can cancel it, and endCallback hangs on OnKill, so it fires on that
        /// cancel as well as at the end.
        /// </summary>
        public void ClearGrayscaleFilter(float duration = 0.3f, UnityEngine.Events.UnityAction endCallback = null)
        {
            var seq = DOTween.Sequence();
            seq.Append(this.screenFilterGrayscale_material.DOFloat(0, "_Fade", duration))
                .AppendCallback(() => { this.screenFilterGrayscale_active = false; });
            screenFilterGrayscale_clearSequence = seq;
            if (endCallback != null)
                seq.OnKill(()=> { endCallback(); });

            seq.Play();
        }

        /// <summary>
        /// The size follows the same mapping as in Update, so 0.25 becomes -0.5; the donut size
        /// tweens from whatever value the material holds now.
        /// </summary>
        public void SetFOWFilter(float size, float duration, UnityEngine.Events.UnityAction endCallback = null)
        {
            if (screenFilterFOW_clearSequence != null && screenFilterFOW_clearSequence.IsActive())
                screenFilterFOW_clearSequence.Kill();
            var seq = DOTween.Sequence();
            seq.AppendCallback(() => { this.screenFilterFOW_active = true; });
            seq.Append(this.screenFilterFOW_material.DOFloat(size * 2 - 1, "_Generate_Donut_Size_1", duration));
            if (endCallback != null)
                seq.AppendCallback(()=> { endCallback(); });

            seq.Play();
        }

        /// <summary>
        /// The donut size tweens to 2, past the 1 that a size of 1 reaches in the set mapping, and
        /// then the pass is disabled.
        /// </summary>
        public void ClearFOWFilter(float duration, UnityEngine.Events.UnityAction endCallback = null)
        {
            var seq = DOTween.Sequence();
            seq.Append(this.screenFilterFOW_material.DOFloat(2f, "_Generate_Donut_Size_1", duration))
                .AppendCallback(() => { this.screenFilterFOW_active = false; });
            screenFilterFOW_clearSequence = seq;
            if (endCallback != null)
                seq.OnKill(()=> { endCallback(); });

            seq.Play();
        }

        /// <summary>
        /// Two sequences run in parallel. One enables the flashback pass and tweens _Glow to 1 over
        /// 0.5 seconds. The other enables the full color filter, waits 0.5 seconds, snaps its tint
        /// to white and raises its fade to 1 over one second. endCallback rides on the second
        /// sequence, about 1.5 seconds in. The full filter's own stored sequences are not killed,
        /// so a Full color filter request at the same time writes the same material.
        /// </summary>
        public void SetFlashbackFilter(UnityEngine.Events.UnityAction endCallback = null)
        {
            var seq = DOTween.Sequence();
            seq.AppendCallback(() => {
                this.screenFilterFlashback_active = true;
            });
            seq.Append(this.screenFilterFlashback_material.DOFloat(1, "_Glow", 0.5f));

            var colorFullSeq = DOTween.Sequence();
            colorFullSeq.AppendCallback(() => {
                this.colorFilterFull_active = true;
            });
            colorFullSeq.AppendInterval(0.5f);
            colorFullSeq.Append(this.colorFilterFull_material.DOColor(Color.white, ShaderoMaterialProperty_Color, 0));
            colorFullSeq.Append(this.colorFilterFull_material.DOFloat(1, ShaderoMaterialProperty_Fade, 1));

            if (endCallback != null)
                colorFullSeq.AppendCallback(()=> { endCallback(); });

            colorFullSeq.Play();
            seq.Play();
        }

        /// <summary>
        /// Two parallel sequences also run here. The full color filter snaps its tint to clear,
        /// fades to 0 over one second and is disabled. The flashback pass waits one second, lowers
        /// _Glow to 0 over 0.5 seconds and is disabled. endCallback follows the flashback sequence,
        /// about 1.5 seconds after the call.
        /// </summary>
        public void ClearFlashbackFilter(UnityEngine.Events.UnityAction endCallback = null)
        {
            var seq = DOTween.Sequence();
            seq.Append(this.colorFilterFull_material.DOColor(Color.clear, ShaderoMaterialProperty_Color, 0));
            seq.Append(this.colorFilterFull_material.DOFloat(0, ShaderoMaterialProperty_Fade, 1f));
            seq.AppendCallback(() => { this.colorFilterFull_active = false; });

            var flashSeq = DOTween.Sequence();
            flashSeq.AppendInterval(1);
            flashSeq.Append(this.screenFilterFlashback_material.DOFloat(0, "_Glow", 0.5f));
            flashSeq.AppendCallback(() => {
                this.screenFilterFlashback_active = false;
            });

            if (endCallback != null)
                flashSeq.AppendCallback(()=> { endCallback(); });

            seq.Play();
            flashSeq.Play();
        }

        /// <summary>
        /// This follows the same cancel-then-enable pattern as grayscale, but with a fixed 0.3
        /// second tween of _Fade to 0.36 rather than 1.
        /// </summary>
        public void SetSepiaFilter(UnityEngine.Events.UnityAction endCallback = null)
        {
            if (screenFilterSepia_clearSequence != null && screenFilterSepia_clearSequence.IsActive())
                screenFilterSepia_clearSequence.Kill();
            var seq = DOTween.Sequence();
            seq.AppendCallback(() => {
                this.screenFilterSepia_active = true;
            });
            seq.Append(this.screenFilterSepia_material.DOFloat(0.36f, "_Fade", 0.3f));
            if (endCallback != null)
                seq.AppendCallback(()=> { endCallback(); });

            seq.Play();
        }
        /// <summary>
        /// The fade to 0 takes a fixed 0.3 seconds; the sequence is stored for cancellation by
        /// SetSepiaFilter, and endCallback hangs on OnKill.
        /// </summary>
        public void ClearSepiaFilter(UnityEngine.Events.UnityAction endCallback = null)
        {
            var seq = DOTween.Sequence();
            seq.Append(this.screenFilterSepia_material.DOFloat(0, "_Fade", 0.3f));
            seq.AppendCallback(() => {
                this.screenFilterSepia_active = false;
            });
            screenFilterSepia_clearSequence = seq;
            if (endCallback != null)
                seq.OnKill(()=> { endCallback(); });

            seq.Play();
        }

        /// <summary>
        /// This is the grayscale pattern applied to the SpriteFade property, with a default
        /// duration of two seconds, matched by ClearHazeFilter.
        /// </summary>
        public void SetHazeFilter(float duration = 2f, UnityEngine.Events.UnityAction endCallback = null)
        {
            if (screenFilterHaze_clearSequence != null && screenFilterHaze_clearSequence.IsActive())
                screenFilterHaze_clearSequence.Kill();
            var seq = DOTween.Sequence();
            seq.AppendCallback(() => {
                this.screenFilterHaze_active = true;
            });
            seq.Append(this.screenFilterHaze_material.DOFloat(1, "SpriteFade", duration));
            if (endCallback != null)
                seq.AppendCallback(()=> { endCallback(); });

            seq.Play();
        }

        public void ClearHazeFilter(float duration = 2f, UnityEngine.Events.UnityAction endCallback = null)
        {
            var seq = DOTween.Sequence();
            seq.Append(this.screenFilterHaze_material.DOFloat(0, "SpriteFade", duration));
            seq.AppendCallback(() => {
                this.screenFilterHaze_active = false;
            });
            screenFilterHaze_clearSequence = seq;
            if (endCallback != null)
                seq.OnKill(()=> { endCallback(); });

            seq.Play();
        }

        /// <summary>
        /// There is no tween: the flag flips at once, and endCallback runs synchronously before the
        /// method returns.
        /// </summary>
        public void SetBrokenGlassFilter(UnityEngine.Events.UnityAction endCallback = null)
        {
            this.screenFilterBrokenGlass_active = true;
            if (endCallback != null)
                endCallback();
        }
        public void ClearBrokenGlassFilter(UnityEngine.Events.UnityAction endCallback = null)
        {
            this.screenFilterBrokenGlass_active = false;
            if (endCallback != null)
                endCallback();
        }

        /// <summary>
        /// Every clear is called here. Effects that take a duration get 0, but flashback and sepia
        /// keep their fixed timings, so they finish about 1.5 and 0.3 seconds later. Each
        /// endCallback is left null.
        /// </summary>
        public void ResetCameraFx()
        {
            Debug.Log("ResetCameraFx");
            ClearGrayscaleFilter(0);
            ClearFOWFilter(0);
            ClearFlashbackFilter();
            ClearSepiaFilter();
            ClearHazeFilter(0);
            ClearBrokenGlassFilter();
            ClearColorFilter(ColorFilterType.Full, 0);
            ClearColorFilter(ColorFilterType.Corner, 0);
            ClearColorFilter(ColorFilterType.Top, 0);
        }

        #region RainFx
        /// <summary>
        /// This does nothing if rain already exists. Otherwise it instantiates the prefab from
        /// Resources under this camera at its position and expects a child named Rain with a
        /// ParticleSystem. The emission module is a handle to that system, so setting rateOverTime
        /// on the stored copy changes the live system. Rain starts at zero and RainControl raises
        /// it.
        /// </summary>
        public void SetRainFxToCamera()
        {
            // A destroyed object compares equal to null under Unity's overloaded ==, so after
            // ClearRainFx this check lets rain be created again.
            if (this._rainFx != null && this._rainParticle != null)
                return;

            var cameraFxObj = Resources.Load<GameObject>("DirectionFx/FieldFx_Rain_TinStory");
            if (cameraFxObj == null)
            {
                Debug.LogError("CannotFound RainFx");
                return;
            }
            this._rainFx = GameObject.Instantiate(cameraFxObj);
            this._rainFx.transform.SetParent(this.transform);
            this._rainFx.transform.localPosition = Vector3.zero;
            this._rainParticle = this._rainFx.transform.Find("Rain").GetComponent<ParticleSystem>();

            this._rainParticleEmitModule = this._rainParticle.emission;
            this._rainParticleEmitModule.rateOverTime = new ParticleSystem.MinMaxCurve(0);
        }

        public void ClearRainFx()
        {
            // The ramp stops before destruction, so the coroutine never writes to the emission of
            // a destroyed system; clearing _rainParticle makes RainControl rebuild the rain on its
            // next call.
            if (this._rainEmitCoroutine != null)
                StopCoroutine(this._rainEmitCoroutine);
            this._rainParticle = null;
            GameObject.Destroy(this._rainFx);
        }
        /// <summary>
        /// The emission rate ramps from its current value to emitCount over the duration, and rain
        /// is created first if needed. The current rate is truncated to an int, so 12.7 starts the
        /// ramp at 12. Any running ramp stops first, so two coroutines never write the rate
        /// together.
        /// </summary>
        public void RainControl(int emitCount, float duration)
        {
            if (this._rainParticle == null)
                SetRainFxToCamera();
            // A value that is still null means the load failed, and SetRainFxToCamera has already
            // logged that.
            if (this._rainParticle == null)
                return;

            int fromCount = (int)this._rainParticleEmitModule.rateOverTime.constant;
            if (this._rainEmitCoroutine != null)
                StopCoroutine(this._rainEmitCoroutine);
            this._rainEmitCoroutine = StartCoroutine(RainEmitControl(fromCount, emitCount, duration));
        }
        /// <summary>
        /// The rate is lerped once per frame by the elapsed fraction: a ramp from 0 to 100 over 2
        /// seconds gives 25 after 0.5 seconds. The fraction is clamped to 1 on the last frame, and
        /// the final assignment sets the target exactly.
        /// </summary>
        IEnumerator RainEmitControl(int from, int to, float duration)
        {
            var elapsedTime = 0f;
            // Replacing 0 with float.Epsilon makes the loop run one iteration, where any positive
            // deltaTime clamps the fraction to 1 and sets the target before a one-frame yield.
            if (duration == 0) duration = float.Epsilon;
            while (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                this._rainParticleEmitModule.rateOverTime = new ParticleSystem.MinMaxCurve(Mathf.Lerp(from, to, Mathf.Clamp01(elapsedTime / duration)));
                yield return null;
            }
            this._rainParticleEmitModule.rateOverTime = new ParticleSystem.MinMaxCurve(to);
        }
        #endregion
        #endregion

        void OnQuestStart(QuestStartEvent arg)
        {
        }

        void OnSaveDSDataReady()
        {
        }
    }
}
