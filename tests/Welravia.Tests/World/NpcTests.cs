/*
 * Tests Erik's NPC view in Level_Hall1910. It checks when his trigger icon shows, by distance and
 * game status, and that a tap on it starts his conversation. It also checks his name tag and the
 * tag canvas's sorting layer over time, and that a status change is written to Lua and swaps his
 * body. The constructor looks up Erik's GameObject once for each test instance.
 */
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// Erik stands where the level's data places him in Level_Hall1910, away from the player, who walks up to him.
    public class NpcTests : WorldLevel
    {
        /// <summary>
        /// The iso point where Erik stands, so walking there puts the player next to him.
        /// </summary>
        static readonly Vector3 AtErik = new Vector3(3, 0, 3);
        readonly GameObject erik;

        public NpcTests() { erik = Field("Characters/Erik"); }

        /// <summary>
        /// Read again on every access rather than cached.
        /// </summary>
        Canvas Icon { get { return erik.transform.Find("TriggerIcon").GetComponent<Canvas>(); } }

        [Fact]
        public void NearAnNpcWithAConversationTheIconShowsAndATapStartsIt()
        {
            Assert.False(Icon.enabled);
            WalkTo(AtErik);
            Assert.True(Icon.enabled, "icon shown");

            // Popup status hides the icon; returning to the previous status brings it back.
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            Assert.False(Icon.enabled);
            Publish(new GameStatusChangeToPrevStatusCommand());
            Assert.True(Icon.enabled);

            string started = null;
            // Only the Start state records the name, so the stop below does not overwrite it.
            uFrameKernel.EventAggregator.GetEvent<ConversationEvent>().Subscribe(e =>
            {
                if (e.State == ConversationEventState.Start) started = e.ConversationInfo.Name;
            });
            Tap(Icon.GetComponentInChildren<Button>().gameObject);
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 2f));
            Assert.Equal("Quest/Erik", started);                   // he offers Quest_1_1
            // Stopping the conversation lets the status return to Normal before the player walks
            // away.
            DialogueManager.StopConversation();
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 3f));

            WalkTo(Vector3.zero);                                  // walking away hides it
            // Checked after two further frames.
            Engine.RunFrames(2);
            Assert.False(Icon.enabled);
        }

        [Fact]
        public void TheNameTagShowsWhileThePlayerIsNearInNormalStatus()
        {
            var name = erik.GetComponent<BaseNPCView>().textName;
            Assert.False(name.enabled);
            WalkTo(AtErik);
            Assert.True(name.enabled);
            Assert.Equal("InGameUI", erik.GetComponent<BaseNPCView>().nameUI.GetComponent<Canvas>().sortingLayerName);
            // After about 4.2 s the name canvas moves from the InGameUI sorting layer to Default.
            Run(4.2f);
            Assert.Equal("Default", erik.GetComponent<BaseNPCView>().nameUI.GetComponent<Canvas>().sortingLayerName);
            WalkTo(Vector3.zero);
            Assert.False(name.enabled);

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Minigame });   // the player still walks
            WalkTo(AtErik);
            Assert.False(name.enabled);                            // only in Normal status
        }

        [Fact]
        public void ANewStatusIsWrittenToLuaAndSwapsTheBodyWhenItsBodyTypeDiffers()
        {
            var view = erik.GetComponent<BaseCharacterView>();
            var oldBody = view.body;
            Assert.Equal("Erik", view.bodyType);
            // Status 2 is written to Erik's Lua Status field and selects a different body type.
            DialogueManager.PlaySequence("SetObjectStatus(Character, Erik, 2)");
            Engine.RunFrames(2);
            Assert.Equal(2, DialogueLua.GetActorField("Erik", "Status").AsInt);
            Assert.Equal("ErikMasked", view.bodyType);               // GDE Erik_2
            // Unity's == reports the replaced body as destroyed.
            Assert.True(oldBody == null);
            Assert.Same(erik.transform, view.body.parent);
            Assert.Equal("Body", view.body.name);

            // Setting Status on the model directly also writes Lua and swaps the body back.
            view.BaseCharacter.Status = 1;                            // back: the Erik body again
            Assert.Equal(1, DialogueLua.GetActorField("Erik", "Status").AsInt);
            Assert.Equal("Erik", view.bodyType);
        }
    }
}
