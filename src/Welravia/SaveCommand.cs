using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;
using uFrame.IOC;


namespace Welravia
{
    /// <summary>
    /// Saves all items to local disk
    /// </summary>
    public class SaveCommand : ViewModelCommand
    {
    }
}
