/*
 * Command carrying one IllustID string for its handler to act on.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class UnlockIllustCommand : ViewModelCommand 
    {
        public string IllustID { get; set; }
    }
}
