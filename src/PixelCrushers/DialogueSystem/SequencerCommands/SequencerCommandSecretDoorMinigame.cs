/*
 * Dialogue sequencer command that switches the game into Minigame status and requests the
 * secret-door minigame whose number is the first sequence parameter. It then waits for a
 * FinishMinigameCommand, restores the previous status and stops, letting the dialogue continue.
 */
using Welravia;
using PixelCrushers.DialogueSystem;
using UniRx;
using UnityEngine;
using uFrame.Kernel;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSecretDoorMinigame : MMSequencerCommand
    {
        public SequencerCommandSecretDoorMinigame(){
            
        }
        
        
        public void Start()
        {
            Debug.Log("Start SecretDoorMinigame");

            // The status changes before the start request is published, and FinishMinigame reverts
            // it.
            this.Publish<GameStatusChangeCommand>(new GameStatusChangeCommand(){NextStatus = GameStatus.Minigame});

            // 미니게임 시작
            this.Publish<StartMinigameCommand>(new StartMinigameCommand(){
                MinigameCategory = MinigameCategory.SecretDoor,
                MinigameNumber = GetParameterAsInt(0)
            });
            
            // 미니게임 끝나면 이곳으로 온다..
            this.OnEvent<FinishMinigameCommand>().Subscribe(_ =>
            {
                // Any FinishMinigameCommand ends this command, whichever minigame published it.
                FinishMinigame();
            }).DisposeWith(this);
        }

        void FinishMinigame()
        {
            this.Publish<GameStatusChangeToPrevStatusCommand>(new GameStatusChangeToPrevStatusCommand());
            Debug.Log("SecretDoorMinigame End");
            Stop();
        }
        
    }

}
