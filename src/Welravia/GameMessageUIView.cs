/*
 * Shows queued in-game messages using a fixed pool of message pieces found under the container.
 * Each enqueue command adds to the queue and starts the single coroutine if none is running. The
 * coroutine drains the queue, then clears its handle so the next enqueue restarts it. A piece
 * counts as free only while its IsActive is false.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;

namespace Welravia
{
    // The View is able to observe and set properties on ViewModels.
    public class GameMessageUIView : GameMessageUIViewBase
    {
        private const float _timeMessageDuration = 2.0f;
        private const float _timeFadeDuration = 0.5f;

        private readonly Queue<GameMessageInfo> _gameMessageQueue = new Queue<GameMessageInfo>();
        private GameMessagePieceView[] _gameMessagePieces;
        private Coroutine _showGameMessageCoroutine;

        public GameMessageUIView()
        {
            
        }

        protected override void Awake()
        {
            base.Awake();
            _gameMessagePieces = uiContainer.GetComponentsInChildren<GameMessagePieceView>(true);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<EnqueueGameMessageCommand>().Subscribe(a =>
            {
                _gameMessageQueue.Enqueue(a.MessageInfo);
                if (_showGameMessageCoroutine == null)
                    _showGameMessageCoroutine = StartCoroutine(ShowGameMessages());
            }).DisposeWith(this);
        }

        // Shows the queued messages one after another; the next one shows in a free piece while the last one fades out.
        private IEnumerator ShowGameMessages()
        {
            while (_gameMessageQueue.Count > 0)
            {
                // When every piece is busy, the loop polls once per frame until one frees up.
                var piece = _gameMessagePieces.FirstOrDefault(p => !p.GameMessagePiece.IsActive);
                if (piece == null)
                {
                    yield return null;
                    continue;
                }

                piece.GameMessagePiece.TextMessage.text = _gameMessageQueue.Dequeue().Message;
                piece.GameMessagePiece.IsActive = true;
                yield return new WaitForSeconds(_timeMessageDuration);

                // The fade runs as a tween and the loop continues at once, so the next message
                // takes another piece while this one fades: 2 s shown, then a 0.5 s fade.
                piece.GameMessagePiece.MessageCanvasGroup.DOFade(0f, _timeFadeDuration).OnComplete(piece.ExecuteResetGameMessagePiece);
            }

            _showGameMessageCoroutine = null;
        }
    }
}
