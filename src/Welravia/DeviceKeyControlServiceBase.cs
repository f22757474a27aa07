/*
 * During Setup, subscribes to UIDepthChangedEvent and routes each event to a virtual handler that
 * is empty here, which leaves the reaction to overrides.
 */
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    public class DeviceKeyControlServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();

            OnEvent<UIDepthChangedEvent>().Subscribe(UIDepthChangedEventHandler);
        }

        public virtual void UIDepthChangedEventHandler(UIDepthChangedEvent data)
        {
        }
    }
}
