/*
 * Turns a released touch into a player move. EasyTouch events track whether the pointer is over UI
 * and whether the touch went down on a picked object. On release the touch is dropped if it was
 * over UI, or if it started on a picked object but ended off a Minigame-layer object. Otherwise,
 * when the player is controllable and the point is far enough away, a pointer marker is shown
 * there and the view moves. The marker is instantiated once in Awake and survives scene loads.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

namespace Welravia
{
	public class BasePlayerTouchControllerVC : BasePlayerTouchControllerVCBase
    {
		private bool _isOverUIElement;
		private bool _isTouchDownOverPickableLayer;
		private GameObject _goTouchPointerUI;
		private Animator _animTouchPointerUI;

        public override void Awake()
		{
			base.Awake();
			// Resolved from a parent, so this component must sit under a BasePlayerView.
			View = transform.GetComponentInParent<BasePlayerView>();
			if (View == null) Debug.LogError("Could not find BasePlayerView in parent");

            GameObject goTouchPointerResource = ResourceManager.Load<GameObject>("Prefabs/UI/", "TouchPointerUI", ResourceManager.CacheLifeTime.None);
            _goTouchPointerUI = Instantiate(goTouchPointerResource);
            DontDestroyOnLoad(_goTouchPointerUI);
            _animTouchPointerUI = _goTouchPointerUI.GetComponent<Animator>();
		}

        #region EasyTouch Event
        private void OnEnable()
    	{
            EasyTouch.On_TouchDown += OnTouchDown;
            EasyTouch.On_TouchUp += OnTouchUp;

            EasyTouch.On_OverUIElement += OnOverUIElement;
            EasyTouch.On_UIElementTouchUp += OnUIElementTouchUp;
		}
        
        private void OnDisable()
    	{
			EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;

			EasyTouch.On_OverUIElement -= OnOverUIElement;
            EasyTouch.On_UIElementTouchUp -= OnUIElementTouchUp;
		}
		
        /// <summary>
        /// Unsubscribing again here does no harm, because removing a handler that is not attached
        /// leaves a C# event unchanged.
        /// </summary>
        private void OnDestroy()
    	{
			EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;

			EasyTouch.On_OverUIElement -= OnOverUIElement;
            EasyTouch.On_UIElementTouchUp -= OnUIElementTouchUp;
		}
        #endregion

		private void OnTouchDown(Gesture gesture)
		{
			if (gesture.pickedObject != null)
			{
				_isTouchDownOverPickableLayer = true;
			}
		}
		
		private void OnOverUIElement(Gesture gesture)
		{
			_isOverUIElement = true;
		}
		
		private void OnUIElementTouchUp(Gesture gesture)
		{
			_isOverUIElement = false;
		}

		private void OnTouchUp(Gesture gesture)
		{
			// On release, only a picked object on the Minigame layer counts as pickable.
			bool isPickableLayer = gesture.pickedObject != null && 
				string.Equals(LayerMask.LayerToName(gesture.pickedObject.layer), "Minigame");

			// Example: a touch that starts on any picked object and ends on empty ground is
			// swallowed and both flags reset; ending on a Minigame-layer object falls through to
			// the move.
			if (_isOverUIElement || (_isTouchDownOverPickableLayer && !isPickableLayer))
			{
				_isOverUIElement = false;
				_isTouchDownOverPickableLayer = false;
			}
			else
			{
				_isTouchDownOverPickableLayer = false;
                if (!BasePlayer.IsControllable) return;

                // The distance check below uses only x and y of this projected point.
                var destinationWorldPos = Camera.main.ScreenToWorldPoint(gesture.position);

				var distance = Vector2.Distance(transform.position, destinationWorldPos);
				// Taps closer than BasePlayer.MinMoveDistance neither show the pointer nor move
				// the player.
				if (distance < BasePlayer.MinMoveDistance) return;

                // NOTE : Pointer
                ShowTouchPointerUI(new Vector3(destinationWorldPos.x, destinationWorldPos.y, 0));
                
				(View as BasePlayerView).Move(destinationWorldPos);
			}
        }
        
        public void ShowTouchPointerUI(Vector3 targetPos)
        {
            _goTouchPointerUI.transform.position = targetPos;
            // Resetting the opposite trigger stops a pending Hidden from firing after Show.
            _animTouchPointerUI.ResetTrigger("Hidden");
            _animTouchPointerUI.SetTrigger("Show");
        }

        public void CloseTouchPointerUI()
        {
            // Resets Show for the same reason, so a queued Show cannot reopen the pointer.
            _animTouchPointerUI.ResetTrigger("Show");
            _animTouchPointerUI.SetTrigger("Hidden");
        }
	}
}
