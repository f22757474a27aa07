using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;
using uFrame.IOC;


namespace Welravia
{
    /// <summary>
    /// Reload Items from GDE
    /// </summary>
    public class ReloadCommand : ViewModelCommand
    {
    }
}
