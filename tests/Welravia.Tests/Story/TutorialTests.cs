using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class TutorialTests : LevelUITest
    {
        // The arrow at the HUD's hint button fades in over 1.5 s when the HUD shows, without moving;
        // once opaque it bobs up and down.
        [Fact]
        public void HudTutorialArrowFadesInThenBobs()
        {
            PlayToLevel();
            PlayThroughTests.PlayQuest1ToEntry2();                  // the hint button is there from then on
            var arrow = GameObject.Find(Hud + "ButtonHint/TutorialArrow");
            var image = arrow.GetComponent<Image>();
            var rect = (RectTransform)arrow.transform;
            Assert.True(image.color.a < 1f);
            Assert.Equal(0f, rect.anchoredPosition.y);

            Assert.True(RunUntil(() => image.color.a >= 1f, 2f), "arrow does not fade in");
            var heights = new List<float>();
            for (int i = 0; i < 60; i++) { Run(Host.Boot.FrameTime); heights.Add(rect.anchoredPosition.y); }
            Assert.True(heights.Max() - heights.Min() > 1f, "arrow does not bob");
        }

        // At the boot's data load one page per GDE Tutorial is made, unlocked by its Lua condition (Move:
        // true, Talk and Interaction: false). Opening a category unlocks and shows that page with its texts and images; the page buttons
        // show only once more than one page is unlocked; paging wraps around; Close hides the tutorial.
        [Fact]
        public void TutorialPagesLoadAtBootAndOpenByCategoryWithWrappingPages()
        {
            PlayToMainMenu();
            var view = View<TutorialUIView>();
            Assert.Equal(new[] { "Interaction:False", "Move:True", "Talk:False" }, view.TutorialUI.TutorialItemCollection.Select(i => i.GDEData.category + ":" + i.IsUnlocked).OrderBy(s => s));
            var title = Find<TextMeshProUGUI>(view, "PanelHeader/TextTitle");
            var right = Find<Button>(view, "ButtonRightPage").gameObject;

            Publish(new OpenTutorialCommand { Category = "Move" });
            Assert.True(view.uiContainer.activeInHierarchy);
            Assert.Equal("Move", title.text);
            Assert.Equal("Tap to walk.", Find<TextMeshProUGUI>(view, "TextDescription").text);
            Assert.True(Find<Transform>(view, "ImageContainer/Item1").gameObject.activeSelf);
            Assert.False(Find<Transform>(view, "ImageContainer/Item2").gameObject.activeSelf);
            Assert.False(right.activeSelf);

            Publish(new OpenTutorialCommand { Category = "Talk" });
            Assert.Equal("Talk", title.text);
            Tap(right);
            Assert.Equal("Interaction", title.text);
            Tap(right);
            Assert.Equal("Move", title.text);   // past the last page: back to the first
            Tap(Find<Button>(view, "ButtonLeftPage").gameObject);
            Assert.Equal("Interaction", title.text);   // before the first page: round to the last

            Tap(Find<Button>(view, "ButtonClose").gameObject);
            Assert.False(view.uiContainer.activeInHierarchy);
        }
    }
}
