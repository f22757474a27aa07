/*
 * Drives an in-game debug panel that reads and edits Dialogue System Lua data: chapter variables,
 * the player character, per-character actor fields and quest-style event states. Initialize caches
 * TextMeshPro labels found by child name, Bind wires each control to a handler, and OnActive fills
 * the widgets from Lua. The selected character's name lives in the _textChar label and serves as
 * the actor key for the per-character reads and writes. The event name lives in the _textEvent
 * label, built from a kind toggle plus a typed number, and keys the quest-field reads and writes.
 * Edits go into Lua directly or through Lua functions, then are announced with Publish as commands
 * or DialogueDataChangedFromDebugEvent.
 */
using PixelCrushers.DialogueSystem;
using System.Text.RegularExpressions;
using uFrame.MVVM.Bindings;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class DialogueDebugUIView : DialogueDebugUIViewBase
    {
        /// <summary>
        /// Filled by the uFrame container with the instance registered under the "GameManager"
        /// name.
        /// </summary>
        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel gameManager;

        /// <summary>
        /// Holds the child label named TextLevel, which Initialize looks up by that exact name.
        /// </summary>
        public Transform pnlLevel;
        
        public Transform pnlCurChapter;
        public InputField inputCurChapter;

        public Transform pnlLastCompletedChapterByStoreOrder;
        public InputField inputLastCompletedChapterByStoreOrder;

        public Transform pnlPlayerChar;
        public Button btnLeftPlayerChar;
        public Button btnRightPlayerChar;
        
        /// <summary>
        /// Parent of the TextChar label, whose text is the actor name being inspected rather than a
        /// display-only value.
        /// </summary>
        public Transform pnlChar;
        public Button btnLeftChar;
        public Button btnRightChar;

        public Transform pnlStatus;
        public InputField inputStatus;

        public Transform pnlIsPlayer;
        public Toggle toggleIsPlayer;

        public Transform pnlIsUnlocked;
        public Toggle toggleIsUnlocked;

        /// <summary>
        /// Its children line up by index with toggleItemContainer, and SetItem needs at least
        /// MMDefine.MAX_ITEM children in both.
        /// </summary>
        public Transform pnlItemContainer;
        public Toggle[] toggleItemContainer;

        private TMPro.TextMeshProUGUI _textLevel;
        private TMPro.TextMeshProUGUI _textPlayerChar;
        private TMPro.TextMeshProUGUI _textChar;
        private TMPro.TextMeshProUGUI _textStatus;
        private TMPro.TextMeshProUGUI _textItem;

        public Toggle toggleQuest;
        public Toggle toggleDirection;
        public Toggle toggleMinigame;

        public InputField inputEvent;
        /// <summary>
        /// Parent of both the TextEvent and TextEventState labels, so both must stay direct
        /// children under those names.
        /// </summary>
        public Transform pnlEventState;
        public Toggle toggleIsEventUnlocked;
        public Button btnLeftEventState;
        public Button btnRightEventState;

        /// <summary>
        /// Its children are entry panels found by position in SetQuestEntry and by the name
        /// "PnlEntry_N" in the state setters, so the two schemes must agree: child 0 is PnlEntry_1.
        /// </summary>
        public Transform pnlEventEntryContainer;
        /// <summary>
        /// Element i drives quest entry i + 1, because entries are numbered from 1.
        /// </summary>
        public LeftRightButton[] btnEventEntryStateContainer;
       
        private TMPro.TextMeshProUGUI _textEvent;
        private TMPro.TextMeshProUGUI _textEventState;

        /// <summary>
        /// The last text typed into inputEvent, kept so switching the Quest/Direction/Minigame
        /// toggles can rebuild the event name without retyping.
        /// </summary>
        private string _curEventNum;

        // Bind every button/toggle/input
        public override void Bind()
        {
            // Runs the base binding first, then attaches handlers. Input fields react on end of
            // edit, not on every keystroke.
            base.Bind();

            // InputField
            inputCurChapter.onEndEdit.AddListener(OnInputCurChapterEndEdit);
            inputLastCompletedChapterByStoreOrder.onEndEdit.AddListener(OnInputLastCompletedChapterByStoryOrderEndEdit);

            this.BindButtonToHandler(btnLeftPlayerChar, OnLeftPlayerCharBtnClicked);
            this.BindButtonToHandler(btnRightPlayerChar, OnRightPlayerCharBtnClicked);

            this.BindButtonToHandler(btnLeftChar, OnLeftCharBtnClicked);
            this.BindButtonToHandler(btnRightChar, OnRightCharBtnClicked);

            inputStatus.onEndEdit.AddListener(OnInputStatusEndEdit);

            this.BindToggleToHandler(toggleIsPlayer, OnIsPlayerToggleSelected);
            this.BindToggleToHandler(toggleIsUnlocked, OnIsUnlockedToggleSelected);

            // loop
            for (int i = 0; i < toggleItemContainer.Length; i++) {
                // The loop variable is shared by all iterations of a C# for loop, so without this
                // per-iteration copy every lambda would see the final value of i.
                int tmpIndex = i;
                this.BindToggleToHandler(toggleItemContainer[i], value => OnItemToggleClick(tmpIndex, value));
            }

            this.BindToggleToHandler(toggleQuest, OnToggleQuestSelected);
            this.BindToggleToHandler(toggleDirection, OnToggleDirectionSelected);
            this.BindToggleToHandler(toggleMinigame, OnToggleMinigameSelected);

            // InputField
            inputEvent.onEndEdit.AddListener(OnInputEventEndEdit);

            // Toggle
            this.BindToggleToHandler(toggleIsEventUnlocked, OnIsEventUnlockedToggleSelected);

            this.BindButtonToHandler(btnLeftEventState, OnLeftEventStateBtnClick);
            this.BindButtonToHandler(btnRightEventState, OnRightEventStateBtnClick);

            // loop
            for (int i = 0; i < btnEventEntryStateContainer.Length; i++) {
                // Same per-iteration copy as above. Button i reports index i, and the handlers add
                // 1 to reach the entry number.
                int tmpIndex = i;
                this.BindButtonToHandler(btnEventEntryStateContainer[i].btnLeft, () => OnLeftEventEntryStateBtnClick(tmpIndex));
                this.BindButtonToHandler(btnEventEntryStateContainer[i].btnRight, () => OnRightEventEntryStateBtnClick(tmpIndex));
            }
        }

        protected override void Initialize()
        {
            // Labels are resolved once here by child name. A renamed child makes Find return null,
            // and GetComponent then throws.
            base.Initialize();

            // Text
            _textLevel = pnlLevel.Find("TextLevel").GetComponent<TMPro.TextMeshProUGUI>();
            _textPlayerChar = pnlPlayerChar.Find("TextPlayerChar").GetComponent<TMPro.TextMeshProUGUI>();
            _textChar = pnlChar.Find("TextChar").GetComponent<TMPro.TextMeshProUGUI>();
            _textEvent = pnlEventState.Find("TextEvent").GetComponent<TMPro.TextMeshProUGUI>();
            _textEventState = pnlEventState.Find("TextEventState").GetComponent<TMPro.TextMeshProUGUI>();
        }

        protected override void OnActive()
        {
            // Refills every widget each time the view becomes active, so it shows the current Lua
            // state rather than stale values.
            SetDialogueDebugUIData();
        }
        #region SetDialogueDebugUIData

        private void SetDialogueDebugUIData()
        {
            Debug.Log("[DebugUI - SetDialogueDebugUIData]");

            // Character fields are read after SetChar because SetStatus, SetIsPlayer and
            // SetIsUnlocked key their lookups on _textChar.text.
            SetLevel();
            SetCurChapter();
            SetLastCompletedChapterByStoryOrder();

            // about Character
            SetPlayerChar();
            SetChar();
            SetStatus();
            SetIsPlayer();
            SetIsUnlocked();

            // about Event
            SetQuestEntry();
        }

        private void SetLevel()
        {
            _textLevel.text = DialogueLua.GetVariable("CurLevelName").AsString;
        }

        private void SetCurChapter()
        {
            inputCurChapter.text = DialogueLua.GetVariable("CurChapter").AsString;
        }

        private void SetLastCompletedChapterByStoryOrder()
        {
            inputLastCompletedChapterByStoreOrder.text = DialogueLua.GetVariable("LastCompletedChapterByStoryOrder").AsString;
        }

        private void SetPlayerChar()
        {
            // Reads the PlayerCharacter field of the actor named "Player" and shows it as text.
            // The player-character buttons later parse this text back into a PlayableCharacter.
            _textPlayerChar.text = DialogueLua.GetActorField("Player", "PlayerCharacter").AsString;
        }
        private void SetChar()
        {
            // Starts the inspected character at the same value as the player character. The left
            // and right character buttons then change it independently.
            _textChar.text = DialogueLua.GetActorField("Player", "PlayerCharacter").AsString;
        }

        private void SetStatus()
        {
            Debug.Log("char : " + _textChar.text);
            // Status is read as an integer, so a missing or non-numeric field shows up as the
            // Lua-to-int result rather than text.
            inputStatus.text = DialogueLua.GetActorField(_textChar.text, "Status").AsInt.ToString();
        }

        private void SetIsPlayer()
        {
            toggleIsPlayer.SetValue(DialogueLua.GetActorField(_textChar.text, "IsPlayer").AsBool);
        }

        private void SetIsUnlocked()
        {
            toggleIsUnlocked.SetValue(DialogueLua.GetActorField(_textChar.text, "IsUnlocked").AsBool);
        }

        private void SetItem()
        {
            Debug.Log("[DebugUI - SetItem]");

            // For each item slot 0..MAX_ITEM-1, the slot's panel is shown only when the
            // character's actor in the master database has an Item_i field. The toggle is then set
            // from the live Lua value. For example, if only Item_0 and Item_2 exist, children 0
            // and 2 are shown and child 1 is hidden with its toggle left untouched.
            for (int i = 0; i < MMDefine.MAX_ITEM; i++) {
                Debug.Log("index : " + i);
                Transform itemNum = pnlItemContainer.GetChild(i);

                if (DialogueManager.MasterDatabase.GetActor(_textChar.text).IsFieldAssigned("Item_" + i)) {
                    Debug.Log("true");
                    itemNum.gameObject.SetActive(true);
                    toggleItemContainer[i].SetValue(DialogueLua.GetActorField(_textChar.text, "Item_" + i).AsBool);
                } else {
                    Debug.Log("false");
                    itemNum.gameObject.SetActive(false);
                }
            }
        }

        private void SetIsEventUnlocked()
        {
            // Reads the IsEventUnlocked field of the quest named by _textEvent and mirrors it on
            // the toggle.
            bool value = DialogueLua.GetQuestField(_textEvent.text, "IsEventUnlocked").AsBool;
            toggleIsEventUnlocked.SetValue(value);
        }

        /// <summary>
        /// Rebuilds the entry panels for the current event: shows one panel per quest entry, labels
        /// each with its Entry_N_State field, and hides the rest. With 3 entries and 5 panels,
        /// panels 0-2 show Entry_1_State to Entry_3_State and panels 3-4 are hidden.
        /// </summary>
        private void SetQuestEntry() {
            Debug.Log("textEvent : " + _textEvent.text);
            // IsEventUnlocked
            SetIsEventUnlocked();

            int questEntryCount = QuestLog.GetQuestEntryCount(_textEvent.text);
            Debug.Log("questEntryCount : " + questEntryCount);

            // ToggleContainer
            for (int i = 1; i <= pnlEventEntryContainer.childCount; i++) {
                // The loop counts entries from 1 while child indices start at 0, hence i - 1.
                Transform pnlEventEntryState = pnlEventEntryContainer.GetChild(i - 1);

                if (i <= questEntryCount) {
                    pnlEventEntryState.gameObject.SetActive(true);
                    pnlEventEntryState.Find("TextEventEntryState").GetComponent<TMPro.TextMeshProUGUI>().text =
                        DialogueLua.GetQuestField(_textEvent.text, "Entry_" + i + "_State").AsString;
                } else {
                    pnlEventEntryState.gameObject.SetActive(false);
                }
            }

            // The event-state label and buttons are refreshed only when the event has entries, so
            // an event with none leaves them as they were.
            if (questEntryCount != 0) {
                RefreshEventState();
            }
        }
        #endregion

        #region Handler
        private void OnInputCurChapterEndEdit(string curChapterStr)
        {
            Debug.Log("OnInputCurChapterEndEdit:" + curChapterStr);

            // Non-numeric input is ignored. Numbers are clamped to -1..5, so "7" becomes 5 and
            // "-3" becomes -1 before the chapter change is published.
            int curChapterNum;
            if (!int.TryParse(curChapterStr, out curChapterNum)) {
                return;
            }

            if (curChapterNum >= 5) {
                curChapterNum = 5;
            } else if (curChapterNum < -1) {
                curChapterNum = -1;
            }

            Publish(new ChangeChapterCommand() { Chapter = curChapterNum });
            // Re-reads LastCompletedChapterByStoryOrder after publishing, so that field shows the
            // variable's value at that point.
            SetLastCompletedChapterByStoryOrder();
        }

        private void OnInputLastCompletedChapterByStoryOrderEndEdit(string lastCompletedChapterByStoryOrderStr)
        {
            Debug.Log("OnInputLastCompletedChapterByStoryOrderEndEdit:" + lastCompletedChapterByStoryOrderStr);

            int lastCompletedChapterByStoryOrderNum;
            // Writes the parsed value straight into the Lua variable with no range check and no
            // event. Unparsable text is ignored.
            if (!int.TryParse(lastCompletedChapterByStoryOrderStr, out lastCompletedChapterByStoryOrderNum)) {
                return;
            }
            DialogueLua.SetVariable("LastCompletedChapterByStoryOrder", lastCompletedChapterByStoryOrderNum);
        }

        private void OnLeftPlayerCharBtnClicked()
        {
            Debug.Log("OnLeftPlayerCharBtnClick");
            // The current label text is parsed back into a PlayableCharacter, and its integer
            // value is used as an index into the enum's names.
            var playerCharNum = (int)_textPlayerChar.text.ConvertStringToEnum<PlayableCharacter>();
            Debug.Log("playerCharNum : " + playerCharNum);

            playerCharNum--;
            // Steps back and wraps to the last name when reaching 0, so index 0 is never chosen.
            // With 4 names, index 1 goes to 3, and index 3 goes to 2.
            if (playerCharNum <= 0) {
                playerCharNum = System.Enum.GetNames(typeof(PlayableCharacter)).Length - 1;
            }

            _textPlayerChar.text = System.Enum.GetNames(typeof(PlayableCharacter))[playerCharNum];

            // The new character is both published as a command and written into the Player actor's
            // PlayerCharacter field.
            var command = new SetPlayerCharacterCommand();
            command.PlayerCharacter = _textPlayerChar.text.ConvertStringToEnum<PlayableCharacter>();
            Publish(command);
            DialogueLua.SetActorField("Player", "PlayerCharacter", _textPlayerChar.text);
        }

        private void OnRightPlayerCharBtnClicked()
        {
            Debug.Log("OnRightPlayerCharBtnClick");
            var playerCharNum = (int)_textPlayerChar.text.ConvertStringToEnum<PlayableCharacter>();
            Debug.Log("playerCharNum : " + playerCharNum);

            playerCharNum++;
            // Steps forward and wraps past the last name to index 1, skipping index 0 just as the
            // left button does. With 4 names, index 3 goes to 1.
            if (playerCharNum >= System.Enum.GetNames(typeof(PlayableCharacter)).Length) {
                playerCharNum = 1;
            }

            _textPlayerChar.text = System.Enum.GetNames(typeof(PlayableCharacter))[playerCharNum];

            var command = new SetPlayerCharacterCommand();
            command.PlayerCharacter = _textPlayerChar.text.ConvertStringToEnum<PlayableCharacter>();
            Publish(command);
            DialogueLua.SetActorField("Player", "PlayerCharacter", _textPlayerChar.text);
        }

        private void OnLeftCharBtnClicked()
        {
            Debug.Log("OnLeftCharBtnClick");
            // Changes only which character is being inspected. Nothing is written to Lua here.
            var charNum = (int)_textChar.text.ConvertStringToEnum<PlayableCharacter>();

            charNum--;
            if (charNum <= 0) {
                charNum = System.Enum.GetNames(typeof(PlayableCharacter)).Length - 1;
            }

            _textChar.text = System.Enum.GetNames(typeof(PlayableCharacter))[charNum];
            Debug.Log("_textChar.text : " + _textChar.text);
            // Reloads every per-character widget for the new name, because each of them reads the
            // actor keyed by _textChar.text.
            SetStatus();
            SetItem();
            SetIsPlayer();
            SetIsUnlocked();
        }

        private void OnRightCharBtnClicked()
        {
            Debug.Log("OnRightCharBtnClick");

            // Same cycling as the left button in the other direction: it wraps from the last index
            // to 1.
            var charNum = (int)_textChar.text.ConvertStringToEnum<PlayableCharacter>();

            charNum++;
            if (charNum >= System.Enum.GetNames(typeof(PlayableCharacter)).Length) {
                charNum = 1;
            }

            _textChar.text = System.Enum.GetNames(typeof(PlayableCharacter))[charNum];
            Debug.Log("_textChar.text : " + _textChar.text);
            SetStatus();
            SetItem();
            SetIsPlayer();
            SetIsUnlocked();
        }


        private void OnInputStatusEndEdit(string statusNumStr)
        {
            Debug.Log("OnInputStatusEndEdit:" + statusNumStr);

            int statusNum;
            // Unparsable input is ignored and negative values become 0, so "-2" is sent as 0.
            if (!int.TryParse(statusNumStr, out statusNum)) {
                return;
            }
            if (statusNum < 0) {
                statusNum = 0;
            }

            // The Lua call quotes the object type and character name as string literals. For a
            // character named X with status 3, it runs return SetObjectStatus("Character", "X",
            // 3).
            string luaCode = string.Format("return SetObjectStatus({0}, {1}, {2})",
                                    $"\"{ObjectType.Character.ToString()}\"",
                                    $"\"{_textChar.text}\"", statusNum);
            Lua.Run(luaCode);

            {
                // Announces an Actor-type change after the Lua call has run.
                var eventArgs = new DialogueDataChangedFromDebugEvent();
                eventArgs.DialogueDataType = DialogueDataType.Actor;
                Publish(eventArgs);
            }
        }

        private void OnIsPlayerToggleSelected(bool value)
        {
            Debug.Log("[OnIsPlayerToggleClick] " + value.ToString().ToLower());
            toggleIsPlayer.isOn = value;

            // The bool is lower-cased so it reads as a Lua true or false literal, for example
            // return SetFellow("X", true).
            string luaExpression = string.Format("return SetFellow({0}, {1})",
                                                   $"\"{_textChar.text}\"",
                                                   value.ToString().ToLower());
            Debug.Log("luaExpression : " + luaExpression);
            Lua.Run(luaExpression);

            // Event
            var eventArgs = new DialogueDataChangedFromDebugEvent();
            eventArgs.DialogueDataType = DialogueDataType.Actor;
            Publish(eventArgs);
        }

        private void OnIsUnlockedToggleSelected(bool value)
        {
            Debug.Log("[OnIsUnlockedToggleClick] " + value.ToString().ToLower());
            toggleIsUnlocked.isOn = value;

            // Same pattern as SetFellow, but it calls the Lua function SetCharacterUnlocked for
            // the selected character.
            string luaExpression = string.Format("return SetCharacterUnlocked({0}, {1})",
                                                   $"\"{_textChar.text}\"",
                                                   value.ToString().ToLower());
            Debug.Log("luaExpression : " + luaExpression);
            Lua.Run(luaExpression);

            // Event
            var eventArgs = new DialogueDataChangedFromDebugEvent();
            eventArgs.DialogueDataType = DialogueDataType.Actor;
            Publish(eventArgs);
        }

        private void OnItemToggleClick(int index, bool value)
        {
            Debug.Log("[OnItemToggleClick]");
            Debug.LogFormat("Index : {0}, Value : {1}", index, value.ToString().ToLower());
            toggleItemContainer[index].isOn = value;

            // Runs SetEquip with the character, the slot index and a Lua bool, then also writes
            // the matching Item_N actor field directly.
            string luaExpression = string.Format("return SetEquip({0}, {1}, {2})",
                                                   $"\"{_textChar.text}\"",
                                                   index, value.ToString().ToLower());
            Lua.Run(luaExpression);

            DialogueLua.SetActorField(_textChar.text, "Item_" + index, value);
        }

        private void OnIsEventUnlockedToggleSelected(bool value)
        {
            Debug.Log("[OnIsEventUnlockedToggleSelected] " + value.ToString().ToLower());

            // Changes are applied only when the event name ends with an underscore followed by
            // digits. "Quest_12" passes, but "Quest_" (no number typed) and "Quest_3a" do not, and
            // leave the toggle and data unchanged.
            Match match = Regex.Match(_textEvent.text, @"_\d{1,}$");
            if (match.Success) {
                toggleIsEventUnlocked.isOn = value;
                DialogueLua.SetQuestField(_textEvent.text, "IsEventUnlocked", value);

                DialogueDataChangedFromDebugEvent eventArgs = new DialogueDataChangedFromDebugEvent();
                eventArgs.DialogueDataType = DialogueDataType.Event;
                eventArgs.EventDetailInfo = new EventDetailInfo(_textEvent.text);

                Publish(eventArgs);
            }
        }

        private void OnToggleQuestSelected(bool value)
        {
            // Each kind toggle re-runs the event lookup with the last typed number, so turning
            // Direction on after typing 3 rebuilds the name as Direction_3.
            OnInputEventEndEdit(_curEventNum);
        }

        private void OnToggleDirectionSelected(bool value)
        {
            OnInputEventEndEdit(_curEventNum);
        }

        private void OnToggleMinigameSelected(bool value)
        {
            OnInputEventEndEdit(_curEventNum);
        }

        private void OnInputEventEndEdit(string input)
        {
            // The name prefix follows the first toggle that is on, checked in the order Quest,
            // Direction, Minigame. If none is on, _textEvent keeps its previous text.
            _curEventNum = input;

            if (toggleQuest.isOn) {
                _textEvent.text = "Quest_" + input;
            }

            else if (toggleDirection.isOn) {
                _textEvent.text = "Direction_" + input;
            }
            else if (toggleMinigame.isOn) {
                _textEvent.text = "Minigame_" + input;
            }
            // Shows the quest's State field as text, then rebuilds the entry panels for the new
            // name.
            _textEventState.text = DialogueLua.GetQuestField(_textEvent.text, "State").AsString;

            // _The number of event entry
            SetQuestEntry();
        }

        private void OnLeftEventStateBtnClick()
        {
            // An empty State string means there is no usable State for this name, so the click
            // does nothing.
            string eventStateStr = DialogueLua.GetQuestField(_textEvent.text, "State").AsString;
            if (string.IsNullOrEmpty(eventStateStr)) {
                return;
            }

            int eventStateToInt = (int)eventStateStr.ConvertStringToEnum<EventState>();

            // EventState has two values, so stepping left either way flips them: success (1)
            // becomes 0, and unassigned (0) becomes -1, which wraps to 1.
            eventStateToInt--;
            if (eventStateToInt < 0) {
                eventStateToInt = System.Enum.GetNames(typeof(EventState)).Length - 1;
            }
            SetEventState(eventStateToInt);
        }

        private void OnRightEventStateBtnClick()
        {
            string eventStateStr = DialogueLua.GetQuestField(_textEvent.text, "State").AsString;
            if (string.IsNullOrEmpty(eventStateStr)) {
                return;
            }

            int eventStateToInt = (int)eventStateStr.ConvertStringToEnum<EventState>();

            // Stepping right also flips the two values: 0 becomes 1, and 1 becomes 2, which wraps
            // to 0.
            eventStateToInt++;
            if (eventStateToInt >= System.Enum.GetNames(typeof(EventState)).Length) {
                eventStateToInt = 0;
            }
            SetEventState(eventStateToInt);

        }

        // Set Event State(unassigned or success)
        private void SetEventState(int eventStateToInt)
        {
            // The chosen EventState name is turned into a Dialogue System QuestState, and every
            // entry of the event is set to that state with its label updated. The last argument,
            // true, is passed to SetEventEntryState.
            string stateStr = System.Enum.GetNames(typeof(EventState))[eventStateToInt];
            QuestState state = QuestLog.StringToState(stateStr);
            EventDetailInfo eventDetailInfo = new EventDetailInfo(_textEvent.text);

            _textEventState.text = state.ToString();
            for (int i = 1; i <= eventDetailInfo.EntrySize; i++) {
                eventDetailInfo.SetEventEntryState(i, state,true);
                
                pnlEventEntryContainer.Find(
                    "PnlEntry_" + i + "/TextEventEntryState")
                    .GetComponent<TMPro.TextMeshProUGUI>().text = stateStr;
            }
            // Once the event reads as Success, the entry number is moved to the last entry, so
            // SetEventVariable checks the final entry's state.
            if (eventDetailInfo.GetEventState() == QuestState.Success) {
                eventDetailInfo.SetEntryNum(eventDetailInfo.EntrySize);
            }

            Debug.Log("TextQuest : " + _textEvent.text);
            // Variables are updated before publishing, so listeners see them already set.
            SetEventVariable(eventDetailInfo);

            DialogueDataChangedFromDebugEvent eventArgs = new DialogueDataChangedFromDebugEvent();
            eventArgs.DialogueDataType = DialogueDataType.Event;
            eventArgs.EventDetailInfo = eventDetailInfo;
            Publish(eventArgs);

            // Only Quest and Direction events get a refresh command. Minigame events get only the
            // change event above.
            if (toggleQuest.isOn) {
                RefreshQuestCommand refreshQuestCommand = new RefreshQuestCommand();
                refreshQuestCommand.Argument = eventDetailInfo;
                Publish(refreshQuestCommand);
            }
            else if (toggleDirection.isOn) {
                RefreshDirectionCommand refreshDirectionCommand = new RefreshDirectionCommand();
                refreshDirectionCommand.Argument = eventDetailInfo;
                Publish(refreshDirectionCommand);
            }
        }

        /// <summary>
        /// The two states the debug buttons cycle through. Their names are passed to
        /// QuestLog.StringToState, so they must stay lower-case state names.
        /// </summary>
        public enum EventState
        {
            unassigned, success
        };

        /// <summary>
        /// Serializable so the button pairs can be assigned in the Inspector as an array.
        /// </summary>
        [System.Serializable]
        public struct LeftRightButton
        {
            public Button btnLeft;
            public Button btnRight;
        }

        // Left/Right Button
        private void OnLeftEventEntryStateBtnClick(int index)
        {
            // index is the 0-based button position, and num is the 1-based entry it controls. The
            // entry's current state name is flipped to the other EventState value, using the same
            // wrap as the event-level buttons.
            Debug.Log("OnLeftQuestEntryStateBtn : " + index);

            int num = index + 1;
            string eventEntryStateStr
                = DialogueLua.GetQuestField(_textEvent.text, "Entry_" + num + "_State").AsString;
            int eventEntryStateToInt = (int)eventEntryStateStr.ConvertStringToEnum<EventState>();

            eventEntryStateToInt--;
            if (eventEntryStateToInt < 0) {
                eventEntryStateToInt = System.Enum.GetNames(typeof(EventState)).Length - 1;
            }

            SetEventEntryState(num, eventEntryStateToInt);
        }

        private void OnRightEventEntryStateBtnClick(int index)
        {
            // Same as the left entry button, but stepping forward. With two states, both buttons
            // flip the entry.
            int num = index + 1;
            string eventEntryStateStr
                = DialogueLua.GetQuestField(_textEvent.text, "Entry_" + num + "_State").AsString;
            int eventEntryStateToInt = (int)eventEntryStateStr.ConvertStringToEnum<EventState>();

            eventEntryStateToInt++;
            if (eventEntryStateToInt >= System.Enum.GetNames(typeof(EventState)).Length) {
                eventEntryStateToInt = 0;
            }

            SetEventEntryState(num, eventEntryStateToInt);

        }

        // Set Event Entry State(unassigned or success)
        private void SetEventEntryState(int entryNum, int eventEntryStateToInt)
        {
            // Sets a single entry's state, records it as the current entry number, and updates its
            // label.
            string eventStateStr = System.Enum.GetNames(typeof(EventState))[eventEntryStateToInt];
            QuestState eventState = QuestLog.StringToState(eventStateStr);
            EventDetailInfo eventDetailInfo = new EventDetailInfo(_textEvent.text);
            pnlEventEntryContainer.Find("PnlEntry_" + entryNum + "/TextEventEntryState")
                .GetComponent<TMPro.TextMeshProUGUI>().text = eventState.ToString();

            eventDetailInfo.SetEventEntryState(entryNum, eventState, true);
            eventDetailInfo.SetEntryNum(entryNum);
            // RefreshEventState must run before the commands below, because they read
            // _textEventState.text, which it has just refreshed.
            RefreshEventState();

            SetEventVariable(eventDetailInfo);

            if (toggleQuest.isOn) {
                RefreshQuestCommand refreshQuestCommand = new RefreshQuestCommand();
                // A command argument of null is sent while the event as a whole is still
                // unassigned. Otherwise the updated event info is sent.
                refreshQuestCommand.Argument = string.Equals(_textEventState.text, "unassigned") ?
                    null :
                    eventDetailInfo;
                Publish(refreshQuestCommand);
            }
            else if (toggleDirection.isOn) {
                RefreshDirectionCommand refreshDirectionCommand = new RefreshDirectionCommand();
                refreshDirectionCommand.Argument = string.Equals(_textEventState.text, "unassigned") ?
                    null :
                    eventDetailInfo;
                Publish(refreshDirectionCommand);
            }

            #region Publish EventArgs
            // This change event is published only in development builds, unlike in SetEventState,
            // which always publishes it.
            if (Debug.isDebugBuild) {
                DialogueDataChangedFromDebugEvent eventArgs = new DialogueDataChangedFromDebugEvent();
                eventArgs.DialogueDataType = DialogueDataType.Event;
                eventArgs.EventDetailInfo = eventDetailInfo;
                Publish(eventArgs);
            }
            #endregion
        }

        private void SetEventVariable(EventDetailInfo eventDetailInfo) {
            // Acts only when the event is not Unassigned and the entry at EntryNum is Success.
            // Quest events record the last completed quest names and clear five quest fields on
            // the main name. Direction events record only the two names. Other kinds change
            // nothing.
            if(eventDetailInfo.GetEventState() != QuestState.Unassigned) {
                if (eventDetailInfo.GetEventEntryState(eventDetailInfo.EntryNum) == QuestState.Success) {
                    if (eventDetailInfo.EventType == EventType.Quest) {
                        DialogueLua.SetVariable("LastCompletedQuestMainName", eventDetailInfo.MainName);
                        DialogueLua.SetVariable("LastCompletedQuestFullName", eventDetailInfo.FullName);
                        
                        DialogueLua.SetQuestField(eventDetailInfo.MainName, "LastSceneName", null);
                        DialogueLua.SetQuestField(eventDetailInfo.MainName, "LastPlayerCharacter", null);
                        DialogueLua.SetQuestField(eventDetailInfo.MainName, "LastPlayerPosition", null);
                        DialogueLua.SetQuestField(eventDetailInfo.MainName, "LastEventFullNameJustCompleted", null);
                        DialogueLua.SetQuestField(eventDetailInfo.MainName, "LastEventMusicPlayPoint", null);
                    }
                    else if (eventDetailInfo.EventType == EventType.Direction) {
                        DialogueLua.SetVariable("LastCompletedDirectionMainName", eventDetailInfo.MainName);
                        DialogueLua.SetVariable("LastCompletedDirectionFullName", eventDetailInfo.FullName);
                    }
                }
            }
        }

        // Enable/Disable Event State Button
        private void RefreshEventState()
        {
            // Maps the event's QuestState to the label: Unassigned and Success show their
            // EventState names and enable both state buttons. Any other state shows "active" and
            // disables them.
            EventDetailInfo eventDetailInfo = new EventDetailInfo(_textEvent.text);
            if (eventDetailInfo.GetEventState() == QuestState.Unassigned) {
                _textEventState.text = EventState.unassigned.ToString();

                btnLeftEventState.interactable = true;
                btnRightEventState.interactable = true;
            }
            else if (eventDetailInfo.GetEventState() == QuestState.Success) {
                _textEventState.text = EventState.success.ToString();

                btnLeftEventState.interactable = true;
                btnRightEventState.interactable = true;
            }
            else {
                _textEventState.text = "active";

                // active : State만으로 quest/direction를 실행시키는 방식의 Quest/Direction에 사용
                // ex) Quest_3, Quest_NPC_7
                btnLeftEventState.interactable = false;
                btnRightEventState.interactable = false;
            }
        }
        #endregion
    }
}
