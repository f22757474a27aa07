/*
 * Concrete loader whose Load only defers to the generated base, where all registration happens.
 */
namespace Welravia {
    using uFrame.MVVM;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using UnityEngine;
    
    
    public class MainMenuSystemLoader : MainMenuSystemLoaderBase {
        
        public override void Load() {
            base.Load();
        }
    }
}
