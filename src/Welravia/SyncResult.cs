/*
 * Three results; None is the zero default, distinct from both Success and Failed.
 */
namespace Welravia
{
    public enum SyncResult
    {
        None,
        Success,
        Failed
    }
}
