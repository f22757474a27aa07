using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;
using uFrame.IOC;


namespace Welravia
{
    /// <summary>
    /// Loads all items from local disk
    /// </summary>
    public class LoadCommand : ViewModelCommand
    {
    }
}
