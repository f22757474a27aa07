using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// The internet check before an online action reads the page at MMTools.InternetCheckUri: the host points it at the
    /// stand-in page served on this machine.
    public class InternetCheckTests : GameTest
    {
        readonly List<ShowModalPopupCommand> modals;
        readonly List<CloseModalPopupCommand> closes;

        public InternetCheckTests()
        {
            PlayToMainMenu();
            modals = Record<ShowModalPopupCommand>();
            closes = Record<CloseModalPopupCommand>();
        }

        static string Text(string key) { return ResourceManager.GetLocalizedText(key); }

        /// Settings → Cloud: the check, then the cloud screen on success.
        static GameObject CheckThenOpenCloud()
        {
            var helper = MMHelper.Instance;
            helper.StartCoroutine(helper.ValidateInternetConnect(() => Publish(new OpenCloudServiceUICommand())));
            Run(0.2f);
            return Object.FindObjectOfType<CloudServiceUIView>().uiContainer;
        }

        // JOBS 14.9: a "checking connection" modal, closed once the page answers; then the online action runs.
        [Fact]
        public void TheActionRunsAfterTheCheck()
        {
            var screen = CheckThenOpenCloud();
            Assert.Equal(Text(GDEItemKeys.LocalizedText_Local_InternetConnectionCheck), modals.First().Description);
            Assert.NotEmpty(closes);
            Assert.True(screen.activeSelf);
        }

        // JOBS 14.9: with the address pointing nowhere the check shows the "connection failed" popup and the action
        // does not run.
        [Fact]
        public void NoAnswerShowsTheFailurePopup()
        {
            MMTools.InternetCheckUri = "http://127.0.0.1:1/";
            var screen = CheckThenOpenCloud();
            Assert.Equal(Text(GDEItemKeys.LocalizedText_Local_InternetConnectionFailed), modals.Last().Description);
            Assert.Empty(closes);
            Assert.False(screen.activeSelf);
        }
    }
}
