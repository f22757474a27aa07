/*
 * A command payload holding a target Transform and an isDirect flag.
 */
using UnityEngine;

namespace Welravia
{
    public struct ChangeCameraTargetCommand
    {
        public Transform targetObject;
        public bool isDirect;
    }
}
