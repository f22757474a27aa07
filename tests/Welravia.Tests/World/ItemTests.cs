using Assets.UltimateIsometricToolkit.Scripts.Core;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class ItemTests : GameTest
    {
        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // JOBS 20.6
        [Fact]
        public void NearAnItemItsIconShowsAndATapMakesThePlayerTalkAboutIt()
        {
            WorldLevel.Load();
            // The level's music box (actor Music_Box; GossipTouch/Music_Box in the dialogue database) at iso (3, 0, 3).
            var item = new GameObject("Music_Box");
            item.SetActive(false);
            item.transform.SetParent(GameObject.Find("_GameSceneRoot/Field/Items").transform, false);
            var box = Child(item, "TriggerBox");
            box.AddComponent<BoxCollider2D>().isTrigger = true;
            box.AddComponent<BaseInteractableItemTriggerBoxVC>();
            var icon = Child(item, "TriggerIcon");
            icon.AddComponent<Canvas>();
            Child(icon, "ButtonTriggerIcon").AddComponent<Image>().gameObject.AddComponent<Button>();
            icon.AddComponent<TriggerIconNewVC>();
            Child(Child(item, "Collider"), "Default");
            item.AddComponent<InteractableItemView>();
            item.SetActive(true);
            item.GetComponent<IsoTransform>().Position = new Vector3(3, 0, 3);
            Engine.RunFrames(2);
            var canvas = icon.GetComponent<Canvas>();
            Assert.False(canvas.enabled);

            var player = WorldLevel.Player.GetComponent<BaseCharacterView>();
            player.SetPosition(new Vector3(3, 0, 3));
            Engine.RunFrames(2);
            Assert.True(canvas.enabled, "icon shown");

            StartGossipCommand gossip = default(StartGossipCommand);
            uFrameKernel.EventAggregator.GetEvent<StartGossipCommand>().Subscribe(c => gossip = c);
            icon.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.Equal("GossipTouch/Music_Box", gossip.conversationTitle);
            Assert.Same(player.transform, gossip.speaker);              // the player speaks about the item

            player.SetPosition(Vector3.zero);
            Engine.RunFrames(2);
            Assert.False(canvas.enabled);
        }
    }
}
