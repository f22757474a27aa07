using TMPro;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class UIBehaviourTests : GameTest
    {
        // The title's "tap to start" label (TwinkleText) is hidden when its button shows and appears 1.3 s later.
        [Fact]
        public void TapToStartLabelAppearsAfterItsButtonShows()
        {
            PlayToMainMenu();
            var button = Object.FindObjectOfType<TitleScreenView>().uiContainer.transform.Find("ButtonTapToStart").gameObject;
            var label = button.transform.Find("TextTapToStart").GetComponent<TextMeshProUGUI>();
            Assert.True(RunUntil(() => button.activeInHierarchy, 5f), "no tap to start");
            Assert.False(label.enabled);
            Run(1.1f);
            Assert.False(label.enabled);
            Run(0.3f);
            Assert.True(label.enabled);
        }
    }
}
