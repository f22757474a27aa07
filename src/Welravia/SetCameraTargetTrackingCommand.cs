/*
 * A command struct with one flag, active, which is false in a default instance.
 */
namespace Welravia
{
    public struct SetCameraTargetTrackingCommand
    {
        public bool active;
    }
}
