using System.Collections.Generic;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class TutorialTests : GameTest
    {
        // JOBS 17.4 (UI arrow): on enable the arrow's image fades in over 1.5 s without moving; once opaque it bobs up and
        // down.
        [Fact]
        public void UiTutorialArrowFadesInThenBobs()
        {
            var go = new GameObject("TutorialArrow", typeof(RectTransform));
            go.SetActive(false);
            var image = go.AddComponent<Image>();
            image.color = new Color(1, 1, 1, 0);
            go.AddComponent<TutorialArrowForUI>();
            var rect = (RectTransform)go.transform;
            go.SetActive(true);

            Run(0.75f);
            Assert.InRange(image.color.a, 0.3f, 0.7f);
            Assert.Equal(0f, rect.anchoredPosition.y);

            Run(1f);
            Assert.True(image.color.a >= 1f);
            var heights = new List<float>();
            for (int i = 0; i < 60; i++) { Run(1f / 30); heights.Add(rect.anchoredPosition.y); }
            Assert.True(heights.Max() - heights.Min() > 1f, "arrow does not bob");
        }

        // JOBS 17.1, 17.2: at the boot's data load one page per GDE Tutorial is made, unlocked by its Lua condition (Move:
        // true, Talk: false). Opening a category unlocks and shows that page with its texts and images; the arrows show
        // only once more than one page is unlocked; paging wraps around; Close hides the tutorial.
        [Fact]
        public void TutorialPagesLoadFromGdeAndOpenByCategoryWithWrappingPages()
        {
            var view = UI.Build<TutorialUIView>("TutorialUI", "PageCircles/Image1", "PageCircles/Image2", "PanelHeader/TextTitle",
                "TextDescription", "ImageContainer/Item1/ImageContent", "ImageContainer/Item2/ImageContent",
                "ButtonClose", "ButtonLeftPage", "ButtonRightPage");
            Assert.True(RunUntil(() => Boot.OpenConsentButton() != null), "intro did not load its data");
            var items = view.TutorialUI.TutorialItemCollection;
            Assert.Equal(new[] { "Move:True", "Talk:False" }, items.Select(i => i.GDEData.category + ":" + i.IsUnlocked).OrderBy(s => s));
            var title = UI.Find<TextMeshProUGUI>(view, "PanelHeader/TextTitle");
            var right = UI.Find<Button>(view, "ButtonRightPage");

            Publish(new OpenTutorialCommand { Category = "Move" });
            Assert.True(view.uiContainer.activeSelf);
            Assert.Equal("Move", title.text);
            Assert.Equal("Tap to walk.", UI.Find<TextMeshProUGUI>(view, "TextDescription").text);
            Assert.True(view.uiContainer.transform.Find("ImageContainer/Item1").gameObject.activeSelf);
            Assert.False(view.uiContainer.transform.Find("ImageContainer/Item2").gameObject.activeSelf);
            Assert.False(right.gameObject.activeSelf);

            Publish(new OpenTutorialCommand { Category = "Talk" });
            Assert.Equal("Talk", title.text);
            Assert.True(right.gameObject.activeSelf);
            right.onClick.Invoke();
            Assert.Equal("Move", title.text);   // past the last page: back to the first
            UI.Find<Button>(view, "ButtonLeftPage").onClick.Invoke();
            Assert.Equal("Talk", title.text);   // before the first page: round to the last

            UI.Find<Button>(view, "ButtonClose").onClick.Invoke();
            Assert.False(view.uiContainer.activeSelf);
        }
    }
}
