using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.Attributes;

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
