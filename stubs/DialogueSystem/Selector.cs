// Stand-in for PixelCrushers.DialogueSystem.Selector: the player's usable-object selector. The game only
// requires it as a component (RequireComponent); touch input is handled by the game itself.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class Selector : MonoBehaviour
    {
    }
}
