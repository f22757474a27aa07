/*
 * Keeps the game manager view model's character and item collections in step with level loading
 * and removal commands. Each level scene setup start empties both collections. A removal command
 * is executed on the view model, and the removal handler takes one entry out of the collection
 * chosen by the command's type.
 */
using UniRx;
using uFrame.MVVM;

namespace Welravia
{
	public class GameManagerController : GameManagerControllerBase
	{
		public GameManagerController () { } // Default constructor
		
		public override void Setup () {
			base.Setup ();
			// Only the SetupStart phase of level setup triggers clearing; other phases pass
			// through.
			OnEvent<LevelSceneSetupEvent>().Where(a => a.State == LevelSceneSetupEventState.SetupStart).Subscribe(_ =>
			{
				ResetCollection(GameManager);
			}).DisposeWith(GameManager);
			
			OnEvent<RemoveItemInGameManagerCollectionCommand>().Subscribe(a =>
			{
				GameManager.Execute(a);
			}).DisposeWith(GameManager);
		}

		public override void InitializeGameManager (GameManagerViewModel gameManager) {
			base.InitializeGameManager (gameManager);
			UnityEngine.Debug.Log("[InitializeGameManager]");
		}

		public override void ResetCollection (GameManagerViewModel gameManager) {
			base.ResetCollection (gameManager);
			gameManager.CharacterCollection.Clear();
			gameManager.ItemCollection.Clear();
			
		}

		public override void RemoveItemInGameManagerCollection (GameManagerViewModel gameManager, RemoveItemInGameManagerCollectionCommand data) {
			base.RemoveItemInGameManagerCollection (gameManager, data);
			// Only the Character and Item types are handled; any other collection type removes
			// nothing.
			if (data.CollectionType == CollectionType.Character)
			{
				gameManager.CharacterCollection.Remove(data.Item);
			}
			else if (data.CollectionType == CollectionType.Item)
			{
				gameManager.ItemCollection.Remove(data.Item);
			}
		}

	}
}
