/*
 * Drives an object's clickable trigger icon. SetupTriggerIcon picks the sprite from the parent
 * object's type and stores the click action. SetTriggerIconActive tweens the scale and toggles the
 * canvas. A click turns the player toward the object before running the stored action. The canvas
 * starts disabled in Awake, and the scale resets to the small size on enable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Welravia
{
    public class TriggerIconNewVC : TriggerIconNewVCBase
    {
		private BaseObjectView _baseObjectView;
		private Canvas _canvas;
		private Button _triggerIconButton;
		private UnityAction _triggerIconAction;

		public TriggerIconOffsetInfo[] TriggerIconOffsetInfos;

		private Sprite _defaultTriggerIconSprite;
		private Image _triggerIconImage;

		#region AWAKE / ON-ENABLE etc...
		private void OnDestroy()
		{
            Debug.Log("[OnDestory]");
			// Kills running scale tweens so none act on a destroyed or disabled transform.
			transform.DOKill();
		}

		private void OnDisable()
		{
			transform.DOKill();
		}

		private void OnEnable()
		{
            // This small scale equals the inactive target in SetTriggerIconActive, so showing the
            // icon grows it from here.
            transform.localScale = new Vector3(0.006f, 0.006f, 0.01f);
		}

		public override void Awake()
		{
			base.Awake();
			_baseObjectView = transform.GetComponentInParent<BaseObjectView>();
            View = _baseObjectView;
			_canvas = transform.GetComponent<Canvas>();
			
			_triggerIconButton = transform.GetComponentInChildren<Button>();
			
			_canvas.enabled = false;
			_triggerIconButton.onClick.AddListener(OnTriggerIconButtonClicked);
			
			_triggerIconImage = _triggerIconButton.GetComponent<Image>();
			// The sprite present at Awake is the fallback for object types other than Item and
			// Character.
			_defaultTriggerIconSprite = _triggerIconImage.sprite;
		}
		#endregion

        #region Set Trigger Icon
        public void SetTriggerIconActive(bool active, bool focus = false)
		{
			if (active)
			{
				transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 1.0f)
					.SetEase(Ease.OutElastic)
					.SetAutoKill(true);
			}
			else
			{
				transform.DOScale(new Vector3(0.006f, 0.006f, 0.01f), 1.0f)
					.SetEase(Ease.OutElastic)
					.SetAutoKill(true);
			}

			// Canvas visibility switches at once; only the scale animates over one second.
			_canvas.enabled = active;
		}

		public void SetupTriggerIcon(ConversationInfo conversationInfo, UnityAction action)
		{
			if (_baseObjectView.BaseObject.ObjectType == ObjectType.Item)
			{
				_triggerIconImage.sprite = 
					ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_TriggerIcon_Item, ResourceManager.CacheLifeTime.Game);
			}
			else if (_baseObjectView.BaseObject.ObjectType == ObjectType.Character)
			{
				_triggerIconImage.sprite = 
					ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_TriggerIcon_Character, ResourceManager.CacheLifeTime.Game);
			}
			else
			{
				Debug.LogErrorFormat("This ObjectType is {0}. Please Check this object Type.", _baseObjectView.BaseObject.ObjectType);
				_triggerIconImage.sprite = _defaultTriggerIconSprite;
			}

			// Replaces any earlier action; with a null action a click only turns the player.
			_triggerIconAction = action;
		}

		private void OnTriggerIconButtonClicked()
		{
            // Skipped when the view is the player itself, matched by the object name Player.
            if (View.name.Equals("Player") == false)
            {
			    StartCoroutine(MMTools.Player.LookAt(View.transform));
            }
			
			if (_triggerIconAction != null)
			{
				_triggerIconAction();
			}
		}
        #endregion
    }
}
