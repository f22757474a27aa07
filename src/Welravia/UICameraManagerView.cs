/*
 * Drives the UI camera's color filter around level loading. It turns the filter black at once when
 * level setup starts and fades it clear over _FADE_IN_DURATION when the ready phase ends. It
 * resets all UI camera effects on main menu start and clears the filter at once when the ending
 * scene starts.
 */
using System;
using UniRx;
using UnityEngine;
using Welravia;
using uFrame.Kernel;

namespace Welravia
{
public class UICameraManagerView : UICameraManagerViewBase
{
    private const float _FADE_IN_DURATION = 3f;
    public override void Bind()
    {
        base.Bind();
        this.OnEvent<LevelSceneSetupEvent>()
            .Where(a => a.State == LevelSceneSetupEventState.SetupStart)
            .Subscribe(_ => {
                    this.UICameraFxControllerVC.SetUIColorFilter(Color.black, 0f);
                }).DisposeWith(this);

        this.OnEvent<LevelStartReadyEvent>()
            .Where(a => a.State == LevelStartReadyEventState.End)
            .Subscribe(_ => {
                this.UICameraFxControllerVC.ClearUIColorFilter(_FADE_IN_DURATION);
            }).DisposeWith(this);

        this.OnEvent<MainMenuStartEvent>().Subscribe(_ => {
             this.UICameraFxControllerVC.ResetUICameraFx();
        }).DisposeWith(this);

        this.OnEvent<EndingSceneStartEvent>()
            .Subscribe(_ => {
                // A zero duration clears the filter without a fade.
                this.UICameraFxControllerVC.ClearUIColorFilter(0f);
            }).DisposeWith(this);
    }
}
}
