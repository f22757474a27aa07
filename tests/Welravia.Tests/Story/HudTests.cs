using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class HudTests : GameTest
    {
        // JOBS 18.1: the HUD shows in Normal and hides (animator) in Popup and Event; the hint command sets the hint button;
        // a notice lights the pause button's dot (the character-info one only from 1 s after start); the pause button
        // opens the pause popup and clears the dot; the hint button asks for the hint popup.
        [Fact]
        public void HudFollowsTheStatusAndItsButtonsPublishTheirCommands()
        {
            var hud = UI.Build<GameHUDUIView>("GameHUDUI", true, "GameHUD/GroupTopUI/ButtonHint", "GameHUD/GroupTopUI/ButtonPause",
                "GameHUD/GroupTopUI/ButtonPause/ImageNotice", "GameHUD/GroupTopUI/ButtonPause/TextName");
            var animator = hud.GetComponent<Animator>();
            Run(0.1f);
            var pause = UI.Find<Button>(hud, "GameHUD/GroupTopUI/ButtonPause");
            var hint = UI.Find<Button>(hud, "GameHUD/GroupTopUI/ButtonHint");
            var notice = pause.transform.Find("ImageNotice").gameObject;
            int pauseOpened = 0, hintAsked = 0;
            uFrameKernel.EventAggregator.GetEvent<OpenPauseUICommand>().Subscribe(_ => pauseOpened++);
            uFrameKernel.EventAggregator.GetEvent<ShowHintPopupUICommand>().Subscribe(_ => hintAsked++);

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Assert.True(hud.uiContainer.activeSelf);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            Assert.True(animator.GetBool("HideDirectly"));
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Assert.True(animator.GetBool("ShowDirectly"));
            Assert.False(animator.GetBool("HideDirectly"));

            Publish(new SetHintButtonInteractableCommand { Active = false });
            Assert.False(hint.interactable);
            hint.onClick.Invoke();
            Assert.Equal(1, hintAsked);

            Publish(new ShowCharInfoNotiCommand());
            Assert.False(notice.activeSelf);
            Run(1.1f);
            Publish(new ShowCharInfoNotiCommand());
            Assert.True(notice.activeSelf);
            pause.onClick.Invoke();
            Assert.False(notice.activeSelf);
            Assert.Equal(1, pauseOpened);
            Publish(new ShowAchievementUINewNoticeCommand());
            Assert.True(notice.activeSelf);
        }

        // JOBS 18.2: the pause popup shows the current quest's title; it shows the menu bar directly when it opens and hides it when closed; after the quest completes its title is emptied.
        [Fact]
        public void PausePopupShowsTheCurrentQuestWithTheMenuBar()
        {
            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            var view = UI.Build<PauseUIView>("PauseUI", "Contents/QuestAndLevel/Text", "Contents/QuestAndLevel/TextQuestName",
                "Contents/QuestAndLevel/TextLevelName", "ButtonClose");
            Run(0.1f);
            var menuBar = new List<string>();
            uFrameKernel.EventAggregator.GetEvent<ShowMenuBarCommand>().Subscribe(c => menuBar.Add("show" + (c.ShouldShowDirectly ? " direct" : "")));
            uFrameKernel.EventAggregator.GetEvent<HideMenuBarCommand>().Subscribe(_ => menuBar.Add("hide"));
            var questName = UI.Find<TextMeshProUGUI>(view, "Contents/QuestAndLevel/TextQuestName");

            Publish(new OpenPauseUICommand());
            Assert.True(view.uiContainer.activeSelf);
            Assert.Equal("The Opera House", questName.text);
            Publish(new ClosePauseUICommand());
            Assert.False(view.uiContainer.activeSelf);
            Assert.Equal(new[] { "show direct", "hide" }, menuBar);

            for (int i = 1; i <= 3; i++) QuestLog.SetQuestEntryState("Quest_1", i, QuestState.Success);
            var info = new ConversationInfo("Quest/Erik") { EventDetailInfo = new EventDetailInfo("Quest_1_3") };
            Publish(new ConversationEvent { State = ConversationEventState.End, ConversationType = ConversationType.Quest, ConversationInfo = info });
            Assert.Equal("", questName.text);
        }
    }
}
