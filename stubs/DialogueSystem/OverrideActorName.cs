// Stand-in for PixelCrushers.DialogueSystem.OverrideActorName: on a participant's GameObject, the actor name used
// to find it in the database (internalName) and the name shown (overrideName).
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class OverrideActorName : MonoBehaviour
    {
        public string overrideName;
        public string internalName;
    }
}
