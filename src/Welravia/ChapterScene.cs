/*
 * A uFrame scene whose Settings property returns the stored settings via "as", which yields null
 * if they are not ChapterSceneSettings.
 */
using uFrame.Kernel;

namespace Welravia
{
    public class ChapterScene : uFrame.Kernel.Scene
    {
        public virtual ChapterSceneSettings Settings
        {
            get { return _SettingsObject as ChapterSceneSettings; }
            set { _SettingsObject = value; }
        }
    }
}
