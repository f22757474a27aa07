/*
 * Empty marker class; unlike the other commands here it does not extend ViewModelCommand.
 */
using UnityEngine;
using uFrame.MVVM;


namespace Welravia
{
    public class ResetIllustCommand
    {
        
    }
}
