/*
 * Checks shared helpers on a booted game. The helpers covered are the name-keyed resource cache
 * and its lifetimes, version comparison and nil checks, and canvas fades run as coroutines on
 * MMHelper. The tests also cover quest-name parsing with entry progress kept in Lua, the object
 * pool, and the delayed "tap to start" label. Timed checks advance the game with Run and bracket
 * the expected moment between two readings.
 */
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class HelperTests : GameTest
    {
        [Fact]
        public void ResourceCacheKeepsAssetsByNameUntilTheirLifetimeIsCleared()
        {
            // Clearing everything first makes the cache state independent of earlier loads.
            ResourceManager.ClearResources(ResourceManager.CacheLifeTime.All);
            var world = ResourceManager.Load<TextAsset>("Data/", "gde_data", ResourceManager.CacheLifeTime.World);
            Assert.NotNull(ResourceManager.Load<TextAsset>("Data/", "dialogue_database", ResourceManager.CacheLifeTime.Scene));
            // A cache hit is found by name alone: a different folder still returns the
            // World-lifetime asset loaded above.
            Assert.Same(world, ResourceManager.Load<TextAsset>("Elsewhere/", "gde_data"));   // found in the cache by name
            Assert.Null(ResourceManager.Load<TextAsset>("Elsewhere/", "missing"));

            ResourceManager.ClearResources(SceneTransitionType.LevelToLevel);                 // Temp and Scene go
            // With the Scene asset cleared, the lookup from the other folder returns null.
            Assert.Null(ResourceManager.Load<TextAsset>("Elsewhere/", "dialogue_database"));
            Assert.Same(world, ResourceManager.Load<TextAsset>("Elsewhere/", "gde_data"));

            var pools = Record<ClearObjectPoolCommand>();
            var cleared = Record<ClearResourceEvent>();
            ResourceManager.ClearResources(SceneTransitionType.Game);                         // World goes too
            Assert.Null(ResourceManager.Load<TextAsset>("Elsewhere/", "gde_data"));
            Assert.Single(pools);
            // The Game clear also publishes one pool-clear command and one ClearResourceEvent
            // carrying the transition type.
            Assert.Equal(SceneTransitionType.Game, Assert.Single(cleared).sceneTransitionType);
        }

        [Fact]
        public void VersionCompareNilCheckAndCanvasFades()
        {
            // Parts are compared in order: 3.1.0 beats 3.0.9 on the second part, and the four-part
            // case shows that a fourth part counts.
            Assert.Equal(1, MMTools.CompareVersion("3.1.0", "3.0.9"));
            Assert.Equal(0, MMTools.CompareVersion("3.0.0", "3.0.0"));
            Assert.Equal(-1, MMTools.CompareVersion("2.9.9", "3.0.0"));
            Assert.Equal(1, MMTools.CompareVersion("1.0.0.2", "1.0.0.1"));
            // The Lua text "nil" counts as empty, just like "".
            Assert.True(MMTools.IsNullOrEmptyOrNil("nil"));
            Assert.True(MMTools.IsNullOrEmptyOrNil(""));
            Assert.False(MMTools.IsNullOrEmptyOrNil("Quest_1"));

            // The dialogue UI's item panel, which the game fades in and out around a dialogue item (hidden until then).
            var group = Object.FindObjectOfType<MMDialogueUI>().transform.Find("PanelDialogue/PanelDialogueItem").GetComponent<CanvasGroup>();
            Assert.False(group.gameObject.activeSelf);
            MMHelper.Instance.StartCoroutine(MMHelper.Instance.FadeIn(group, 1f));
            // FadeIn activates the object at once, before any frame has run.
            Assert.True(group.gameObject.activeSelf);
            Run(0.5f);
            // Halfway through a 1 s fade, alpha lies between 0.3 and 0.7; after 1.5 s in total it
            // is 1.
            Assert.InRange(group.alpha, 0.3f, 0.7f);
            Run(0.7f);
            Assert.Equal(1f, group.alpha, 2);
            MMHelper.Instance.StartCoroutine(MMHelper.Instance.FadeOut(group, 0.5f));
            Run(0.7f);
            Assert.Equal(0f, group.alpha, 2);
        }

        [Fact]
        public void EventDetailInfoParsesNamesAndKeepsTheEventStateInStep()
        {
            // "Quest_1_2" parses into type Quest, event 1, entry 2 and main name "Quest_1";
            // EntrySize 3 is the quest's number of entries.
            var info = new EventDetailInfo("Quest_1_2");
            Assert.Equal(EventType.Quest, info.EventType);
            Assert.Equal(1, info.EventNum);
            Assert.Equal(2, info.EntryNum);
            Assert.Equal("Quest_1", info.MainName);
            Assert.Equal(3, info.EntrySize);
            // A name without an entry number gets entry 0 in its FullName.
            Assert.Equal("Quest_1_0", new EventDetailInfo("Quest_1").FullName);

            info.SetEventEntryState(1, QuestState.Success, true);
            // One of three entries done keeps the quest Active.
            Assert.Equal(QuestState.Active, info.GetEventState());
            info.SetEventEntryState(2, QuestState.Success, true);
            info.SetEventEntryState(2, QuestState.Success, true);
            // Completing entry 2 twice lists it only once: "1,2".
            Assert.Equal("1,2", DialogueLua.GetQuestField("Quest_1", "EntryCompletedAtLeastOnceList").AsString);
            Assert.Equal(2, info.GetCompletedEntryCount());
            info.SetEventEntryState(3, QuestState.Success, true);
            Assert.Equal(QuestState.Success, info.GetEventState());
            // Three of three entries gives Success and 100 percent.
            Assert.Equal(100f, info.GetProgressByCompletedEntry());
        }

        [Fact]
        public void PoolHandsOutReleasedObjectsFirstAndGrowsWhenEmpty()
        {
            int made = 0;
            // The pool builds its 2 initial objects up front; the third GetElement creates one
            // more.
            var pool = new PoolingSystem<object>(() => { made++; return new object(); }, 2);
            Assert.Equal(2, made);
            var a = pool.GetElement();
            pool.GetElement();
            pool.GetElement();
            Assert.Equal(3, made);
            pool.ReleaseElement(a);
            // A released object is handed out before any new one, which leaves none available.
            Assert.Same(a, pool.GetElement());
            Assert.Equal(0, pool.AvailableCount);
        }

        [Fact]
        public void TwinkleTextAppearsAfterTheDelay()
        {
            // The title's "tap to start" label: it wakes when its button shows, 2 s after the title.
            PlayToMainMenu();
            var button = Object.FindObjectOfType<TitleScreenView>().uiContainer.transform.Find("ButtonTapToStart").gameObject;
            var text = button.transform.Find("TextTapToStart").GetComponent<TextMeshProUGUI>();
            // The label's timing starts when the button shows, so the wait begins there.
            Assert.True(RunUntil(() => button.activeInHierarchy, 5f), "no tap to start");
            Assert.False(text.enabled);
            // Still disabled at 1 s and enabled by 1.5 s, which brackets when the label wakes.
            Run(1f);
            Assert.False(text.enabled);
            Run(0.5f);
            Assert.True(text.enabled);
        }
    }
}
