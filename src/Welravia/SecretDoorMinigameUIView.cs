/*
 * Runs a memory minigame behind a secret door. A StartMinigameCommand for the SecretDoor category
 * picks a level and shows a start popup; the start button then plays a guide that flashes buttons
 * in the level's answer order while filling a queue of expected button numbers. Each click
 * dequeues one expected number: a mismatch publishes a fail message and replays the guide after
 * two seconds, and emptying the queue publishes a clear message, fades the screen, closes the view
 * and publishes FinishMinigameCommand. The answer queue, the current minigame number and the
 * buttons' interactable state are shared by these paths.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using Welravia;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Views;
using Debug = UnityEngine.Debug;

namespace Welravia
{
    public class SecretDoorMinigameUIView : SecretDoorMinigameUIViewBase
    {
        /// <summary>
        /// Indexed by minigame number minus one, so minigame 1 uses levels[0].
        /// </summary>
        [SerializeField] private SecretDoorMGLevel[] levels;

        private enum SecretDoorType
        {
            None,
            Mirror,
            LouisSkullFrame,
            UndergroundLever
        }

        [System.Serializable]
        private struct SecretDoorMGLevel
        {
            public SecretDoorType DoorType;
            /// <summary>
            /// Comma-separated button numbers, where 1 to 9 map to grid children 0 to 8; "3,1,2"
            /// flashes and expects the third, then the first, then the second button.
            /// </summary>
            public string Answers;
        }
        
        private GameObject _startPopup;
        private Button _startButton;
        private Image _secretDoorImage;
        private GridLayoutGroup _buttonGridLayoutGroup;
        private Image[] _buttonActiveImages;
        private Button[] _buttons;
        private System.Collections.Generic.Queue<int> _answerQueue;
        private Sequence _guideSequence;

        private int _curMinigameNumber;

        protected override void Awake()
        {
            base.Awake();

            _startPopup = uiContainer.transform.Find("StartPopup").gameObject;
            _startButton = _startPopup.transform.Find("Button").GetComponent<Button>();
            _secretDoorImage = uiContainer.transform.Find("ImageDoor").GetComponent<Image>();
            
            _buttonGridLayoutGroup = uiContainer.transform.Find("Buttons").GetComponent<GridLayoutGroup>();
            // Holds one button and one highlight image per grid child, in child order; each button
            // needs a child named Image, whose alpha is faded to show the button lit.
            _buttons = new Button[_buttonGridLayoutGroup.transform.childCount];
            _buttonActiveImages = new Image[_buttonGridLayoutGroup.transform.childCount];
            for (int i = 0; i < _buttonGridLayoutGroup.transform.childCount; i++)
            {
                _buttons[i] = _buttonGridLayoutGroup.transform.GetChild(i).GetComponent<Button>();
                _buttonActiveImages[i] = _buttons[i].transform.Find("Image").GetComponent<Image>();
            }

            _answerQueue = new System.Collections.Generic.Queue<int>();

            _curMinigameNumber = -1;
        }
        
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            
            OnEvent<StartMinigameCommand>()
                .Where(a => a.MinigameCategory == MinigameCategory.SecretDoor)
                .Subscribe(a =>
                {
                    InitSecretDoor(a.MinigameNumber);
                })
                .DisposeWith(this);
        }

        public override void Bind()
        {
            base.Bind();
            
            for (int i = 0; i < _buttons.Length; i++)
            {
                // Copies the loop index so that each handler keeps its own button index rather
                // than sharing the loop variable.
                int idx = i;
                this.BindButtonToHandler(_buttons[idx], () =>
                {
                    OnClickButtons(idx);
                });
            }
            
            this.BindButtonToHandler(_startButton, OnStartButtonClicked);
        }

        private void OnClickButtons(int index)
        {
            // An empty queue means no round is waiting for input, so clicks then do nothing.
            if(_answerQueue.Count == 0)
                return;
            
            _buttonActiveImages[index].DOFade(1f, 0.8f).OnComplete(() =>
            {
                _buttonActiveImages[index].DOFade(0, 0.5f);
            }).SetAutoKill();
            
            // Button indices are zero-based while answers are one-based, so clicking index 2
            // matches an expected 3.
            if (_answerQueue.Dequeue() != index + 1)
            {
                Debug.Log("Minigame failed");
                // Clearing the queue and disabling the buttons blocks input until the replayed
                // guide finishes and re-enables them.
                _answerQueue.Clear();
                SetButtonInteractable(false);
                
                DOTween.Sequence()
                .AppendCallback(() => {
                    this.Publish(new MinigameMessageCommand(){ Message = "MinigameMsg_SecretDoor_Fail_"+_curMinigameNumber});
                    DisableAllButtonImages();
                })
                .AppendInterval(2)
                .AppendCallback(() => {
                    // The replay rebuilds the queue from the level's answers, so a failed attempt
                    // restarts the whole sequence.
                    StartSecretDoor();
                });
            }
            else if(_answerQueue.Count == 0)
            {
                // Reached when the click matched and it was the last expected number.
                Debug.Log("Minigame Success");
                StartCoroutine(OnSuccessMinigame());
            }
        }

        private void OnStartButtonClicked()
        {
            _startPopup.SetActive(false);
            _buttonGridLayoutGroup.gameObject.SetActive(true);
            _secretDoorImage.enabled = true;

            StartSecretDoor();
        }

        private IEnumerator OnSuccessMinigame()
        {
            SetButtonInteractable(false);
            
            this.Publish(new MinigameMessageCommand(){ Message = "MinigameMsg_SecretDoor_Clear_"+_curMinigameNumber});

            // The clear message gets two seconds. The black filter then fades in over one second,
            // and the view closes at 0.8 seconds, before the screen is fully dark. The filter is
            // cleared 0.2 seconds after FinishMinigameCommand.
            yield return new WaitForSeconds(2);
            
            this.Publish(new SetUIColorFilterCommand { Color = Color.black, Duration = 1f });
            yield return new WaitForSeconds(0.8f);
            
            _curMinigameNumber = 0;
            Close();

            this.Publish(new FinishMinigameCommand());
            yield return new WaitForSeconds(0.2f);
            this.Publish(new ClearUIColorFilterCommand { Duration = 1f });
        }

        private void InitSecretDoor(int minigameNumber)
        {
            _curMinigameNumber = minigameNumber;
            
            _buttonGridLayoutGroup.gameObject.SetActive(false);
            _startPopup.SetActive(true);
            _secretDoorImage.enabled = false;
            
            // minigameNumber is treated as one-based and must lie between 1 and levels.Length.
            SetSecretDoorImage(levels[_curMinigameNumber-1].DoorType);
            SetButtonInteractable(false);
            DisableAllButtonImages();

            Show();
        }

        private void SetSecretDoorImage(SecretDoorType doorType)
        {
            // DoorType None matches no case, so the previous sprite and cell size stay in place
            // before SetNativeSize.
            switch (doorType)
            {
                case SecretDoorType.Mirror:
                    _secretDoorImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_SecretDoor_Mirror, ResourceManager.CacheLifeTime.None);
                    _buttonGridLayoutGroup.cellSize = new Vector2(145f, 222f);
                    break;
                case SecretDoorType.LouisSkullFrame:
                    _secretDoorImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_SecretDoor_SkullFrame, ResourceManager.CacheLifeTime.None);
                    _buttonGridLayoutGroup.cellSize = new Vector2(140f, 186f);
                    break;
                case SecretDoorType.UndergroundLever:
                    _secretDoorImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_SecretDoor_Machine, ResourceManager.CacheLifeTime.None);
                    _buttonGridLayoutGroup.cellSize = new Vector2(170f, 200f);
                    break;
            }
            _secretDoorImage.SetNativeSize();
        }
        
        private void StartSecretDoor()
        {
            int[] answers = new int[0];
            
            try
            {
                // Each comma-separated token becomes its integer, and a token that fails to parse
                // becomes 0, which the loop below skips.
                answers = levels[_curMinigameNumber-1].Answers.Split(',')
                    .Select((s, i) => int.TryParse(s, out i) ? i : 0).ToArray();
            }
            catch (System.FormatException)
            {
                Debug.LogError("Plz type the right integer.");
                return;
            }
            catch (System.ArgumentNullException)
            {
                Debug.LogError("Level Design is null. Plz fill the blank.");
                return;
            }
            
            _guideSequence = DOTween.Sequence();
            // After a one-second pause, each valid answer adds a sound cue, a 0.8 second fade-in
            // that the sequence waits for, and a 0.8 second interval during which the fade-out
            // runs. For "3,1,2" the buttons are therefore enabled after 1 + 3 × 1.6 = 5.8 seconds.
            _guideSequence.AppendInterval(1);
            
            for (int i=0;i<answers.Length;i++)
            {
                // Values outside 1 to 9 are neither flashed nor enqueued, so "0,2,12" expects only
                // button 2.
                if (answers[i] > 9 || answers[i] < 1)
                    continue;
                
                int idx = answers[i] - 1;
                _guideSequence.AppendCallback(() =>
                {
                    this.Publish(new PlayEffectSoundCommand(){ SoundName = "SecretDoorXylo" });
                })
                .Append(
                    _buttonActiveImages[idx].DOFade(1f, 0.8f).OnComplete(() =>
                    {
                        _buttonActiveImages[idx].DOFade(0, 0.8f);
                    })
                )
                .AppendInterval(0.8f);
                // Numbers are enqueued in the order the buttons flash, which is the order
                // OnClickButtons checks clicks against.
                _answerQueue.Enqueue(answers[i]);
            }
            
            _guideSequence.OnComplete(() => { SetButtonInteractable(true); });

            _guideSequence.Play();
        }

        private void DisableAllButtonImages()
        {
            for(int i=0;i<_buttonActiveImages.Length;i++)
            {
                // Killing the running tweens first stops an in-progress fade-in from fighting this
                // fade-out.
                _buttonActiveImages[i].DOKill();
                _buttonActiveImages[i].DOFade(0, 0.3f);
            }
        }
        
        private void SetButtonInteractable(bool active)
        {
            for (int i=0;i<_buttons.Length;i++)
            {
                _buttons[i].interactable = active;
            }
        }
        
    }
}
