/*
 * Routes four effect command events to overridable handlers. Setup subscribes to each event type
 * through OnEvent. Every handler here is empty, so what a command does is decided by a subclass
 * override.
 */
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    public class FxServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();

            OnEvent<ControlFxCommand>().Subscribe(ControlFxCommandHandler);
            OnEvent<GenerateFxCommand>().Subscribe(GenerateFxCommandHandler);
            OnEvent<GenerateFxToTargetCommand>().Subscribe(GenerateFxToTargetCommandHandler);
            OnEvent<ClearFxCommand>().Subscribe(ClearFxCommandHandler);
        }

        /// <summary>
        /// Empty here, so without an override a ControlFxCommand arrives and nothing happens; the
        /// other three handlers behave the same way.
        /// </summary>
        public virtual void ControlFxCommandHandler(ControlFxCommand data)
        {
        }

        public virtual void GenerateFxCommandHandler(GenerateFxCommand data)
        {
        }

        public virtual void GenerateFxToTargetCommandHandler(GenerateFxToTargetCommand data)
        {
        }

        public virtual void ClearFxCommandHandler(ClearFxCommand data)
        {
        }
    }
}
