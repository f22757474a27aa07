/*
 * Where the trigger icon sits over an item in one status, set in the inspector: when the item's
 * Status is objStatus, the icon's local x and y become offSetX and offSetY.
 */
namespace Welravia
{
    [System.Serializable]
    public class TriggerIconOffsetInfo
    {
        public int objStatus;
        public float offSetX;
        public float offSetY;
    }
}
