namespace Welravia {
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using UnityEngine;
    
    
    /// <summary>
    ///  ViewModel Command Invoation <para/>
    /// 
    /// </summary>
    public class SelectCreditCommand : ViewModelCommand {
    }
}
