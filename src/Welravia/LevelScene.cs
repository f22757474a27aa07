/*
 * Scene component for a level. It holds the level's field object and names, and reads its settings
 * object as LevelSceneSettings.
 */
using UnityEngine;
using uFrame.Kernel;

namespace Welravia
{
    // Root component of a "Level_<levelName>" scene.
    public class LevelScene : uFrame.Kernel.Scene
    {
        public GameObject levelField;
        public string levelName;
        public string sceneName;

        public virtual LevelSceneSettings Settings
        {
            // The as cast returns null when no settings object is set or it is of another type.
            get { return _SettingsObject as LevelSceneSettings; }
            set { _SettingsObject = value; }
        }
    }
}
