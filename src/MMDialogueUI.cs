/*
 * Extends the Dialogue System's TextMeshPro dialogue UI into a conversation screen with PC, NPC
 * and narration panels, emotion portraits, item pop-ups, a two-layer background and a playback
 * speed button. Awake caches child objects by fixed hierarchy paths and registers this object as
 * the controller's dialogue UI. Start subscribes to event aggregator commands that route to the
 * private helpers. Each ShowSubtitle runs its setup steps in a fixed order before the base class
 * shows the line, and a hooked sequencer decides when a line may advance. Portrait sprite keys are
 * cached per side and reused by the emotion, shake and face methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Firebase.Analytics;
using uFrame.Kernel;
using GameDataEditor;
using Welravia;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MMDialogueUI : PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProDialogueUI
{
    /// <summary>
    /// Prepended to a background name to form the GDE key, so "Rain" is looked up as
    /// "PortraitBackground_Rain".
    /// </summary>
    private const string _GDE_PORTRAIT_BACKGROUND_PREFIX = "PortraitBackground_";
    /// <summary>
    /// Prepended to the item name in ShowDialogueItem to form the GDEDialogueItemData key.
    /// </summary>
    private const string _GDE_DIALOGUE_ITEM_PREFIX = "DialogueItem_";

    // DialoguePlaceHolder
    private DialogueSystemController _dialogueSystemController;
    /// <summary>
    /// Sequencer hooked in SetupDefaultSetting. It is null before the first subtitle and again
    /// after Close, which makes the next subtitle hook a sequencer afresh.
    /// </summary>
    private Sequencer _curSequencer;
    /// <summary>
    /// Latest subtitle passed to ShowSubtitle. OnFinishedSequenceHandler reads it when a sequence
    /// ends.
    /// </summary>
    private Subtitle _curSubtitle;

    private Transform _pcPanel;
    private Transform _npcPanel;
    private Transform _pc;
    private Transform _npc;
    private Transform _narration;
    private Transform _dialogueItemPanel;
    private Image _dialogueItemImage;

    private TextMeshProUGUI _textPCSubtitle;
    private TextMeshProUGUI _textNPCSubtitle;
    private TextMeshProUGUI _textNarrationSubtitle;

    // 중앙에서 구현하면 안되는 물건
    private Button _npcContinueButton;
    private Button _narrationContinueButton;
    private Transform _narrationBackground;
    private Transform _pcSkip;
    private Transform _npcSkip;
    // 중앙에서 구현하면 안되는 물건

    // 포트레이트 구현
    private Transform _pcPortrait;
    private Transform _npcPortrait;
    private Image _pcPortraitImage;
    private Image _pcPortraitCenterImage;
    private Image _npcPortraitImage;
    private Image _npcPortraitCenterImage;
    /// <summary>
    /// "actor_status" key of the last portrait loaded for each side. An equal key skips the GDE
    /// lookup. ResetPortraitData sets these to empty, which never equals a built key because a
    /// built key always contains "_".
    /// </summary>
    private string _prevPCStatusKey = null;
    private string _prevNPCStatusKey = null;
    /// <summary>
    /// GDE sprite key of the portrait loaded on a status change. The emotion face methods derive
    /// their keys from it. ResetPortraitData leaves it as it is.
    /// </summary>
    private string _prevPCNormalPortraitSpriteKey = null;
    private string _prevNPCNormalPortraitSpriteKey = null;
    // 포트레이트 구현

    // 초상화 배경 구현
    private Transform _pcPortraitBackground;
    private Transform _npcPortraitBackground;
    // 초상화 배경 구현

    // 이름 표시
    private TextMeshProUGUI _textPCName;
    private TextMeshProUGUI _textNPCName;
    // 이름 표시

    // responseMenu Item 선택바 관련
    private Image _responsePortraitImage;
    private TextMeshProUGUI _responseName;
    // responseMenu Item 선택바 관련

    // 배경
    private Image _backImageLayer1;
    private Image _backImageLayer2;
    // 배경

    // 배속
    private Button _timeScaleButton;
    private TextMeshProUGUI _timeScaleText;
    // 배속

    public override void Awake()
    {
        // base.Awake runs first so the base class's dialogue fields, read at the skip icon lookups
        // below, are already set up.
        base.Awake();

        _dialogueSystemController = FindObjectOfType<DialogueSystemController>();
        // Makes this object the controller's dialogue UI, so the Dialogue System sends subtitles
        // and continues here.
        _dialogueSystemController.displaySettings.dialogueUI = this.gameObject;

        // The paths must match the prefab. Transform.Find returns null on a miss, and the chained
        // Find or GetComponent calls would then throw inside Awake.
        _pcPanel = transform.Find("PanelDialogue/PanelPC");
        _npcPanel = transform.Find("PanelDialogue/PanelNPC");
        _pc = _pcPanel.Find("PC");
        _npc = _npcPanel.Find("NPC");
        _narration = _npcPanel.Find("Narration");
        _dialogueItemPanel = transform.Find("PanelDialogue/PanelDialogueItem");
        _dialogueItemImage = _dialogueItemPanel.Find("ImageDialogueItem").GetComponent<Image>();

        _textPCSubtitle = _pc.Find("Subtitle/TextSubtitle").GetComponent<TextMeshProUGUI>();
        _textNPCSubtitle = _npc.Find("Subtitle/TextSubtitle").GetComponent<TextMeshProUGUI>();

        _textPCName = _pc.Find("Subtitle/TextPCName").GetComponent<TextMeshProUGUI>();
        _textNPCName = _npc.Find("Subtitle/TextNPCName").GetComponent<TextMeshProUGUI>();

        // 중앙에서 구현하면 안되는 물건
        _narrationBackground = _narration.Find("Background");
        _textNarrationSubtitle = _narrationBackground.Find("TextBoundary/TextSubtitle").GetComponent<TextMeshProUGUI>();
        _npcContinueButton = _npcPanel.Find("ButtonContinueNPC").GetComponent<Button>();
        _narrationContinueButton = _npcPanel.Find("ButtonContinueNarration").GetComponent<Button>();
        // The skip icons are children of the continue buttons assigned when Awake runs. SetupActor
        // later swaps npcSubtitle.continueButton, but _npcSkip stays bound to the original button.
        _pcSkip = dialogue.pcSubtitle.continueButton.transform.Find("ImgSkip");
        _npcSkip = dialogue.npcSubtitle.continueButton.transform.Find("ImgSkip");
        // 중앙에서 구현하면 안되는 물건

        // 포트레이트 구현
        _pcPortrait = _pc.Find("Portrait");
        _npcPortrait = _npc.Find("Portrait");
        _pcPortraitImage = _pcPortrait.Find("ImagePortrait").GetComponent<Image>();
        _pcPortraitCenterImage = _pcPortrait.Find("ImagePortraitCenter").GetComponent<Image>();
        _npcPortraitImage = _npcPortrait.Find("ImagePortrait").GetComponent<Image>();
        _npcPortraitCenterImage = _npcPortrait.Find("ImagePortraitCenter").GetComponent<Image>();
        // 포트레이트 구현

        // 초상화 배경 구현
        _pcPortraitBackground = _pcPortrait.Find("ImageBackground");
        _npcPortraitBackground = _npcPortrait.Find("ImageBackground");
        // 초상화 배경 구현

        // 응답창 부분
        _responsePortraitImage = transform.Find("PanelDialogue/PanelResponsMenu/ImagePortrait").GetComponent<Image>();
        _responseName = transform.Find("PanelDialogue/PanelResponsMenu/PanelSubtitle/TextName").GetComponent<TextMeshProUGUI>();
        // 응답창 부분

        // 배경
        _backImageLayer1 = transform.Find("PanelDialogue/PnlBackground/Layer1").GetComponent<Image>();
        _backImageLayer2 = transform.Find("PanelDialogue/PnlBackground/Layer2").GetComponent<Image>();
        // Both layers start hidden. SetDialogueBackground treats a null sprite on layer 1 as "no
        // background yet".
        _backImageLayer1.enabled = false;
        _backImageLayer2.enabled = false;
        // 배경

        _timeScaleButton = transform.Find("PanelDialogue/TimeScaleButton").GetComponent<Button>();
        _timeScaleText = _timeScaleButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        // Gameplay mode makes Dialogue System timing follow Unity's scaled time, so the speed
        // button also speeds up sequences.
        DialogueTime.Mode = DialogueTime.TimeMode.Gameplay;
    }

    public override void Start()
    {
        base.Start();
        // Subscriptions and the button listener are added once, after base.Start, and are never
        // removed in this class.
        SubscribeEvent();
        Bind();
    }

    private void SubscribeEvent()
    {
        uFrameKernel.EventAggregator.GetEvent<ShowDialogueItemCommand>().Subscribe(a =>
        {
            // Runs as a coroutine on this behaviour. The command's duration is the hold time
            // between the fades.
            StartCoroutine(ShowDialogueItem(a.dialogueItemName, a.duration));
        });

        uFrameKernel.EventAggregator.GetEvent<OnContinueDialogueCommand>().Subscribe(_ =>
        {
            OnContinue();
        });

        // When a conversation ends or is cancelled, the cached status keys are cleared so the next
        // conversation reloads portraits even if the actor's status is unchanged.
        uFrameKernel.EventAggregator.GetEvent<ConversationEvent>()
            .Where(a => a.State == ConversationEventState.End || a.State == ConversationEventState.Cancel)
            .Subscribe(_ =>
            {
                ResetPortraitData();
            });

        uFrameKernel.EventAggregator.GetEvent<SetDialogueBackgroundCommand>().Subscribe(a =>
        {
            SetDialogueBackground(a);
        });

        uFrameKernel.EventAggregator.GetEvent<ClearDialogueBackgroundCommand>().Subscribe(_ =>
        {
            ClearDialogueBackground();
        });

        uFrameKernel.EventAggregator.GetEvent<StepDialogueBackgroundCommand>().Subscribe(_ =>
        {
            StepDialogueBackground();
        });

        uFrameKernel.EventAggregator.GetEvent<ShakePortraitCommand>().Subscribe(a =>
        {
            ShakePortrait(a);
        });

        uFrameKernel.EventAggregator.GetEvent<MoveNarrationHeightCommand>().Subscribe(a =>
        {
            MoveNarrationHeight(a.height);
        });

        // Both event types route to the SetTimeScaleButton overload that matches their type.
        uFrameKernel.EventAggregator.GetEvent<ConversationEvent>().Subscribe(SetTimeScaleButton);
        uFrameKernel.EventAggregator.GetEvent<GameStatusChangedEvent>().Subscribe(SetTimeScaleButton);
    }

    private void Bind()
    {
        _timeScaleButton.onClick.AddListener(OnTimeScaleButtonClicked);
    }

    public override void ShowSubtitle(Subtitle subtitle)
    {
        Debug.Log("------------- ShowSubTitle -------------");
        Debug.LogFormat("DialogueEntry id : {0}, Speaker : {1}, Listener : {2}, DialogueText : {3}, SubTitleText : {4}, Sequence : {5}",
            subtitle.dialogueEntry.id,
            subtitle.speakerInfo.nameInDatabase,
            subtitle.listenerInfo.nameInDatabase,
            subtitle.dialogueEntry.DialogueText,
            subtitle.dialogueEntry.SubtitleText,
            subtitle.sequence
            );

        // The order matters. SetupDefaultSetting stores _curSubtitle before any sequence can
        // finish, and SetupActor swaps the base class's NPC line and button and sets the speaker
        // name before base.ShowSubtitle reads them. SetSkipButton(null) hides both skip icons
        // until the sequence ends.
        SetupDefaultSetting(subtitle);
        FaceEachOther(subtitle);
        SetupContinueButton(subtitle);
        SetupActor(subtitle);
        SetSkipButton(null);

        base.ShowSubtitle(subtitle);
    }

    private void SetupDefaultSetting(Subtitle subtitle)
    {
        _dialogueItemPanel.gameObject.SetActive(false);
        // Moves this UI to the end of its parent's children so it draws over its siblings.
        this.transform.rectTransform().SetAsLastSibling();

        // Sequence Play가 끝난 순간을 캐치하는 핸들러
        if (_curSequencer == null)
        {
            // Takes the last Sequencer component on the controller, so at least one must exist.
            // With none, the index becomes -1 and this throws.
            Sequencer[] sequencers = _dialogueSystemController.GetComponents<Sequencer>();
            _curSequencer = sequencers[sequencers.Length - 1];
            // The handler is attached only while _curSequencer is null, so it is added once per
            // open period. Close detaches it.
            _curSequencer.FinishedSequenceHandler += OnFinishedSequenceHandler;
        }

        _curSubtitle = subtitle;
    }

    private void OnFinishedSequenceHandler()
    {
        Debug.Log("OnFinishedSequenceHandler : " + _curSubtitle.entrytag);
        // An entry with id 0, or with neither dialogue nor menu text, advances by itself when its
        // sequence ends. Any other entry shows its skip icon so the player can advance.
        if (_curSubtitle.dialogueEntry.id == 0 || (string.IsNullOrEmpty(_curSubtitle.dialogueEntry.DialogueText) && string.IsNullOrEmpty(_curSubtitle.dialogueEntry.MenuText)))
        {
            OnContinue();
        }
        else
        {
            SetSkipButton(_curSubtitle);
        }
    }

    private void FaceEachOther(Subtitle subtitle)
    {
        Debug.Log("[FaceEachOther]");

        string speaker = subtitle.speakerInfo.nameInDatabase;
        string listener = subtitle.listenerInfo.nameInDatabase;

        Debug.LogFormat("speaker : {0}, listener : {1}", speaker, listener);

        // No turning happens when narration is involved or when an actor speaks to itself.
        if (string.Equals(speaker, "Narration") || string.Equals(listener, "Narration") || string.Equals(speaker, listener))
        {
            return;
        }

        // The ObjectType comes from the actor's Lua field. If either scene object cannot be found,
        // neither actor turns.
        var speakerObjectType = MMTools.ConvertStringToEnum<ObjectType>(DialogueLua.GetActorField(speaker, "ObjectType").AsString);
        var speakerGo = MMTools.GetObject(speakerObjectType, speaker);
        if (speakerGo == null)
        {
            return;
        }

        var listenerObjectType = MMTools.ConvertStringToEnum<ObjectType>(DialogueLua.GetActorField(listener, "ObjectType").AsString);
        var listenerGo = MMTools.GetObject(listenerObjectType, listener);
        if (listenerGo == null)
        {
            return;
        }

        // Only Character objects turn. Both positions are read before any turning, so each actor
        // faces where the other stands.
        if (speakerObjectType == ObjectType.Character)
        {
            speakerGo.GetComponent<BaseCharacterView>().SetDirection(listenerGo.transform.position);
            Debug.Log("Speakter End");
        }

        if (listenerObjectType == ObjectType.Character)
        {
            listenerGo.GetComponent<BaseCharacterView>().SetDirection(speakerGo.transform.position);
            Debug.Log("Listener End");
        }
    }

    private void SetupContinueButton(Subtitle subtitle)
    {
        Debug.Log("[SetupContinueButton] " + subtitle.dialogueEntry.Title);

        // Forces the continue button to Always on every line, whatever the entry says. Advancing
        // is then gated by OnContinue.
        _dialogueSystemController.displaySettings.subtitleSettings.continueButton =
              DisplaySettings.SubtitleSettings.ContinueButtonMode.Always;

        Debug.Log("Continue Mode : " + _dialogueSystemController.displaySettings.subtitleSettings.continueButton.ToString());
    }

    private void SetupActor(Subtitle subtitle)
    {
        Debug.Log("[SetupActor]");

        string curActorName = subtitle.speakerInfo.nameInDatabase;
        Debug.Log("curActorName : " + subtitle.speakerInfo.nameInDatabase);

        // CharacterType 결정
        SetCharacterType(subtitle);

        // SetCharacterType has just stamped PC or NPC on the speaker, and that choice picks the
        // branch here.
        if (subtitle.speakerInfo.characterType == CharacterType.PC)
        {
            // The generic "Player" actor is resolved through its PlayerCharacter field to the Name
            // field of that actor. The portrait and the displayed name then use the resolved
            // actor.
            if (string.Equals(curActorName, "Player"))
            {
                string playerCharacter = DialogueLua.GetActorField("Player", "PlayerCharacter").AsString;
                curActorName = DialogueLua.GetActorField(playerCharacter, "Name").AsString;
            }

            SetPCPortrait(curActorName);
            _pc.gameObject.SetActive(true);
            // The portrait background is hidden on every line. SetPCPortraitBackground must run
            // after this to show it again.
            _pcPortraitBackground.gameObject.SetActive(false);
        }
        else
        {
            if (string.Equals(curActorName, "Narration"))
            {
                Debug.Log("Actor == Narration");
                _npc.gameObject.SetActive(false);
                _narration.gameObject.SetActive(true);

                // Narration reuses the base class's NPC subtitle slot by pointing its line and
                // continue button at the narration objects. portraitName is left as it was.
                dialogue.npcSubtitle.line = _textNarrationSubtitle;
                dialogue.npcSubtitle.continueButton = _narrationContinueButton;
            }
            else
            {
                Debug.Log("Actor == NPC");
                _npc.gameObject.SetActive(true);
                _narration.gameObject.SetActive(false);

                // These assignments undo a previous narration swap before the NPC line is shown.
                dialogue.npcSubtitle.line = _textNPCSubtitle;
                dialogue.npcSubtitle.portraitName = _textNPCName;
                dialogue.npcSubtitle.continueButton = _npcContinueButton;

                SetNPCPortrait(curActorName);
                _npcPortraitBackground.gameObject.SetActive(false);
            }
        }

        // The base class displays speakerInfo.Name, so it is replaced with the localized name of
        // the resolved actor.
        subtitle.speakerInfo.Name = DialogueManager.MasterDatabase.GetActor(curActorName).LocalizedName;
    }

    private void SetSkipButton(Subtitle subtitle)
    {
        // Null hides both icons. A PC subtitle shows only the PC icon, an NPC subtitle other than
        // narration shows only the NPC icon, and narration shows none. Neither non-null branch
        // hides the other icon; ShowSubtitle clears both first.
        if (subtitle == null)
        {
            _pcSkip.gameObject.SetActive(false);
            _npcSkip.gameObject.SetActive(false);
        }
        else if (subtitle.speakerInfo.characterType == CharacterType.PC)
        {
            _pcSkip.gameObject.SetActive(true);
        }
        else if (!string.Equals(subtitle.speakerInfo.nameInDatabase, "Narration"))
        {
            _npcSkip.gameObject.SetActive(true);
        }
    }

    private void SetCharacterType(Subtitle subtitle)
    {
        string playerCharacter = DialogueLua.GetActorField("Player", "PlayerCharacter").AsString;
        // The speaker counts as PC if its name matches Player's PlayerCharacter field or if its
        // own IsPlayer field is true. Every other speaker, narration included, counts as NPC.
        if ((string.Equals(playerCharacter, subtitle.speakerInfo.nameInDatabase)) || DialogueLua.GetActorField(subtitle.speakerInfo.nameInDatabase, "IsPlayer").AsBool)
        {
            subtitle.speakerInfo.characterType = CharacterType.PC;
        }
        else
        {
            subtitle.speakerInfo.characterType = CharacterType.NPC;
        }

        Debug.Log("speakerInfo.characterType : " + subtitle.speakerInfo.characterType);
    }

    public override void OnContinue()
    {
        Debug.Log("[OnContinue]");
        Debug.Log("curSequencer.isPlaying : " + (_curSequencer != null && _curSequencer.IsPlaying));
        // Advancing is blocked while the hooked sequencer is still playing. With no sequencer
        // hooked yet, the base continue runs directly.
        if (_curSequencer == null || !_curSequencer.IsPlaying)
        {
            base.OnContinue();
        }
    }

    public override void Close()
    {
        // Detaches the handler and forgets the sequencer so the next ShowSubtitle hooks one again.
        if (_curSequencer != null)
            _curSequencer.FinishedSequenceHandler -= OnFinishedSequenceHandler;
        _curSequencer = null;
        base.Close();
    }

    /// <summary>
    /// Looks up the item's sprite, then fades the panel in over 0.5s, holds for duration, and fades
    /// out over 1s. With the default 2s that is 3.5s in all. If the sprite is missing, the
    /// coroutine stops before any fade.
    /// </summary>
    public IEnumerator ShowDialogueItem(string dialogueItemName, float duration = 2f)
    {
        Debug.Log("dialogueItemName : " + dialogueItemName);
        _dialogueItemPanel.gameObject.SetActive(true);
        CanvasGroup canvasGroup = _dialogueItemPanel.GetComponent<CanvasGroup>();

        GDEDialogueItemData gdeDialogueItem = new GDEDialogueItemData(_GDE_DIALOGUE_ITEM_PREFIX + dialogueItemName);
        _dialogueItemImage.sprite = ResourceManager.GetSpriteByGDEKey(gdeDialogueItem.spriteKey, ResourceManager.CacheLifeTime.None);
        if (_dialogueItemImage.sprite == null)
        {
            Debug.LogWarning("_dialogueItemImage.sprite == null");
            yield break;
        }

        yield return StartCoroutine(MMHelper.Instance.FadeIn(canvasGroup, 0.5f));
        yield return new WaitForSeconds(duration);
        yield return StartCoroutine(MMHelper.Instance.FadeOut(canvasGroup, 1f));
        _dialogueItemPanel.gameObject.SetActive(false);
    }

    private void ShakePortrait(ShakePortraitCommand cmd)
    {
        Image shakeTarget = null;
        Vector2 originalPosition = Vector2.zero;
        // Only the main portrait images can shake. A target outside PC and NPC leaves shakeTarget
        // null, and nothing happens.
        switch (cmd.target)
        {
            case ShakePortraitCommand.ShakeTarget.PC:
                shakeTarget = _pcPortraitImage;
                originalPosition = _pcPortraitImage.rectTransform.anchoredPosition;
                break;
            case ShakePortraitCommand.ShakeTarget.NPC:
                shakeTarget = _npcPortraitImage;
                originalPosition = _npcPortraitImage.rectTransform.anchoredPosition;
                break;
        }

        // After the shake the image returns to its original x, but y is always set to 0. For
        // example, (120, 35) ends at (120, 0).
        originalPosition.y = 0;
        if (shakeTarget != null)
        {
            // The strength comes from the command's direction, with vibrato cmd.vibration,
            // randomness 90, snapping on and no fade-out.
            shakeTarget.rectTransform.DOShakePosition(cmd.duration, new Vector3(cmd.direction.x, cmd.direction.y), cmd.vibration, 90f, true, false)
            .OnComplete(() =>
            {
                shakeTarget.rectTransform.anchoredPosition = originalPosition;
            });
        }
    }

    private void MoveNarrationHeight(float height)
    {
        // The offset is relative and builds up: two calls with 20 move the background up by 40.
        // This class never resets it.
        _narrationBackground.rectTransform().anchoredPosition =
            new Vector2(_narrationBackground.rectTransform().anchoredPosition.x, _narrationBackground.rectTransform().anchoredPosition.y + height);
    }

    /// <summary>
    /// Builds the key from the actor name and its Lua Status, for example "Hero" with status 2
    /// gives "Hero_2". An unchanged key reloads the cached normal sprite, which also undoes any
    /// emotion face. A new key loads the sprite through GDEObjectStatusData.
    /// </summary>
    private void SetPCPortrait(string curActorName)
    {
        Debug.Log("[SetPortraitPC]");
        int status = DialogueLua.GetActorField(curActorName, "Status").AsInt;
        string nextStatusKey = curActorName + "_" + status;

        Debug.LogFormat("actorName : {0}, status : {1}", curActorName, status);
        Debug.LogFormat("prevStatusKey : {0}, nextStatusKey : {1}", _prevPCStatusKey, nextStatusKey);

        // The image is hidden first. On either early return below it stays hidden and the caches
        // keep their old values, although SetupActor still shows the PC panel.
        _pcPortraitImage.gameObject.SetActive(false);
        if (string.Equals(_prevPCStatusKey, nextStatusKey))
        {
            Debug.Log("prevStatusKey == nextStatusKey");
            // status가 바뀌지 않았을 때, 그대로 대입
            if (!string.IsNullOrEmpty(_prevPCNormalPortraitSpriteKey))
            {
                _pcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(_prevPCNormalPortraitSpriteKey, ResourceManager.CacheLifeTime.Scene);
            }
        }
        else
        {
            Debug.Log("prevStatusKey != nextStatusKey");
            // status가 바뀐 이미지 적용
            GDEObjectStatusDataData objectStatus = new GDEObjectStatusDataData(nextStatusKey);
            if (string.IsNullOrEmpty(objectStatus.portraitSpriteKey))
            {
                Debug.LogWarning("dialogueIllustrationSpriteKey is null or empty.");
                return;
            }

            _pcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(objectStatus.portraitSpriteKey, ResourceManager.CacheLifeTime.Scene);
            if (_pcPortraitImage.sprite == null)
            {
                Debug.LogWarning("portraitImage.sprite == null");
                return;
            }

            _pcPortraitImage.SetNativeSize();
            // The caches are updated only after the sprite loaded, so a failed lookup is retried
            // on the next line.
            _prevPCStatusKey = nextStatusKey;
            _prevPCNormalPortraitSpriteKey = objectStatus.portraitSpriteKey;
        }

        _pcPortraitCenterImage.gameObject.SetActive(false);
        _pcPortraitImage.gameObject.SetActive(true);
        _pcPortrait.gameObject.SetActive(true);
    }

    /// <summary>
    /// Mirrors SetPCPortrait for the NPC side with its own caches. A missing sprite here returns
    /// without a log.
    /// </summary>
    private void SetNPCPortrait(string curActorName)
    {
        Debug.Log("[SetPortraitNPC]");
        int status = DialogueLua.GetActorField(curActorName, "Status").AsInt;
        string nextStatusKey = curActorName + "_" + status;

        Debug.LogFormat("actorName : {0}, status : {1}", curActorName, status);
        Debug.LogFormat("prevStatusKey : {0}, nextStatusKey : {1}", _prevNPCStatusKey, nextStatusKey);

        _npcPortraitImage.gameObject.SetActive(false);
        if (string.Equals(_prevNPCStatusKey, nextStatusKey))
        {
            Debug.Log("prevStatusKey == nextStatusKey");
            // status가 바뀌지 않았을 때, 그대로 대입
            if (!string.IsNullOrEmpty(_prevNPCNormalPortraitSpriteKey))
            {
                _npcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(_prevNPCNormalPortraitSpriteKey, ResourceManager.CacheLifeTime.Scene);
            }
        }
        else
        {
            Debug.Log("prevStatusKey != nextStatusKey");
            // status가 바뀐 이미지 적용
            GDEObjectStatusDataData objectStatus = new GDEObjectStatusDataData(nextStatusKey);
            if (string.IsNullOrEmpty(objectStatus.portraitSpriteKey))
            {
                Debug.Log("this dialogueIllustrationSpriteKey is null or empty.");
                return;
            }
            _npcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(objectStatus.portraitSpriteKey, ResourceManager.CacheLifeTime.Scene);
            if (_npcPortraitImage.sprite == null)
            {
                return;
            }
            _npcPortraitImage.SetNativeSize();
            _prevNPCStatusKey = nextStatusKey;
            _prevNPCNormalPortraitSpriteKey = objectStatus.portraitSpriteKey;
        }

        _npcPortraitCenterImage.gameObject.SetActive(false);
        _npcPortraitImage.gameObject.SetActive(true);
        _npcPortrait.gameObject.SetActive(true);
    }

    /// <summary>
    /// Derives the emotion sprite key from the cached normal key using ReplaceLastOccurrence with
    /// "Normal" and the emotion name. Because the cache is not overwritten, every face is derived
    /// from the normal portrait. The center flag picks which of the two images is shown and sized.
    /// </summary>
    public void SetPCPortraitFace(string emotionName, bool isCenterPosition = false)
    {
        Debug.LogFormat("emotionName :{0},  isCenterPosition : {1} : ", emotionName, isCenterPosition);

        // The cache is filled only by a successful status load in SetPCPortrait, so a face
        // requested before any PC portrait has loaded is refused.
        if (string.IsNullOrEmpty(_prevPCNormalPortraitSpriteKey))
        {
            Debug.LogError("Should not occur!!. prevNormalEmotionSpriteKeyPC should be assign value");
            return;
        }

        string nextPCPortraitSpriteKey = _prevPCNormalPortraitSpriteKey.ReplaceLastOccurrence("Normal", emotionName);
        Debug.Log("nextPCPortraitSpriteKey : " + nextPCPortraitSpriteKey);

        if (isCenterPosition)
        {
            _pcPortraitImage.gameObject.SetActive(false);
            _pcPortraitCenterImage.gameObject.SetActive(true);
            _pcPortraitCenterImage.sprite = ResourceManager.GetSpriteByGDEKey(nextPCPortraitSpriteKey, ResourceManager.CacheLifeTime.Scene);
            _pcPortraitCenterImage.SetNativeSize();
        }
        else
        {
            _pcPortraitImage.gameObject.SetActive(true);
            _pcPortraitCenterImage.gameObject.SetActive(false);
            _pcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(nextPCPortraitSpriteKey, ResourceManager.CacheLifeTime.Scene);
            _pcPortraitImage.SetNativeSize();
        }
    }

    /// <summary>
    /// NPC counterpart of SetPCPortraitFace, using the NPC cache and images.
    /// </summary>
    public void SetNPCPortraitFace(string emotionName, bool isCenterPosition = false)
    {
        Debug.LogFormat("emotionName :{0},  isCenterPosition : {1} : ", emotionName, isCenterPosition);

        if (string.IsNullOrEmpty(_prevNPCNormalPortraitSpriteKey))
        {
            Debug.LogError("Should not occur!!. prevNormalEmotionSpriteKeyNPC should be assign value");
            return;
        }

        string nextNPCPortraitSpriteKey = _prevNPCNormalPortraitSpriteKey.ReplaceLastOccurrence("Normal", emotionName);
        Debug.Log("nextNPCPortraitSpriteKey : " + nextNPCPortraitSpriteKey);

        if (isCenterPosition)
        {
            _npcPortraitImage.gameObject.SetActive(false);
            _npcPortraitCenterImage.gameObject.SetActive(true);
            _npcPortraitCenterImage.sprite = ResourceManager.GetSpriteByGDEKey(nextNPCPortraitSpriteKey, ResourceManager.CacheLifeTime.Scene);
            _npcPortraitCenterImage.SetNativeSize();
        }
        else
        {
            _npcPortraitImage.gameObject.SetActive(true);
            _npcPortraitCenterImage.gameObject.SetActive(false);
            _npcPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(nextNPCPortraitSpriteKey, ResourceManager.CacheLifeTime.Scene);
            _npcPortraitImage.SetNativeSize();
        }
    }

    /// <summary>
    /// Shows the PC portrait background with the sprite from the GDEPortraitBackground entry named
    /// by the prefix plus backgroundName. SetupActor hides it again on the next PC line.
    /// </summary>
    public void SetPCPortraitBackground(string backgroundName)
    {
        Debug.Log("SetPCPortraitBackground" + backgroundName);
        _pcPortraitBackground.gameObject.SetActive(true);
        Image pcPortraitBackgroundImage = _pcPortraitBackground.GetComponent<Image>();
        GDEPortraitBackgroundData gdePortraitBackground = new GDEPortraitBackgroundData(_GDE_PORTRAIT_BACKGROUND_PREFIX + backgroundName);
        pcPortraitBackgroundImage.sprite = ResourceManager.GetSpriteByGDEKey(gdePortraitBackground.spriteKey, ResourceManager.CacheLifeTime.Scene);
    }

    /// <summary>
    /// NPC counterpart. It is hidden again by SetupActor on the next non-narration NPC line.
    /// </summary>
    public void SetNPCPortraitBackground(string backgroundName)
    {
        Debug.Log("[SetPortraitBackgroundNPC] " + backgroundName);
        _npcPortraitBackground.gameObject.SetActive(true);
        Image npcPortraitBackgroundImage = _npcPortraitBackground.GetComponent<Image>();
        GDEPortraitBackgroundData gdePortraitBackground = new GDEPortraitBackgroundData(_GDE_PORTRAIT_BACKGROUND_PREFIX + backgroundName);
        npcPortraitBackgroundImage.sprite = ResourceManager.GetSpriteByGDEKey(gdePortraitBackground.spriteKey, ResourceManager.CacheLifeTime.Scene);
    }

    private void ResetPortraitData()
    {
        Debug.Log("[ResetPortraitData]");
        // Empty rather than null, but either value makes the next SetPCPortrait or SetNPCPortrait
        // take the reload branch.
        _prevPCStatusKey = string.Empty;
        _prevNPCStatusKey = string.Empty;
    }

    public void SetResponseCharacter(string characterName, string emotionName)
    {
        Debug.LogFormat("characterName : {0}, emotionName : {1}", characterName, emotionName);
        if (string.IsNullOrEmpty(characterName))
        {
            Debug.LogError("Should not occur!! Plz check response sequence again.");
            return;
        }

        // The sprite key is built directly, not through a GDE entry. For example, ("Hero",
        // "Smile") gives "Sprite_UI_Portrait_Hero_Smile".
        string responsePortraitSpriteKey = "Sprite_UI_Portrait_" + characterName + "_" + emotionName;
        Debug.Log("responsePortraitSpriteKey : " + responsePortraitSpriteKey);
        _responsePortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(responsePortraitSpriteKey, ResourceManager.CacheLifeTime.Scene);
        _responsePortraitImage.SetNativeSize();

        // characterName must be an actor name in the master database, because its localized name
        // labels the response menu.
        _responseName.text = DialogueManager.MasterDatabase.GetActor(characterName).LocalizedName;
    }

    /// <summary>
    /// Cross-fades between two layers. If layer 1 is empty, it fades in over 1s. Otherwise layer 2
    /// fades in with the new sprite while layer 1 keeps the old one, then the sprite moves to layer
    /// 1 and layer 2 is cleared. At rest, layer 1 holds the current background.
    /// </summary>
    private void SetDialogueBackground(SetDialogueBackgroundCommand cmd)
    {
        Sprite sprite = ResourceManager.GetSpriteByGDEKey(cmd.spriteKey, ResourceManager.CacheLifeTime.None);
        // A key that yields no sprite leaves the current background untouched.
        if (sprite == null) return;

        if (_backImageLayer1.sprite == null)
        {
            // Alpha is set to 0 before enabling so the image does not show at full opacity for a
            // frame before the fade.
            _backImageLayer1.color = new Color(1f, 1f, 1f, 0f);
            _backImageLayer1.enabled = true;

            _backImageLayer1.sprite = sprite;
            _backImageLayer1.DOFade(1, 1f);
        }
        else
        {
            _backImageLayer2.color = new Color(1f, 1f, 1f, 0f);
            _backImageLayer2.enabled = true;
            _backImageLayer2.sprite = sprite;

            Sequence seq = DOTween.Sequence();
            seq.Append(_backImageLayer2.DOFade(1, 1f));
            seq.AppendCallback(() =>
            {
                // Handing the sprite to layer 1 keeps the invariant that the next call or
                // StepDialogueBackground finds the current background on layer 1.
                _backImageLayer1.sprite = _backImageLayer2.sprite;
                _backImageLayer2.sprite = null;
                _backImageLayer2.enabled = false;
            });
            seq.Play();
        }
    }

    /// <summary>
    /// Fades both layers out over 1s in parallel, then removes their sprites and disables them. The
    /// null on layer 1 sends the next SetDialogueBackground into its first branch.
    /// </summary>
    private void ClearDialogueBackground()
    {
        Sequence seq1 = DOTween.Sequence();
        seq1.Append(_backImageLayer1.DOFade(0, 1f));
        seq1.AppendCallback(() =>
        {
            _backImageLayer1.sprite = null;
            _backImageLayer1.enabled = false;
        });

        Sequence seq2 = DOTween.Sequence();
        seq2.Append(_backImageLayer2.DOFade(0, 1f));
        seq2.AppendCallback(() =>
        {
            _backImageLayer2.sprite = null;
            _backImageLayer2.enabled = false;
        });
        seq1.Play();
        seq2.Play();
    }

    /// <summary>
    /// Copies the current background onto layer 2 at full opacity and makes four 0.5s hops of 40
    /// units while scaling up to 1.05, 1.1, 1.15 and 1.2. It then fades out over 0.5s, waits 0.5s,
    /// and resets the scale and hides the layer, about 3s in all.
    /// </summary>
    private void StepDialogueBackground()
    {
        // Without a background on layer 1 there is nothing to animate.
        if (_backImageLayer1.sprite == null) return;

        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            _backImageLayer2.color = Color.white;
            _backImageLayer2.enabled = true;
            _backImageLayer2.sprite = _backImageLayer1.sprite;
        });
        seq.AppendCallback(() =>
        {
            // The jump and scale tweens start inside callbacks and run on their own. The following
            // AppendInterval only holds the sequence for their 0.5s length.
            _backImageLayer2.transform.DOLocalJump(_backImageLayer2.transform.localPosition, 40f, 1, 0.5f);
            _backImageLayer2.transform.DOScale(1.05f, 0.5f);
        });
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
        {
            _backImageLayer2.transform.DOLocalJump(_backImageLayer2.transform.localPosition, 40f, 1, 0.5f);
            _backImageLayer2.transform.DOScale(1.1f, 0.5f);
        });
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
        {
            _backImageLayer2.transform.DOLocalJump(_backImageLayer2.transform.localPosition, 40f, 1, 0.5f);
            _backImageLayer2.transform.DOScale(1.15f, 0.5f);
        });
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
        {
            _backImageLayer2.transform.DOLocalJump(_backImageLayer2.transform.localPosition, 40f, 1, 0.5f);
            _backImageLayer2.transform.DOScale(1.2f, 0.5f);
        });
        seq.AppendInterval(0.5f);
        seq.Append(_backImageLayer2.DOFade(0, 0.5f));
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
        {
            _backImageLayer2.transform.localScale = Vector3.one;
            _backImageLayer2.enabled = false;
        });
        seq.Play();
    }

    /// <summary>
    /// Cycles the speed 1 → 1.5 → 2 → 1 and updates the label. These exact float comparisons hold
    /// because only these literal values are written back. Any other stored value, such as 0, is
    /// left unchanged.
    /// </summary>
    private void OnTimeScaleButtonClicked()
    {
        float timeScale = DialogueLua.GetVariable("DialogueTimeScale").AsFloat;
        if (timeScale == 1)
        {
            timeScale = 1.5f;
            _timeScaleText.text = "x1.5";
        }
        else if (timeScale == 1.5f)
        {
            timeScale = 2;
            _timeScaleText.text = "x2";
        }
        else if (timeScale == 2)
        {
            timeScale = 1;
            _timeScaleText.text = "x1";
        }

        // A zero value is never applied, so the game is not paused by this button.
        if (timeScale != 0)
            Time.timeScale = timeScale;
        // The value is stored in Lua so the next conversation and the return from a minigame
        // restore the same speed.
        DialogueLua.SetVariable("DialogueTimeScale", timeScale);
    }

    private void SetTimeScaleButton(ConversationEvent data)
    {
        // At conversation start the button appears and the stored speed is applied, so a stored
        // 1.5 shows "x1.5". At end or cancel the button is hidden and normal speed is restored.
        if (data.State == ConversationEventState.Start)
        {
            _timeScaleButton.gameObject.SetActive(true);

            Time.timeScale = DialogueLua.GetVariable("DialogueTimeScale").AsFloat;
            _timeScaleText.text = "x" + Time.timeScale;
        }
        else if (data.State == ConversationEventState.End || data.State == ConversationEventState.Cancel)
        {
            _timeScaleButton.gameObject.SetActive(false);

            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Entering a minigame hides the button and runs at normal speed. Going from Minigame to Event
    /// restores the stored dialogue speed. Any other status change leaves both as they are.
    /// </summary>
    private void SetTimeScaleButton(GameStatusChangedEvent data)
    {
        float dialogueTimeScale = DialogueLua.GetVariable("DialogueTimeScale").AsFloat;
        if (data.Status == GameStatus.Minigame)
        {
            _timeScaleButton.gameObject.SetActive(false);
            Time.timeScale = 1;
        }
        else if (data.PrevStatus == GameStatus.Minigame && data.Status == GameStatus.Event)
        {
            _timeScaleButton.gameObject.SetActive(true);
            Time.timeScale = dialogueTimeScale;
            Debug.Log("dialogueTimeScale : " + dialogueTimeScale);
        }
    }
}
