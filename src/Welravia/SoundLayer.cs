/*
 * Four sound layers; Menu is zero and so the default value.
 */
namespace Welravia
{
    public enum SoundLayer
    {
        Menu,
        Level,
        Event,
        Entry
    }
}
