/*
 * Debug panel that edits the saved ending count, switches Unity logging on or off, and marks every
 * quest-like dialogue event as complete. On activation it reads the ending count from the
 * deletable user-info GDE record into the input field. Finishing an edit parses the text, writes
 * the count back and saves GDE data. The complete-all action sets each matching dialogue database
 * item to Success, unlocks every LevelGroup location through Lua and unlocks three illustrations.
 * It then publishes a save command and an event saying event data changed from debug.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class ConvenienceDebugUIView : ConvenienceDebugUIViewBase
    {
        
        public Button allIAPEventUnlockButton;
        
        public Button completeAllEventButton;
        
        public InputField endingCountInputField;
        
        public Toggle showLogToggle;
        
        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(allIAPEventUnlockButton, OnAllIAPEventUnlockButtonClicked);
            this.BindButtonToHandler(completeAllEventButton, OnCompleteAllQuestButtonClicked);
            this.BindToggleToHandler(showLogToggle, OnShowLogToggled);
            // onEndEdit fires when editing ends, not on every keystroke, so the count is written
            // once per edit.
            endingCountInputField.onEndEdit.AddListener(OnInputEndingCountEndEdit);
        }

        protected override void OnActive()
        {
            base.OnActive();
            var userInfo = new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable);
            endingCountInputField.text = userInfo.endingCount.ToString();
        }

        private void OnShowLogToggled(bool active)
        {
            Debug.Log("active : " + active);
            // This switches the global Unity logger, so it silences or restores logs from every
            // system, not only this panel.
            Debug.logger.logEnabled = active;
        }

        private void OnInputEndingCountEndEdit(string text)
        {
            int endingCount = 0;
            // Empty or non-numeric text such as "abc" fails TryParse and leaves the stored count
            // unchanged, while "-3" parses and is saved as -3.
            if (int.TryParse(text, out endingCount))
            {
                var userInfo = new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable);
                userInfo.endingCount = endingCount;
                GDEDataManager.Save();
            }
        }

        private void OnAllIAPEventUnlockButtonClicked()
        {
            Debug.Log("OnAllIAPEventUnlockButtonClicked");
        }

        private void OnCompleteAllQuestButtonClicked()
        {
            Debug.Log("BuildEventInOrderOfGameDict");

            // Matching is a case-sensitive substring test on the item name, so any name merely
            // containing Quest, Minigame or Direction is included.
            List<Item> eventItems = DialogueManager.MasterDatabase.items.FindAll(item => item.Name.Contains("Quest") || item.Name.Contains("Minigame") || item.Name.Contains("Direction"));

            for (int i = 0; i < eventItems.Count; i++)
            {
                var eventInfo = new EventDetailInfo(eventItems[i].Name);
                eventInfo.SetEventState(QuestState.Success, true);
            }

            UnlockAllLevelGroup();

            this.Publish(new UnlockIllustCommand() { IllustID = "Illust_0" });
            this.Publish(new UnlockIllustCommand() { IllustID = "Illust_1" });
            this.Publish(new UnlockIllustCommand() { IllustID = "Illust_2" });

            this.Publish(new SaveAllDataCommand());
            this.Publish(new DialogueDataChangedFromDebugEvent() { DialogueDataType = DialogueDataType.Event });
        }

        private void UnlockAllLevelGroup()
        {
            List<Location> locations = DialogueManager.MasterDatabase.locations;
            for (int i = 0; i < locations.Count; i++)
            {
                // Only locations whose name contains LevelGroup get their Lua IsUnlocked field set
                // to true.
                if (!locations[i].Name.Contains("LevelGroup"))
                {
                    continue;
                }
                DialogueLua.SetLocationField(locations[i].Name, "IsUnlocked", true);
            }
        }
    }
}
