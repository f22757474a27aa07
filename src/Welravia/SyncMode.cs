/*
 * Two sync modes; None is zero and so the default value.
 */
namespace Welravia
{
    public enum SyncMode
    {
        None,
        Backup
    }
}
