/*
 * Settings handed to a level scene: the neighbouring scene names, a parameter, the player
 * character and where to place it.
 */
using UnityEngine;
using uFrame.Kernel;

namespace Welravia
{
    public class LevelSceneSettings : ISceneSettings
    {
        public string prevSceneName;
        public string nextSceneName;
        public string sceneParameter;
        public PlayableCharacter playerCharacter;
        public string playerPosName;
        /// <summary>
        /// Nullable, so "no position given" can be told apart from Vector3.zero.
        /// </summary>
        public Vector3? playerPos;
    }
}
