/*
 * ViewModelCommand subclass carrying one string, ItemGDEKey, which the setter stores unchanged
 * with no checks, so null or empty values pass through.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;
using uFrame.IOC;


namespace Welravia
{
    public class UnlockLondonJournalItemCommand : ViewModelCommand
    {
        private string _ItemGDEKey;
        public string ItemGDEKey
        {
            get { return _ItemGDEKey; }
            set { _ItemGDEKey = value; }
        }
    }
}
