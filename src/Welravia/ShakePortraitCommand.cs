/*
 * A portrait shake command. A default instance targets PC, since PC is the first ShakeTarget
 * member and so has the value zero.
 */
using UnityEngine;

namespace Welravia
{
    public struct ShakePortraitCommand
    {
        public enum ShakeTarget
        {
            PC,
            NPC
        }

        public ShakeTarget target;
        public Vector2 direction;
        public int vibration;
        public float duration;
    }
}
