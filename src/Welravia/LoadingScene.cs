/*
 * Scene component for loading, which reads its settings object as LoadingSceneSettings and gets
 * null for any other type.
 */
using uFrame.Kernel;

namespace Welravia
{
    public class LoadingScene : uFrame.Kernel.Scene
    {
        public virtual LoadingSceneSettings Settings
        {
            get { return _SettingsObject as LoadingSceneSettings; }
            set { _SettingsObject = value; }
        }
    }
}
