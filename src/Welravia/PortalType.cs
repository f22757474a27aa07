/*
 * Names two portal kinds, Inner and Outer.
 */
namespace Welravia
{
    public enum PortalType
    {
        Inner,
        Outer
    }
}
