/*
 * Sequencer command that puts the game in Minigame status and starts the story-teller minigame
 * numbered by the first sequence parameter. It stays running until a FinishMinigameCommand
 * arrives, then returns to the previous status and stops.
 */
using Welravia;
using PixelCrushers.DialogueSystem;
using UniRx;
using UnityEngine;
using uFrame.Kernel;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandStoryTellerMinigame : MMSequencerCommand
    {
        public SequencerCommandStoryTellerMinigame(){
            
        }
        
        
        public void Start()
        {
            Debug.Log("Start StoryTellerMinigame");

            // Published before StartMinigameCommand so the minigame begins under Minigame status.
            this.Publish<GameStatusChangeCommand>(new GameStatusChangeCommand(){NextStatus = GameStatus.Minigame});

            // 미니게임 시작
            this.Publish<StartMinigameCommand>(new StartMinigameCommand(){
                MinigameCategory = MinigameCategory.StoryTeller,
                MinigameNumber = GetParameterAsInt(0)
            });
            
            
            // 미니게임 끝나면 이곳으로 온다..
            this.OnEvent<FinishMinigameCommand>().Subscribe(_ =>
            {
                // Reacts to every FinishMinigameCommand, not only one tied to this minigame; the
                // subscription is bound to this command by DisposeWith.
                FinishMinigame();
            }).DisposeWith(this);

        }

        void FinishMinigame()
        {
            this.Publish<GameStatusChangeToPrevStatusCommand>(new GameStatusChangeToPrevStatusCommand());
            Debug.Log("StoryTellerMinigame End");
            Stop();
        }
        
    }

}
