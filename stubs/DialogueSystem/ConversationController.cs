// Stand-in for the Dialogue System's ConversationController/ConversationView: runs one conversation - shows each
// state's subtitle through the dialogue UI while its sequence plays, moves on when the sequence ends or the continue
// button is pressed (per the continue button mode), offers player responses, and informs the participants.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class ConversationController
    {
        readonly DialogueSystemController _owner;
        readonly ConversationModel _model;
        readonly AbstractDialogueUI _ui;
        readonly Sequencer _sequencer;
        bool _subtitlePlaying;
        bool _waitingForResponse;

        public bool IsActive { get; private set; }
        public ConversationState CurrentState { get; private set; }

        public ConversationController(DialogueSystemController owner, ConversationModel model, AbstractDialogueUI ui)
        {
            _owner = owner;
            _model = model;
            _ui = ui;
            _sequencer = owner.gameObject.AddComponent<Sequencer>();
            _sequencer.FinishedSequenceHandler += OnSequenceFinished;
        }

        public void Start()
        {
            IsActive = true;
            if (_ui != null)
            {
                _ui.ContinueHandler += OnContinue;
                _ui.SelectedResponseHandler += OnSelectedResponse;
                _ui.Open();
            }
            Inform("OnConversationStart");
            GotoState(_model.FirstState);
        }

        void GotoState(ConversationState state)
        {
            if (!IsActive) return;
            if (state == null) { Close(); return; }
            CurrentState = state;
            var subtitle = state.subtitle;
            var settings = _owner.displaySettings;
            _subtitlePlaying = true;
            _waitingForResponse = false;
            InformLine(subtitle);
            bool isPC = subtitle.speakerInfo != null && subtitle.speakerInfo.IsPlayer;
            bool show = isPC ? settings.subtitleSettings.showPCSubtitlesDuringLine : settings.subtitleSettings.showNPCSubtitlesDuringLine;
            if (show && _ui != null) _ui.ShowSubtitle(subtitle);
            if (!IsActive || CurrentState != state) return;
            _sequencer.PlaySequence(SubtitleSequence(subtitle, settings), Transform(subtitle.speakerInfo), Transform(subtitle.listenerInfo), false, false, subtitle.entrytag);
        }

        /// <summary>The entry's sequence, the default sequence when blank, with {{end}} as the subtitle's duration.</summary>
        static string SubtitleSequence(Subtitle subtitle, DisplaySettings settings)
        {
            var sequence = subtitle.sequence;
            if (string.IsNullOrEmpty(sequence) || sequence.Trim().Length == 0) sequence = settings.cameraSettings.defaultSequence;
            sequence = sequence.Replace("{{default}}", settings.cameraSettings.defaultSequence);
            var text = subtitle.formattedText != null ? subtitle.formattedText.text : string.Empty;
            float end = Mathf.Max(settings.subtitleSettings.minSubtitleSeconds, text.Length / Mathf.Max(1f, settings.subtitleSettings.subtitleCharsPerSecond));
            return sequence.Replace("{{end}}", end.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        static Transform Transform(CharacterInfo info) { return info != null ? info.transform : null; }

        void OnSequenceFinished()
        {
            if (!_subtitlePlaying) return;
            // Only the Never mode lets the end of the sequence move to the next line here; every
            // other mode waits for OnContinue. The Dialogue System differs: its Optional modes
            // also advance when the sequence ends.
            if (_owner.displaySettings.subtitleSettings.continueButton == DisplaySettings.SubtitleSettings.ContinueButtonMode.Never) FinishSubtitle();
        }

        void OnContinue()
        {
            if (IsActive && _subtitlePlaying) FinishSubtitle();
        }

        void FinishSubtitle()
        {
            _subtitlePlaying = false;
            var state = CurrentState;
            if (_sequencer.IsPlaying) _sequencer.Stop();
            if (_ui != null) _ui.HideSubtitle(state.subtitle);
            if (!IsActive) return;
            if (state.HasNPCResponse) GotoState(_model.GetState(state.FirstNPCResponse.destinationEntry));
            else if (state.HasPCResponses)
            {
                if (state.pcResponses.Length == 1 && !_owner.displaySettings.inputSettings.alwaysForceResponseMenu)
                    GotoState(_model.GetState(state.pcResponses[0].destinationEntry));
                else
                {
                    _waitingForResponse = true;
                    if (_ui != null) _ui.ShowResponses(state.subtitle, state.pcResponses, 0);
                }
            }
            else Close();
        }

        void OnSelectedResponse(Response response)
        {
            if (!IsActive || !_waitingForResponse || response == null) return;
            _waitingForResponse = false;
            if (_ui != null) _ui.HideResponses();
            GotoState(_model.GetState(response.destinationEntry));
        }

        public void Close()
        {
            if (!IsActive) return;
            IsActive = false;
            _subtitlePlaying = false;
            _sequencer.FinishedSequenceHandler -= OnSequenceFinished;
            if (_ui != null)
            {
                _ui.ContinueHandler -= OnContinue;
                _ui.SelectedResponseHandler -= OnSelectedResponse;
                _ui.Close();
            }
            _sequencer.StopAndDestroyWhenDone();
            _owner.OnConversationEnded(this);
            Inform("OnConversationEnd");
        }

        /// <summary>Sends a message (with the other participant) to the actor, the conversant and the Dialogue Manager.</summary>
        void Inform(string message)
        {
            var actor = Transform(_model.GetCharacterInfo(_model.Conversation.ActorID)) ?? _model.Actor;
            var conversant = Transform(_model.GetCharacterInfo(_model.Conversation.ConversantID)) ?? _model.Conversant;
            var manager = _owner.transform;
            if (actor != null) actor.BroadcastMessage(message, conversant ?? manager, SendMessageOptions.DontRequireReceiver);
            if (conversant != null && conversant != actor) conversant.BroadcastMessage(message, actor ?? manager, SendMessageOptions.DontRequireReceiver);
            manager.BroadcastMessage(message, actor ?? manager, SendMessageOptions.DontRequireReceiver);
        }

        void InformLine(Subtitle subtitle)
        {
            var speaker = Transform(subtitle.speakerInfo);
            var listener = Transform(subtitle.listenerInfo);
            if (speaker != null) speaker.BroadcastMessage("OnConversationLine", subtitle, SendMessageOptions.DontRequireReceiver);
            if (listener != null && listener != speaker) listener.BroadcastMessage("OnConversationLine", subtitle, SendMessageOptions.DontRequireReceiver);
            _owner.transform.BroadcastMessage("OnConversationLine", subtitle, SendMessageOptions.DontRequireReceiver);
        }
    }
}
