namespace Welravia
{
    /// <summary>
    /// Three illustration kinds, numbered 0 to 2 in declaration order.
    /// </summary>
    public enum IllustType
    {
        Story,
        Level,
        Achievement
    }
}
