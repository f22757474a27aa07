// Stand-in for PixelCrushers.DialogueSystem.AbstractDialogueUI: the dialogue UI base the conversation runner talks to
// (Open/Close, ShowSubtitle/HideSubtitle, ShowResponses/HideResponses) and that reports the continue button and
// response clicks back to it.
using System;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public abstract class AbstractDialogueUI : MonoBehaviour
    {
        /// <summary>Raised by OnContinue (the conversation moves on from the current subtitle).</summary>
        public event Action ContinueHandler;
        /// <summary>Raised by OnClick with the chosen response.</summary>
        public event Action<Response> SelectedResponseHandler;

        public bool IsOpen { get; private set; }
        public Response[] CurrentResponses { get; private set; }

        public virtual void Awake() { }
        public virtual void Start() { }

        public virtual void Open() { IsOpen = true; }

        public virtual void Close()
        {
            IsOpen = false;
            CurrentResponses = null;
        }

        public virtual void ShowSubtitle(Subtitle subtitle) { }
        public virtual void HideSubtitle(Subtitle subtitle) { }

        public virtual void ShowResponses(Subtitle subtitle, Response[] responses, float timeout)
        {
            CurrentResponses = responses;
        }

        public virtual void HideResponses() { CurrentResponses = null; }

        /// <summary>The continue button: ends the current subtitle.</summary>
        public virtual void OnContinue()
        {
            var handler = ContinueHandler;
            if (handler != null) handler();
        }

        /// <summary>A response button: data is the chosen Response.</summary>
        public virtual void OnClick(object data)
        {
            var response = data as Response;
            if (response == null || !response.enabled) return;
            HideResponses();
            var handler = SelectedResponseHandler;
            if (handler != null) handler(response);
        }
    }
}
