/*
 * Adjusts the main camera in response to game events: entering a NewScreen popup sets its far clip
 * plane to 0, leaving one restores it to 1000, main menu start resets camera effects, and ending
 * scene start moves this object to x 0, y 0 while keeping its z. All subscriptions are made in
 * Bind and are disposed with the view.
 */
using System;
using UniRx;
using UnityEngine;
using Welravia;
using uFrame.Kernel;

namespace Welravia
{
public class CameraManagerView : CameraManagerViewBase
{
	private Camera _camera;
	private Vector3 _camPosMin; 
	private Vector3 _camPosMax;
	private Vector3 _backPosMin;
	private Vector3 _backPosMax;
	private Vector2 _step; 

    private void Awake()
    {
		_camera = Camera.main;
    }

    public override void Bind()
	{
		base.Bind();
	        
        this.OnEvent<GameStatusChangedEvent>()
            .Where(a => a.PrevStatus == GameStatus.Popup && a.PrevPopupType == PopupType.NewScreen)
            .Subscribe(_ => {
                    _camera.farClipPlane = 1000f;
                }).DisposeWith(this);

        this.OnEvent<GameStatusChangedEvent>()
            .Where(a => a.Status == GameStatus.Popup && a.PopupType == PopupType.NewScreen)
            .Subscribe(_ => {
                _camera.farClipPlane = 0f;
            }).DisposeWith(this);

        this.OnEvent<MainMenuStartEvent>().Subscribe(_ => {
            CameraFxControllerVC.ResetCameraFx();
        }).DisposeWith(this);
        
        this.OnEvent<EndingSceneStartEvent>()
            .Subscribe(_ => {
                transform.position = new Vector3(0, 0, transform.position.z);
            }).DisposeWith(this);
    }
}
}
