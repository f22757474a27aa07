/*
 * LondonJournal controller that adds only a LondonJournalItemController field, filled by the IOC
 * container through the Inject attribute.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;

namespace Welravia
{
    public class LondonJournalController : LondonJournalControllerBase
    {
        [uFrame.IOC.Inject]
        public LondonJournalItemController londonJournalItemController;

        public LondonJournalController() : base()
        {
            
            
        }
    }
}
