/*
 * Rebuilds the PolyNav2D navigation map found on the object tagged PolyNav2D, then ends at once.
 */
using PolyNav;
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// Map에 장애물이 생기는 등 레이아웃 변경 시 호출하면 됨
    /// </summary>
    [AddComponentMenu("")]
    public class SequencerCommandRegenerateMap : MMSequencerCommand
    {
        public SequencerCommandRegenerateMap() : base() 
        {
            
        }
        
        public void Start()
        {
            // FindWithTag returns null when no active object has the tag; that case is handled
            // below by logging an error and stopping without regenerating.
            GameObject navGameObj = GameObject.FindWithTag("PolyNav2D");

            if (navGameObj == null)
            {
                Debug.LogError("GameObject With PolyNav2D Tag is null");
                Stop();
                return;
            }
            
            var poly1 = navGameObj.GetComponent<PolyNav2D>();
            poly1.GenerateMap(false);
            
            Stop();
        }
    }
}
