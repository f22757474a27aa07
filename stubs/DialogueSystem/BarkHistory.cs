// Stand-in for the Dialogue System's BarkHistory/BarkOrder: which of a bark conversation's valid lines to say next.
namespace PixelCrushers.DialogueSystem
{
    public enum BarkOrder { Sequential, HighestPriority }

    public class BarkHistory
    {
        public BarkOrder order;
        public int index = 0;

        public BarkHistory(BarkOrder order) { this.order = order; }

        /// <summary>The index of the next line among count valid lines.</summary>
        public int GetNextIndex(int count)
        {
            if (count <= 0) return -1;
            if (order == BarkOrder.HighestPriority) return 0;
            if (index >= count) index = 0;
            return index++;
        }
    }
}
