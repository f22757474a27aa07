/*
 * ViewModelCommand subclass with nothing declared; instances hold only inherited base-class state.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;
using uFrame.IOC;


namespace Welravia
{
    public class RestoreLondonJournalItemCommand : ViewModelCommand
    {
    }
}
