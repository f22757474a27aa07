/*
 * A concrete loader whose Load only runs the base class's Load.
 */
namespace Welravia {
    
    
    public class SoundSystemLoader : SoundSystemLoaderBase {
        
        public override void Load() {
            base.Load();
        }
    }
}
