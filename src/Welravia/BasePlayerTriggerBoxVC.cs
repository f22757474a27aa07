/*
 * Fetches or adds a BoxCollider2D for the player's trigger box and finds its parent
 * BasePlayerView; Initialize runs SubscribeEvent only once, and SubscribeEvent only logs.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Welravia
{
	public class BasePlayerTriggerBoxVC : BasePlayerTriggerBoxVCBase
    {
        public TriggerBoxOffsetInfo[] triggerBoxOffsetInfos;
        [HideInInspector] public BoxCollider2D boxCollider2D;

		private bool _isInitialized;

        #region AWAKE / ON-ENABLE
        public override void Awake()
		{
			base.Awake();
			boxCollider2D = transform.GetOrAddComponent<BoxCollider2D>();
			View = transform.GetComponentInParent<BasePlayerView>();
        }
        #endregion

        #region Initialize, Setup
        public void Initialize()
        {
            if (!_isInitialized)
            {
                SubscribeEvent();
                _isInitialized = true;
            }
        }
        

		private void SubscribeEvent()
		{
			Debug.Log("[BasePlayerTriggerBoxVC - SubscribeEvent]");
		}
        #endregion
    }
}
