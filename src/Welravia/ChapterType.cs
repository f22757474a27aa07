namespace Welravia
{
    // Chapters 0..4; Max is their count.
    public enum ChapterType
    {
        Max = 5
    }
}
