/*
 * Handles switching the player's character. Published SetPlayerCharacterCommand events are routed
 * into the player view model, which leads to SetPlayerCharacter. That method swaps the scene
 * objects when the character changes and records the choice in the dialogue database. It then
 * refreshes name and status when the player is in the level, and announces the change.
 */
namespace Welravia
{
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using uFrame.MVVM;
    using PixelCrushers.DialogueSystem;
    using Actor = PixelCrushers.DialogueSystem.Actor;
    
    
    public  partial class BasePlayerController : BasePlayerControllerBase
    {
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            
            // The subscription is disposed together with the view model, so events stop reaching
            // it once it is disposed.
            this.OnEvent<SetPlayerCharacterCommand>().Subscribe(_ => {
                (viewModel as BasePlayerViewModel).Execute(_);
            }).DisposeWith((viewModel as BasePlayerViewModel));;
        }

        public override void SetPlayerCharacter(BasePlayerViewModel basePlayer, SetPlayerCharacterCommand cmd)
        {
            base.SetPlayerCharacter(basePlayer, cmd);
            Debug.Log("SetPlayerCharacter");

            var prevPlayerCharacter = basePlayer.PlayerCharacter;
            Debug.LogFormat("prevPlayerCharacter : {0},  nextPlayerCharacter : {1}", prevPlayerCharacter, cmd.PlayerCharacter);
            // Compared before the view model is updated; choosing the same character skips the
            // swap but still runs the updates below.
            if(basePlayer.PlayerCharacter != cmd.PlayerCharacter)
            {
                var prevObject = MMTools.GetObject(ObjectType.Character, "Player");
                var nextObject = MMTools.GetObject(ObjectType.Character, cmd.PlayerCharacter.ToString());
                // The swap needs an existing target that is not already the current Player object.
                if(nextObject != null && prevObject != nextObject)
                    MMTools.SwapCharacter(prevObject, nextObject);
            }

            basePlayer.PlayerCharacter = cmd.PlayerCharacter;
            DialogueLua.SetActorField("Player", "PlayerCharacter", basePlayer.PlayerCharacter.ToString());
            if(MMTools.IsCharacterInLevel("Player"))
            {
                // Update NameInGame
                basePlayer.NameInGame = basePlayer.PlayerCharacter.ToString();

                // Update Status
                basePlayer.Status = DialogueLua.GetActorField(basePlayer.NameInGame, "Status").AsInt;
            }
            
            this.Publish(new PlayerCharacterChangedEvent());
        }
    }
}
