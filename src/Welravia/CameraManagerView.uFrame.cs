/*
 * Generated base views for the camera manager. Both bind to CameraManagerViewModel and expose that
 * model with its own type, and each lazily supplies its movement or effect controller components
 * from the same GameObject. The concrete views derive from these and add their event subscriptions
 * in their own Bind overrides.
 */
using Welravia;

namespace Welravia
{
	using System;
	using uFrame.IOC;
	using uFrame.Kernel;
	using uFrame.MVVM;
	using uFrame.MVVM.Services;
	using uFrame.MVVM.Bindings;
	using uFrame.MVVM.ViewModels;
	using uFrame.MVVM.Views;
	using UniRx;
	using UnityEngine;
	
	
	public class CameraManagerViewBase : ViewBase
	{
		[SerializeField]
		private CameraMoveControllerVC _CameraMoveControllerVC;
		
		[SerializeField]
		private CameraFxControllerVC _CameraFxControllerVC;
		
		public override string DefaultIdentifier
		{
			get
			{
				return 		base.DefaultIdentifier;
			}
		}
		
		public override  Type ViewModelType
		{
			get
			{
				return typeof(CameraManagerViewModel);
			}
		}
		public CameraManagerViewModel CameraManager
		{
			get
			{
				// Null when no view model is bound; a bound model of another type makes the cast
				// throw.
				return ((CameraManagerViewModel)(base.ViewModelObject));
			}
		}
		
		public virtual CameraMoveControllerVC CameraMoveControllerVC
		{
			get
			{
				// Returns the inspector-assigned component if one is set; otherwise it gets one
				// through EnsureComponent on this GameObject and stores it so later reads reuse
				// it.
				return _CameraMoveControllerVC ?? (_CameraMoveControllerVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<CameraMoveControllerVC>(this.gameObject));
			}
		}
		
		public virtual CameraFxControllerVC CameraFxControllerVC
		{
			get
			{
				return _CameraFxControllerVC ?? (_CameraFxControllerVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<CameraFxControllerVC>(this.gameObject));
			}
		}
		
		protected override void InitializeViewModel (ViewModel model)
		{
			base.InitializeViewModel(model);
		}
		
		
		public override void Bind()
		{
			base.Bind();
		}
	}
	
	/// <summary>
	/// Shares CameraManagerViewModel with CameraManagerViewBase but offers only the UI camera
	/// effect controller.
	/// </summary>
	public class UICameraManagerViewBase : ViewBase
	{
		[SerializeField]
		private UICameraFxControllerVC _UICameraFxControllerVC;
		
		public override string DefaultIdentifier
		{
			get
			{
				return 		base.DefaultIdentifier;
			}
		}
		
		public override  Type ViewModelType
		{
			get
			{
				return typeof(CameraManagerViewModel);
			}
		}
		public CameraManagerViewModel CameraManager
		{
			get
			{
				return ((CameraManagerViewModel)(base.ViewModelObject));
			}
		}
		
		public virtual UICameraFxControllerVC UICameraFxControllerVC
		{
			get
			{
				return _UICameraFxControllerVC ?? (_UICameraFxControllerVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<UICameraFxControllerVC>(this.gameObject));
			}
		}
		
		protected override void InitializeViewModel (ViewModel model)
		{
			base.InitializeViewModel(model);
		}
		
		
		public override void Bind()
		{
			base.Bind();
		}
	}
}
