/*
 * Tile view that finds its TriggerBox child in Awake and initializes that trigger-box component
 * during view-component setup, so Awake must run before InitializeViewComponent.
 */
using UnityEngine;

namespace Welravia
{
    public class BaseEventTileView : BaseEventTileViewBase
    {
        BaseEventTileTriggerBoxVC _baseEventTileTriggerBoxVC;
        public override void Awake()
        {
            base.Awake();
            _baseEventTileTriggerBoxVC = transform.Find("TriggerBox").GetComponent<BaseEventTileTriggerBoxVC>();
        }

        protected override void InitializeViewComponent()
        {
            base.InitializeViewComponent();
            _baseEventTileTriggerBoxVC.Initialize();
        }
    }
}
