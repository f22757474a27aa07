/*
 * Journal item controller subclass that adds nothing beyond its generated base.
 */
using UnityEngine;

namespace Welravia
{
    public class LondonJournalItemController : LondonJournalItemControllerBase
    {
        public LondonJournalItemController() : base()
        {
        }
    }
}
