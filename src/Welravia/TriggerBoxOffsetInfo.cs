/*
 * The trigger box of an object in one status, set in the inspector: when the object's Status is
 * objStatus, its BoxCollider2D takes this offset and size and its transform this rotation (Euler
 * angles).
 */
using UnityEngine;

namespace Welravia
{
    [System.Serializable]
    public class TriggerBoxOffsetInfo
    {
        public int objStatus;
        public Vector2 offset;
        public Vector2 size = Vector2.one;
        public Vector3 rotation;
    }
}
