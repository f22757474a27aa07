// Stand-in for PixelCrushers.DialogueSystem.VectorHelper: compares positions on the x/y plane.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class VectorHelper
    {
        public static bool V2Equal(Vector3 a, Vector3 b)
        {
            return Mathf.Abs(a.x - b.x) < 0.01f && Mathf.Abs(a.y - b.y) < 0.01f;
        }
    }
}
