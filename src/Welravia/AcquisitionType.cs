/*
 * Enum with four values: None, Gold, Achievement and Ending.
 */
namespace Welravia
{
    public enum AcquisitionType
    {
        None,
        Gold,
        Achievement,
        Ending
    }
}
