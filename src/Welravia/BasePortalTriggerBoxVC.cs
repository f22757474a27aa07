/*
 * Moves the player to another level when it stands near an unlocked portal. Entering the trigger
 * arms the portal only in Normal game status. While the collider stays and its parent is within
 * 0.6 units of the portal view, an Inner portal resolves the next level and publishes a scene
 * transition, and any other type takes the outer-level path. The portal is then marked used, so it
 * fires at most once per entry.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
	public class BasePortalTriggerBoxVC : BasePortalTriggerBoxVCBase
	{
		private BasePortalView _basePortalView;
		/// <summary>
		/// Found from the parents on first use and cached; used for the distance test and for
		/// publishing.
		/// </summary>
		public BasePortalView BasePortalView
		{
			get
			{
				if (_basePortalView == null) 
				{
					_basePortalView = transform.GetComponentInParent<BasePortalView>();
				}

				return _basePortalView;
			}
		}
		
        #region AWAKE / ON-ENABLE
        public override void Awake()
		{
			base.Awake();
			View = transform.GetComponentInParent<BasePortalView>();
		 	if (View == null) Debug.LogError("Could not find OZTeleportView in parent");
        }
		#endregion

		#region Setup UI
		private const float _operatingDistance = 0.6f;
		private bool _eventCondition;
		private bool _canShowTriggerIcon;
		private bool _isPortalUsed;

		#endregion

		private void OnTriggerEnter2D(Collider2D col)
		{
			Debug.Log($"OnTriggerEnter2D : {col.name}");

			// Entering while the game is not Normal leaves the portal marked used, so nothing
			// fires until the collider leaves and re-enters in Normal status.
			if (MMTools.GameManager.GameStatus == GameStatus.Normal)
			{
				_isPortalUsed = false;
			}
			else
			{
				_isPortalUsed = true;
			}
			
			Debug.LogFormat("{0} isPortalUsed : {1}, IsUnlocked : {2}", BasePortal.NameInUnity, _isPortalUsed, BasePortal.IsUnlocked);
		}

		private void OnTriggerStay2D(Collider2D col)
		{
			if (!_isPortalUsed && BasePortal.IsUnlocked)
			{
				// Measured from the collider's parent, so the entering collider must have a parent
				// transform.
				var distance = Vector2.Distance(col.transform.parent.position, this.BasePortalView.transform.position);
				if (distance < _operatingDistance)
				{
					if (BasePortal.Type == PortalType.Inner)
					{
						GoToNextLevel();
					}
					else
					{
						TransitionLevelForOuterLevel();
					}
					
					// Set after either branch, even when no level was found, so a failed lookup is
					// not retried on each physics step.
					_isPortalUsed = true;
				}
			}
		}

		//NOTE : Level Portal
		private void GoToNextLevel()
		{
			Debug.Log("[GoToNextLevel]");

			var nextLevelName = GetNextLevel();
			Debug.Log($"nextLevelName : {nextLevelName}");

			if (string.IsNullOrEmpty(nextLevelName))
			{
				Debug.LogError("nextscene is null, should check nextscene");
				return;
			}
			
			TransitionLevelForInnerPortal(nextLevelName);
		}

		private void TransitionLevelForInnerPortal(string nextLevelName)
		{
			Debug.Log($"[TransitionLevelForInnerPortal] {nextLevelName}");

			var prevLevelName = FindObjectOfType<LevelScene>().sceneName;
			// Example: a next level named Cave loads scene Level_Cave, while the current
			// LevelScene's scene is unloaded and passed on as prevSceneName.
			var nextSceneName = "Level_" + nextLevelName;
			
			this.BasePortalView.Publish(new SceneTransitionCommand() 
			{ 
				UnloadSceneName = prevLevelName, 
				LoadSceneName = nextSceneName,
				LoadingType = LoadingType.BlackScreen,
				IsFadeOut = true,

				//NOTE : uframe을 위한 임시 처리
				SceneSettings = new LevelSceneSettings()
				{
					prevSceneName = prevLevelName
				}
			});
		}

		private string GetNextLevel()
		{
			Debug.Log("[GetNextLevel]");
			string nextLevelName = null;

			Debug.Log($"nextLevelCollections Count : {BasePortal.NextLevelCollections.Count}");
			// A single entry is taken without a condition. With several, the first whose
			// SceneLoadCondition location field is true in Lua wins; if none is true, or the
			// collection is empty, the result is null.
			if (BasePortal.NextLevelCollections.Count == 1)
			{
				Debug.LogFormat("LevelName : {0}, LevelGroup : {1}",
					BasePortal.NextLevelCollections[0].LevelName,
					BasePortal.NextLevelCollections[0].LevelGroup);

				nextLevelName = BasePortal.NextLevelCollections[0].LevelName;
			}
			else
			{
				for (var index = 0; index < BasePortal.NextLevelCollections.Count; index++)
				{
					Debug.Log($"levelName : {BasePortal.NextLevelCollections[index].LevelName}");

					var levelInfo = DialogueLua.GetLocationField(BasePortal.NextLevelCollections[index].LevelName, 
															     "SceneLoadCondition").AsString;

					Debug.Log($"sceneLoadCondition : {levelInfo}");

					if (Lua.IsTrue(levelInfo))
					{
						nextLevelName = BasePortal.NextLevelCollections[index].LevelName;
						break;
					}
				}
			}

			return nextLevelName;
		}

		//NOTE : SnowBallCave Portal (Outer Level Portal)
		private void ShowPortalPopupForOuterPortal()
		{
			Debug.Log("[ShowPopupPortalForOuterPortal]");
		}

		private void TransitionLevelForOuterLevel()
		{
			Debug.Log("[TransitionOuterLevel]");
		}
	}
}
