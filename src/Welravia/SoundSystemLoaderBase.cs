/*
 * A SystemLoader subclass whose Load override is empty, leaving any registration to overrides in
 * subclasses.
 */
namespace Welravia {
    using uFrame.Kernel;
    using uFrame.IOC;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    
    
    public class SoundSystemLoaderBase : uFrame.Kernel.SystemLoader {
        
        public override void Load() {
        }
    }
}
