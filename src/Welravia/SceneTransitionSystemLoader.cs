/*
 * Loader for the scene transition system. Its Load adds nothing beyond the base registrations.
 */
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace Welravia {
    public partial class SceneTransitionSystemLoader : SceneTransitionSystemLoaderBase {
        
        public override void Load() {
            base.Load();
        }
    }
}
