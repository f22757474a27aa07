namespace Welravia
{
    // The number of endings seen (GDE endingCount) that marks the true ending.
    public enum TrueEndingIndex
    {
        Chap1True = 1
    }
}
