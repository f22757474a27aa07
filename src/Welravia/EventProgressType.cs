/*
 * Three event progress modes, linear, optional or looping, with integer values 0 to 2.
 */
namespace Welravia
{
    public enum EventProgressType
    {
        Linear,
        Optional,
        Loop
    }
}
