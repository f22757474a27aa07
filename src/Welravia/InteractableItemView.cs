using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UnityEngine;


namespace Welravia
{
    /// <summary>
    /// This class is used by the InteractableItemView derived type, the generator only creates this class once.  You can regenerate it by deleting the file.
    /// </summary>
    public class InteractableItemView : InteractableItemViewBase
    {

    }
}
