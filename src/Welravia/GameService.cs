/*
 * Keeps the game status as a stack: each change command pushes the outgoing status and each back
 * command pops one, and a GameStatusChangedEvent marked Push or Pop is published only when the
 * status really changes. It also holds one-shot actions keyed by type for the Normal and MainMenu
 * statuses. Each time the status changes to one of those, a coroutine waits a frame and runs at
 * most one pending action, chosen by fixed priority, then removes it. Ad requests are forwarded to
 * Ads.Advertising with their callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Serialization;
using uFrame.Kernel;
using uFrame.IOC;
using UniRx;

using Welravia;

namespace Welravia
{
    public class GameService : GameServiceBase
    {
        /// <summary>
        /// Its GameStatus and PrevGameStatus are written by the two status handlers and read by the
        /// deferred-action coroutines.
        /// </summary>
        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel gameManager;

        /// <summary>
        /// The top is the status that the next back command restores.
        /// </summary>
        Stack<GameStatus> _gameStatusStack = new Stack<GameStatus>();
        /// <summary>
        /// One event instance is reused for every publish, so a subscriber holding on to it sees
        /// its fields overwritten by the next change.
        /// </summary>
        GameStatusChangedEvent _cacheGameStatusChangedEvent = new GameStatusChangedEvent();

        /// <summary>
        /// At most one pending action per type; the add handlers reject duplicates.
        /// </summary>
        Dictionary<NormalStatusActionType, System.Action> _normalStatusActionDict = new Dictionary<NormalStatusActionType, System.Action>();
        Dictionary<MainMenuStatusActionType, System.Action> _mainMenuStatusActionDict = new Dictionary<MainMenuStatusActionType, System.Action>();

        public override void Setup()
        {
            base.Setup();
            // The Count filter avoids starting a coroutine when nothing is pending.
            this.OnEvent<GameStatusChangedEvent>().Where(a => a.Status == GameStatus.Normal).Where(_ => _normalStatusActionDict.Count > 0).Subscribe(_ =>
            {
                StartCoroutine(InvokeNormalStatusAction());
            }).DisposeWith(this);

            this.OnEvent<GameStatusChangedEvent>().Where(a => a.Status == GameStatus.MainMenu && _mainMenuStatusActionDict.Count > 0).Subscribe(_ =>
            {
                StartCoroutine(InvokeMainMenuStatusAction());
            }).DisposeWith(this);
        }

        /// <summary>
        /// Waits one frame, then re-checks the status; if it has left Normal, nothing runs and
        /// every action stays pending. Otherwise only the highest-priority action runs:
        /// LevelChange, then Tutorial, then RateApp. Example: with LevelChange and RateApp pending,
        /// the first change into Normal runs LevelChange, and RateApp waits for another change into
        /// Normal.
        /// </summary>
        IEnumerator InvokeNormalStatusAction()
        {
            Debug.Log("_normalStatusActionDict.Count : " + _normalStatusActionDict.Count);
            yield return null;
            // to perform stack popping after tutorial popup is closed
            if (gameManager.GameStatus == GameStatus.Normal)
            {
                if (_normalStatusActionDict.ContainsKey(NormalStatusActionType.LevelChange))
                {
                    // Invoke comes before Remove, so an action that throws stays pending.
                    _normalStatusActionDict[NormalStatusActionType.LevelChange].Invoke();
                    _normalStatusActionDict.Remove(NormalStatusActionType.LevelChange);
                }
                else if (_normalStatusActionDict.ContainsKey(NormalStatusActionType.Tutorial))
                {
                    _normalStatusActionDict[NormalStatusActionType.Tutorial].Invoke();
                    _normalStatusActionDict.Remove(NormalStatusActionType.Tutorial);
                }
                else if (_normalStatusActionDict.ContainsKey(NormalStatusActionType.RateApp))
                {
                    _normalStatusActionDict[NormalStatusActionType.RateApp].Invoke();
                    _normalStatusActionDict.Remove(NormalStatusActionType.RateApp);
                }
            }
        }

        /// <summary>
        /// Same one-frame wait and single-action rule for MainMenu, with priority IllustOpen, then
        /// IAPQuestOpen, then RateApp.
        /// </summary>
        IEnumerator InvokeMainMenuStatusAction()
        {
            Debug.Log("_mainMenuStatusActionDict.Count : " + _mainMenuStatusActionDict.Count);
            yield return null;
            // to perform stack popping after tutorial popup is closed
            if (gameManager.GameStatus == GameStatus.MainMenu)
            {
                if (_mainMenuStatusActionDict.ContainsKey(MainMenuStatusActionType.IllustOpen))
                {
                    _mainMenuStatusActionDict[MainMenuStatusActionType.IllustOpen].Invoke();
                    _mainMenuStatusActionDict.Remove(MainMenuStatusActionType.IllustOpen);
                }
                else if (_mainMenuStatusActionDict.ContainsKey(MainMenuStatusActionType.IAPQuestOpen))
                {
                    _mainMenuStatusActionDict[MainMenuStatusActionType.IAPQuestOpen].Invoke();
                    _mainMenuStatusActionDict.Remove(MainMenuStatusActionType.IAPQuestOpen);
                }
                else if (_mainMenuStatusActionDict.ContainsKey(MainMenuStatusActionType.RateApp))
                {
                    _mainMenuStatusActionDict[MainMenuStatusActionType.RateApp].Invoke();
                    _mainMenuStatusActionDict.Remove(MainMenuStatusActionType.RateApp);
                }
            }
        }

        /// <summary>
        /// A second action of a type already pending is logged as an error and dropped; the first
        /// one is kept.
        /// </summary>
        public override void AddActionToNormalStatusActionCommandHandler(AddActionToNormalStatusActionCommand data)
        {
            base.AddActionToNormalStatusActionCommandHandler(data);
            Debug.Log("action type : " + data.NormalStatusActionInfo.NormalStatusActionType);
            if (!_normalStatusActionDict.ContainsKey(data.NormalStatusActionInfo.NormalStatusActionType))
            {
                _normalStatusActionDict.Add(data.NormalStatusActionInfo.NormalStatusActionType, data.NormalStatusActionInfo.Action);
            }
            else
            {
                Debug.LogError("same key exists in dictionary : " + data.NormalStatusActionInfo.NormalStatusActionType);
            }
            Debug.Log("added action to normalstatus action stack. count : " + _normalStatusActionDict.Count);
        }

        /// <summary>
        /// Same keep-the-first rule for main-menu actions.
        /// </summary>
        public override void AddActionToMainMenuStatusActionCommandHandler(AddActionToMainMenuStatusActionCommand data)
        {
            base.AddActionToMainMenuStatusActionCommandHandler(data);
            Debug.Log("action type : " + data.MainMenuStatusActionInfo.MainMenuStatusActionType);
            if (!_mainMenuStatusActionDict.ContainsKey(data.MainMenuStatusActionInfo.MainMenuStatusActionType))
            {
                _mainMenuStatusActionDict.Add(data.MainMenuStatusActionInfo.MainMenuStatusActionType, data.MainMenuStatusActionInfo.Action);
            }
            else
            {
                Debug.LogError("same key exists in dictionary : " + data.MainMenuStatusActionInfo.MainMenuStatusActionType);
            }
            Debug.Log("added action to mainmenu action stack. count : " + _mainMenuStatusActionDict.Count);
        }

        /// <summary>
        /// The outgoing status is pushed even when it equals the new one. Such a no-op change
        /// publishes nothing, yet it still leaves a stack entry for a later back command to pop.
        /// Example: Normal to Normal pushes Normal, and a back command then pops it, again without
        /// an event.
        /// </summary>
        public override void GameStatusChangeCommandHandler(GameStatusChangeCommand data)
        {
            base.GameStatusChangeCommandHandler(data);
            gameManager.PrevGameStatus = gameManager.GameStatus;
            gameManager.GameStatus = data.NextStatus;
            Debug.LogFormat("GameStatusChanged {0} -> {1}.", gameManager.PrevGameStatus, gameManager.GameStatus);
            _gameStatusStack.Push(gameManager.PrevGameStatus);

            if (gameManager.PrevGameStatus == gameManager.GameStatus)
            {
                return;
            }
            Debug.LogFormat("GameStatusChangedEvent. PrevStatus : {0}, Status : {1}, EventType : {2}", gameManager.PrevGameStatus, gameManager.GameStatus, data.NextEventType);
            // A push reports only the incoming event and popup types; the previous ones are
            // reported as None.
            _cacheGameStatusChangedEvent.PrevStatus = gameManager.PrevGameStatus;
            _cacheGameStatusChangedEvent.Status = gameManager.GameStatus;
            _cacheGameStatusChangedEvent.PrevEventType = EventType.None;
            _cacheGameStatusChangedEvent.EventType = data.NextEventType;
            _cacheGameStatusChangedEvent.PrevPopupType = PopupType.None;
            _cacheGameStatusChangedEvent.PopupType = data.NextPopupType;
            _cacheGameStatusChangedEvent.ChangeType = GameStatusChangeType.Push;
            this.Publish(_cacheGameStatusChangedEvent);
        }

        /// <summary>
        /// Restores the top of the stack and makes the next entry, or None when the stack is empty,
        /// the new PrevGameStatus. Each back command needs an earlier change command, since Pop on
        /// an empty Stack throws InvalidOperationException. Example: stack MainMenu below Normal
        /// with current status Event gives GameStatus Normal and PrevGameStatus MainMenu.
        /// </summary>
        public override void GameStatusChangeToPrevStatusCommandHandler(GameStatusChangeToPrevStatusCommand data)
        {
            base.GameStatusChangeToPrevStatusCommandHandler(data);
            var prevGameStatus = gameManager.GameStatus;
            gameManager.GameStatus = _gameStatusStack.Pop();
            if (_gameStatusStack.Count > 0)
            {
                gameManager.PrevGameStatus = _gameStatusStack.Peek();
            }
            else
            {
                gameManager.PrevGameStatus = GameStatus.None;
            }
            Debug.LogFormat("GameStatusChanged {0} -> {1}", prevGameStatus, gameManager.GameStatus);
            if (prevGameStatus == gameManager.GameStatus)
            {
                return;
            }
            // A pop reports the outgoing event and popup types from the command as Prev values and
            // None for the incoming ones.
            _cacheGameStatusChangedEvent.PrevStatus = prevGameStatus;
            _cacheGameStatusChangedEvent.Status = gameManager.GameStatus;
            _cacheGameStatusChangedEvent.PrevEventType = data.PrevEventType;
            _cacheGameStatusChangedEvent.EventType = EventType.None;
            _cacheGameStatusChangedEvent.PrevPopupType = data.PrevPopupType;
            _cacheGameStatusChangedEvent.PopupType = PopupType.None;
            _cacheGameStatusChangedEvent.ChangeType = GameStatusChangeType.Pop;
            this.Publish(_cacheGameStatusChangedEvent);
        }

        public override void RequestAdsCommandHandler(RequestAdsCommand data)
        {
            base.RequestAdsCommandHandler(data);
            // Both callbacks go straight to the ad call; this service does not touch the game
            // status around the ad.
            Ads.Advertising.ShowRewardedAd(data.CallbackOnSuccess, data.CallbackOnFail);
        }

        /// <summary>
        /// Wraps the action as a LevelChange entry and publishes it, so it goes through the add
        /// handler and its duplicate check.
        /// </summary>
        void AddNormalStatusAction(EventDetailInfo eventDetailInfo, System.Action action)
        {
            var normalStatusActionInfo = new NormalStatusActionInfo();
            normalStatusActionInfo.NormalStatusActionType = NormalStatusActionType.LevelChange;
            normalStatusActionInfo.Action = action;
            var command = new AddActionToNormalStatusActionCommand();
            command.NormalStatusActionInfo = normalStatusActionInfo;
            this.Publish(command);
        }
    }
}
