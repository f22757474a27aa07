/*
 * Publishes a minigame event through the uFrame kernel when a Player object enters this 2D
 * trigger, but only while the game status is Minigame. The result field set in the inspector picks
 * which event or command goes out, so one component can mark a success, failure, finish or prepare
 * zone.
 */
using System;
using uFrame.Kernel;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Welravia
{
    public class PublishMinigameCommand : MonoBehaviour
    {
        
        [SerializeField]
        public MinigameResult result;
        private void OnTriggerEnter2D(Collider2D coll)
        {
            // The tag is read from the collider's parent, so the entering collider must sit under
            // a Player-tagged object.
            if (coll.transform.parent == null || !string.Equals("Player", coll.transform.parent.tag)) return;
            if (MMTools.GameManager.GameStatus != GameStatus.Minigame) return;
            
            Debug.Log("Publish Minigame Result");
            switch (result)
            {
                case MinigameResult.Success:
                    uFrameKernel.Instance.Publish(new MinigameSuccessEvent());
                    break;
                case MinigameResult.Over:
                    uFrameKernel.Instance.Publish(new MinigameOverEvent());
                    break;
                case MinigameResult.Finish:
                    uFrameKernel.Instance.Publish(new FinishMinigameCommand());
                    break;
                case MinigameResult.Prepare:
                    uFrameKernel.Instance.Publish(new PrepareMinigameCommand());
                    break;
            }
        }
    }
}
