/*
 * Runs a tap minigame. A Tap StartMinigameCommand selects a 1-based level from qteTapLevels,
 * places the tap button at that level's first position and shows a target image chosen by the
 * level's image type. Each tap plays a sound and can shake the image. The button then either moves
 * to the next position after its touch animation or, once every position has been tapped, the
 * success sequence starts. A MinigameSuccessEvent while the game is active also starts that
 * sequence, which hides the button, closes the view and publishes FinishMinigameCommand.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class TouchMinigameUIView : TouchMinigameUIViewBase
    {
        /// <summary>
        /// Per-level settings, indexed by minigame number minus one.
        /// </summary>
        [SerializeField]
        private List<QTETapLevel> qteTapLevels;

        /// <summary>
        /// True from level start until the success sequence ends; this flag makes
        /// MinigameSuccessEvent end only a running game.
        /// </summary>
        private bool _isTouchGameActive;
        private int _minigameNumber;

        private Image _targetImage;
        private Button _tapButton;
        private Animator _tapButtonAnim;
        /// <summary>
        /// Taps made in the current level, which is also the index into Positions for the button's
        /// next place; it starts at 0 when a level begins.
        /// </summary>
        private int _curTappedCount;

        private int _goal;
        private float _timer;

        protected override void Awake()
        {
            base.Awake();
            _tapButton = uiContainer.transform.Find("TapButton").GetComponent<Button>();
            _tapButtonAnim = _tapButton.transform.GetComponent<Animator>();

            _targetImage = uiContainer.transform.Find("TargetImage").GetComponent<Image>();
            _curTappedCount = -1;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            this.OnEvent<StartMinigameCommand>().Where(cmd => cmd.MinigameCategory == MinigameCategory.Tap).Subscribe(InitializeTapMinigame).DisposeWith(this);
            this.OnEvent<MinigameSuccessEvent>().Where(_ => _isTouchGameActive).Subscribe(_ => StartCoroutine(TouchMinigameSuccess())).DisposeWith(this);
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_tapButton, OnTapButtonClicked);
        }

        protected override void OnInactive()
        {
            base.OnInactive();
            // Frees sprites loaded with the Temp cache lifetime, which most image types in
            // InitializeTapMinigame use.
            ResourceManager.ClearResources(ResourceManager.CacheLifeTime.Temp);
        }

        private void OnTapButtonClicked()
        {
            _curTappedCount++;
            // The alternate sound plays on the tap whose count equals SecondFxIndex, if a name is
            // set. The default -1 never matches, because counts checked here are at least 1.
            if (qteTapLevels[_minigameNumber - 1].SecondFxIndex == _curTappedCount && !string.IsNullOrEmpty(qteTapLevels[_minigameNumber - 1].SecondSoundFxName))
            {
                Publish(new PlayEffectSoundCommand { SoundName = qteTapLevels[_minigameNumber - 1].SecondSoundFxName });
            }
            else
            {
                Publish(new PlayEffectSoundCommand { SoundName = qteTapLevels[_minigameNumber - 1].SoundFxName });
            }
            if (qteTapLevels[_minigameNumber - 1].ShouldShakeImage)
            {
                // Shakes the image's rect for one second with the level's strength.
                _targetImage.rectTransform().DOShakePosition(1.0f, qteTapLevels[_minigameNumber - 1].ShakeStrength);
            }
            // Taps needed equal Positions.Length. With 3 positions, the button starts at
            // Positions[0], moves to [1] and [2] after taps 1 and 2, and tap 3 ends the game.
            if (_curTappedCount == qteTapLevels[_minigameNumber - 1].Positions.Length)
            {
                // Reset so the next level starts from zero.
                _curTappedCount = 0;
                StartCoroutine(TouchMinigameSuccess());
            }
            else
            {
                StartCoroutine(SetTapButtonPositionAndAnimation());
            }
        }

        /// <summary>
        /// Blocks taps while the touch animation plays for 0.75 seconds, then moves the button and
        /// allows taps again.
        /// </summary>
        private IEnumerator SetTapButtonPositionAndAnimation()
        {
            _tapButton.interactable = false;
            _tapButtonAnim.SetTrigger("isTouched");
            yield return new WaitForSeconds(0.75f);
            SetTapButtonPosition();
            _tapButton.interactable = true;
        }

        private void InitializeTapMinigame(StartMinigameCommand cmd)
        {
            _isTouchGameActive = true;
            _minigameNumber = cmd.MinigameNumber;
            _curTappedCount = 0;

            // Places the button at Positions[0] before the view is shown.
            SetTapButtonPosition();
            _tapButton.interactable = true;

            // The image is shown first, so every case except Nothing leaves it visible.
            _tapButton.gameObject.SetActive(true);
            _targetImage.gameObject.SetActive(true);
            switch (qteTapLevels[_minigameNumber - 1].ImageType)
            {
                case QTETapImageType.Nothing:
                    _targetImage.gameObject.SetActive(false);
                    break;
                case QTETapImageType.Door:
                    // The first few image types load with cache lifetime None; the later ones use
                    // Temp and are released in OnInactive.
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_TapDoor, ResourceManager.CacheLifeTime.None);
                    break;
                case QTETapImageType.Mirror:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_TapMirror, ResourceManager.CacheLifeTime.None);
                    break;
                case QTETapImageType.Frame:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_TapFrame, ResourceManager.CacheLifeTime.None);
                    break;
                case QTETapImageType.OldDoor:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_OldDoor, ResourceManager.CacheLifeTime.None);
                    break;
                case QTETapImageType.Barrel:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_Barrel, ResourceManager.CacheLifeTime.None);
                    break;
                case QTETapImageType.BoardDressing:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_BoardDressing, ResourceManager.CacheLifeTime.Temp);
                    break;
                case QTETapImageType.Desert:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_Desert, ResourceManager.CacheLifeTime.Temp);
                    break;
                case QTETapImageType.Forest:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_Forest, ResourceManager.CacheLifeTime.Temp);
                    break;
                case QTETapImageType.FrameWindowLouis:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_FrameWindowLouis, ResourceManager.CacheLifeTime.Temp);
                    break;
                case QTETapImageType.Grasshopper:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_Grasshopper, ResourceManager.CacheLifeTime.Temp);
                    break;
                case QTETapImageType.Scorpion:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_Scorpion, ResourceManager.CacheLifeTime.Temp);
                    break;
                case QTETapImageType.MaskUnder:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_Mask, ResourceManager.CacheLifeTime.Temp);
                    break;
                case QTETapImageType.TrapDoorTorture:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_TrapDoorTorture, ResourceManager.CacheLifeTime.Temp);
                    break;
                case QTETapImageType.Pillar:
                    _targetImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_QTE_Pillar, ResourceManager.CacheLifeTime.Temp);
                    break;
            }
            // Resizes the image to the chosen sprite's pixel size.
            _targetImage.SetNativeSize();
            Show();
        }

        private void SetTapButtonPosition()
        {
            // Stops reading past the end of Positions once the last position has been tapped.
            if (_curTappedCount == qteTapLevels[_minigameNumber - 1].Positions.Length)
            {
                return;
            }
            // Moves the button to the anchored position of the marker at the current tap index.
            _tapButton.rectTransform().anchoredPosition = qteTapLevels[_minigameNumber - 1].Positions[_curTappedCount].rectTransform().anchoredPosition;
        }

        /// <summary>
        /// Reached from the last tap or from MinigameSuccessEvent. Plays the touch animation, locks
        /// the button, hides it after 0.75 seconds and closes the view 0.75 seconds later.
        /// </summary>
        private IEnumerator TouchMinigameSuccess()
        {
            Debug.Log("Tap Minigame Success");
            _tapButtonAnim.SetTrigger("isTouched");
            _tapButton.interactable = false;
            yield return new WaitForSeconds(0.75f);
            _tapButton.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.75f);
            // Cleared before Close so a later success event does not start this sequence again.
            _isTouchGameActive = false;
            Close();
            Publish(new FinishMinigameCommand());
        }

        [Serializable]
        private class QTETapLevel
        {
            public Transform[] Positions;
            public string SoundFxName;
            public QTETapImageType ImageType;
            public bool ShouldShakeImage;
            /// <summary>
            /// Inspector range for the strength passed to DOShakePosition.
            /// </summary>
            [Range(5, 20)]
            public int ShakeStrength;
            public string SecondSoundFxName;
            /// <summary>
            /// -1 means no tap gets the alternate sound.
            /// </summary>
            public int SecondFxIndex = -1;
        }

        /// <summary>
        /// Unity stores serialized enum fields by integer value, so inserting or reordering members
        /// changes the ImageType of levels already set up.
        /// </summary>
        private enum QTETapImageType
        {
            Nothing,
            Door,
            Mirror,
            Frame,
            OldDoor,
            Pillar,
            Barrel,
            Scorpion,
            Grasshopper,
            TrapDoorTorture,
            MaskUnder,
            Forest,
            Desert,
            FrameWindowLouis,
            BoardDressing
        }
    }
}
