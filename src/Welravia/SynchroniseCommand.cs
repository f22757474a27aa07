/*
 * ViewModelCommand subclass carrying one SyncMode value in Argument, a plain get/set property over
 * a private field.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;
using uFrame.IOC;


namespace Welravia
{
    public class SynchroniseCommand : ViewModelCommand
    {
        private SyncMode _Argument;
        public SyncMode Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
}
