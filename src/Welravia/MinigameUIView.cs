using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Views;
using uFrame.Kernel;
using uFrame.IOC;
using System.Linq;
using System.Text;

namespace Welravia
{
	public class MinigameUIView : MinigameUIViewBase
	{
        private const float _fadeDuration = 1.0f;
        private const float _defaultDuration = 1.0f;
        private const float _messageWaitTime = 1.5f;

        private StringBuilder _sb;
        private Image _uiBack;
        private TextMeshProUGUI _messageText;
        private Sequence _messageFadeSequence;
        private GameObject _timerPanel;
        private GameObject _pnlTimer;
        private TextMeshProUGUI _timerText;
        private Animator _timerAnim;
        private float _remainTime;
        private Coroutine _timerUpdateCoroutine;
        private TextMeshProUGUI _goalText;        
        private GameObject _prepareTime;
        private Transform[] _seconds;
        private Action _gameoverCallback;
        private bool _isMinigameFailed;

        private int _goalMaxCount;
        private int _goalCount;

        public static Action CallbackBetweenFade;

        protected override void Awake()
        {
            base.Awake();
            _sb = new StringBuilder();

            _uiBack = transform.Find("Panel").GetComponent<Image>();
            _messageText = _uiBack.transform.Find("TextBoundary/Text").GetComponent<TextMeshProUGUI>();
            _uiBack.color = new Color(0f, 0f, 0f, 0f);
            _messageText.color = new Color(1f, 1f, 1f, 0f);
            
            _timerPanel = transform.Find("TimerPanel").gameObject;
            
            _pnlTimer = _timerPanel.transform.Find("PnlTimer").gameObject;
            _timerText = _pnlTimer.transform.Find("Time").GetComponent<TextMeshProUGUI>();
            _timerAnim = _timerText.transform.GetComponent<Animator>();

            _goalText = _timerPanel.transform.Find("GoalText").GetComponent<TextMeshProUGUI>();
            
            _prepareTime = _timerPanel.transform.Find("PrepareTime").gameObject;

            _seconds = new Transform[3];

            for (int i = 0; i < 3; i++)
            {
                _sb.Clear().Append(3 - i);
                _seconds[i] = _prepareTime.transform.Find(_sb.ToString());
            }
            _timerText.text = null;
            _goalText.text = null;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<MinigameMessageCommand>().Subscribe(a => ShowMessage(a.Message, _defaultDuration)).DisposeWith(this);
            this.OnEvent<SetMinigameTimerCommand>().Subscribe(a => StartMinigameTimer(a)).DisposeWith(this);
            this.OnEvent<MinigameTimeupEvent>().Subscribe(_ => EndMinigameTimer()).DisposeWith(this);
            this.OnEvent<FinishMinigameCommand>().Subscribe(_ => EndMinigameTimer(true)).DisposeWith(this);
            
            this.OnEvent<PrepareMinigameCommand>().Subscribe(a => StartCoroutine(PrepareMiniGame(a))).DisposeWith(this);
            this.OnEvent<MinigameOverEvent>().Subscribe(a => StartCoroutine(PlayMinigameFail(a))).DisposeWith(this);
            this.OnEvent<MinigameSuccessEvent>().Subscribe(_ => GoalSuccess()).DisposeWith(this);
            this.OnEvent<StartMinigameCommand>().Subscribe(StartMinigameHandler).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _uiBack.gameObject.SetActive(false);
        }

        void StartMinigameHandler(StartMinigameCommand cmd)
        {
            Debug.Log("StartMinigame");
            _isMinigameFailed = false;
            _goalMaxCount = cmd.Goal;
            MinigameCategory category = cmd.MinigameCategory;
            switch (category)
            {
                case MinigameCategory.Runaway:
                    SetRunawayMinigame(cmd.MinigameNumber);
                    break;
                default:
                    break;
            }
        }

        void SetRunawayMinigame(int minigameNumber)
        {
            GameObject obj = null;

            if (minigameNumber == 1)
            {
                obj = MMTools.GetObject(ObjectType.Character, "Erik");
                Debug.Log("Runaway minigame : " + minigameNumber);
                BehaviorDesigner.Runtime.BehaviorTree[] tree = obj.GetComponentsInChildren<BehaviorDesigner.Runtime.BehaviorTree>();
                tree.FirstOrDefault(a => a.Group == 0).EnableBehavior();
            }
            else if (minigameNumber == 2 || minigameNumber == 3)
            {
                obj = MMTools.GetObject(ObjectType.Character, "BurningHead");
                Debug.Log("Runaway minigame : " + minigameNumber);
                BehaviorDesigner.Runtime.BehaviorTree[] trees = obj.GetComponentsInChildren<BehaviorDesigner.Runtime.BehaviorTree>();
                for (int i = 0; i < trees.Length; i++)
                {
                    if (trees[i].Group == 0)
                    {
                        trees[i].SetVariableValue("minigameMsg", "MinigameMsg_Runaway_" + minigameNumber);
                        trees[i].SetVariableValue("failMinigameMsg", "MinigameMsg_Runaway_Fail_" + minigameNumber);
                        trees[i].SetVariableValue("clearMinigameMsg", "MinigameMsg_Runaway_Clear_" + minigameNumber);
                    }
                    else if (trees[i].Group == 2)
                    {
                        trees[i].SetVariableValue("playerStartPosition", minigameNumber != 2 ? new Vector3(13.55f, 0.0f, 12.8f) : new Vector3(-10.68f, 0.0f, -10.6f));
                        trees[i].SetVariableValue("taggerStartPosition", minigameNumber != 2 ? new Vector3(16.5f, 0.0f, 13.8f) : new Vector3(-14.3f, 0.0f, -15.1f));
                        trees[i].SetVariableValue("follower", minigameNumber != 2 ? MMTools.GetObject(ObjectType.Character, "Daroga") : MMTools.GetObject(ObjectType.Character, "Melek"));
                    }
                    else if (trees[i].Group == 3)
                    {
                        trees[i].SetVariableValue("destinationBoundary", minigameNumber != 2 ? new Rect(-4.45f, -6.35f, 3f, 3f) : new Rect(11.74f, 6.7f, 5f, 5f));
                    }

                }
                trees.FirstOrDefault(a => a.Group == 0).EnableBehavior();
            }
        }

        IEnumerator PrepareMiniGame(PrepareMinigameCommand cmd)
        {
            Debug.Log("PrepareMinigame");
            if (_isMinigameFailed 
                && !string.IsNullOrEmpty(cmd.MessageAfterGameOver)
                )
            {
                Publish<MinigameMessageCommand>(new MinigameMessageCommand { Message = cmd.MessageAfterGameOver });
                yield return new WaitForSeconds(_messageWaitTime);
            }

            yield return StartCoroutine(PrepareSeconds());
            Debug.Log("Prepare ends");

            if (cmd.MinigameStartCallback != null)
                cmd.MinigameStartCallback();

            if (cmd.MinigameOverCallback != null)
            {
                _gameoverCallback = cmd.MinigameOverCallback;
            }
            else
            {
                _gameoverCallback = null;
            }
        }

        IEnumerator PrepareSeconds()
        {
            _timerPanel.SetActive(true);
            _prepareTime.SetActive(true);

            for (int i = 0; i < 3; i++)
            {
                _seconds[i].DOKill();
                _seconds[i].gameObject.SetActive(true);
                _seconds[i].DOPunchScale(new Vector3(0.5f, 0.5f, 0.0f), 1, 5);
                yield return new WaitForSeconds(1.0f);
                _seconds[i].gameObject.SetActive(false);
                _seconds[i].localScale = new Vector3(1f, 1f, 1f);
            }

            _prepareTime.SetActive(false);
            _timerPanel.SetActive(false);
        }

        IEnumerator PlayMinigameFail(MinigameOverEvent cmd)
        {
            Debug.Log("GameOver");
            _isMinigameFailed = true;

            if (!string.IsNullOrEmpty(cmd.MinigameMessageKey))
            {
                Debug.Log("MinigameOver Message");
                Publish<MinigameMessageCommand>(new MinigameMessageCommand { Message = cmd.MinigameMessageKey });
                yield return new WaitForSeconds(_messageWaitTime);
            }

            Publish<SetUIColorFilterCommand>(new SetUIColorFilterCommand { Color = Color.black, Duration = _messageWaitTime});

            yield return new WaitForSeconds(1.4f);

            if (CallbackBetweenFade != null)
                CallbackBetweenFade();
            yield return new WaitForSeconds(0.1f);
            Publish<ClearUIColorFilterCommand>(new ClearUIColorFilterCommand { Duration = _messageWaitTime });
            yield return new WaitForSeconds(_messageWaitTime);

            if (_gameoverCallback != null)
                _gameoverCallback();
        }

        public void ShowMessage(string messageId, float duration)
        {
            GDEMinigameMessageData minigameMessageData = new GDEMinigameMessageData(messageId);
            if (minigameMessageData == null)
            {
                Debug.Log("no minigame message : " + messageId);
                return;
            }
            ShowMessageSequence(minigameMessageData.message, duration);
        }

        void ShowMessageSequence(string message, float duration)
        {
            if ((_messageFadeSequence != null) && _messageFadeSequence.IsPlaying())
            {
                _messageFadeSequence.Kill();
            }

            _messageFadeSequence = DOTween.Sequence();

            string msg = ResourceManager.GetLocalizedText(message);
            Debug.Log(message + " : " + msg);
            _uiBack.gameObject.SetActive(true);
            _messageText.text = msg;

            _messageFadeSequence.Append(_uiBack.DOFade(0.6f, _fadeDuration))
                .Join(_messageText.DOFade(1f, _fadeDuration))
                .AppendInterval(duration)
                .Append(_uiBack.DOFade(0f, _fadeDuration))
                .Join(_messageText.DOFade(0f, _fadeDuration))
                .OnComplete(() => _uiBack.gameObject.SetActive(false));

            _messageFadeSequence.Play();
        }

        #region Minigames

        public void StartMinigameTimer(SetMinigameTimerCommand cmd)
        {
            _remainTime = cmd.Time;

            if (_timerUpdateCoroutine != null)
                StopCoroutine(_timerUpdateCoroutine);

            _timerUpdateCoroutine = StartCoroutine(UpdateMinigameTimer());

            _timerPanel.SetActive(true);
            _pnlTimer.SetActive(true);
        }

        public IEnumerator UpdateMinigameTimer()
        {
            float updatePeriod = 1;

            while (_remainTime > 0)
            {
                Debug.Log(" remain Time : " + (int)_remainTime);

                _timerText.text = string.Format("{0}:{1:00}", (int)_remainTime / 60, (int)_remainTime % 60);

                _remainTime -= updatePeriod;

                if (_remainTime <= 10)
                {
                    _timerAnim.SetBool("Blink", true);
                }

                yield return new WaitForSeconds(updatePeriod);

                if (_remainTime <= 0)
                {
                    break;
                }
            }

            Publish<MinigameTimeupEvent>();
        }

        public void GoalCountUp(int count = 1)
        {
            _goalCount+=count;
            if(_goalCount >= _goalMaxCount)
                GoalSuccess();
        }
        
        void GoalSuccess()
        {
            Debug.Log("Success");
            _isMinigameFailed = false;
            EndMinigameTimer(true);

            CallbackBetweenFade = null;
            _gameoverCallback = null;
        }

        public void EndMinigameTimer(bool comeFromSuccess = false)
        {
            Debug.Log("End Timer");
            if (_timerUpdateCoroutine != null)
                StopCoroutine(_timerUpdateCoroutine);

            if (!comeFromSuccess)
                Publish<MinigameOverEvent>();

            _remainTime = 0;
            _timerText.text = null;
            _timerAnim.SetBool("Blink", false);
            _goalText.text = null;

            _goalText.gameObject.SetActive(false);

            _goalMaxCount = 0;
            _goalCount = 0;

            _timerPanel.SetActive(false);
            _pnlTimer.SetActive(false);
        }

        #endregion
    }
}
