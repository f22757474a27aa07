/*
 * Settings for a loading scene: the neighbouring scene names, the loading style and the settings
 * nested for the scene that follows.
 */
using uFrame.Kernel;

namespace Welravia
{
    public class LoadingSceneSettings : ISceneSettings
    {
        public string prevSceneName;
        public string nextSceneName;
        public LoadingType loadingType;
        public ISceneSettings sceneSettings;
    }
}
