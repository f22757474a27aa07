/*
 * Extends the generated controller so that each MainMenuRoot view model it initializes gets the
 * base setup, logs a debug line, and then has IsFirstMainMenuSinceLogin set to true.
 */
namespace Welravia {
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using UnityEngine;

    public class MainMenuRootController : MainMenuRootControllerBase {

        public override void InitializeMainMenuRoot(MainMenuRootViewModel mainMenuRoot) {
            base.InitializeMainMenuRoot(mainMenuRoot);
            Debug.Log("[InitializeMainMenuRoot]");
            // Set after the base initializer, so this true replaces any value the base left.
            mainMenuRoot.IsFirstMainMenuSinceLogin = true;
        }
    }
}
