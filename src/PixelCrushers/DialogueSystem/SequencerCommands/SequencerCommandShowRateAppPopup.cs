/*
 * Queues a rate-the-app popup for the main menu instead of showing it. It builds the popup
 * command, wraps the act of publishing it in a MainMenuStatusActionInfo of type RateApp, and
 * publishes that info with AddActionToMainMenuStatusActionCommand. The popup only appears when
 * whatever holds that action invokes it.
 */
using System;
using GameDataEditor;
using Welravia;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    [AddComponentMenu("")] // Use wizard instead
    public class SequencerCommandShowRateAppPopup : MMSequencerCommand
    {
        public SequencerCommandShowRateAppPopup() : base()
        {
            
        }

        public void Start()
        {
            Debug.Log("ShowRateAppPopup");

            // All four texts are looked up now, when the sequence runs, not when the popup
            // appears; only button 1 gets a callback, which calls MMTools.GoToRateApp.
            var popupText = new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_GameReview),
                Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_ReviewApp_Desc),
                Button1Callback = () => { MMTools.GoToRateApp(); },
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_ReviewApp),
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_DoItLater),
            };

            var mainMenuStatusActionInfo = new MainMenuStatusActionInfo()
            {
                MainMenuStatusActionType = MainMenuStatusActionType.RateApp,
                Action = () => { this.Publish(popupText); }
            };

            this.Publish(new AddActionToMainMenuStatusActionCommand()
            {
                MainMenuStatusActionInfo = mainMenuStatusActionInfo
            });

            Debug.Log("ShowRateAppPopup End");
            Stop();
        }
    }
}
