using Assets.UltimateIsometricToolkit.Scripts.Core;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class PortalTests : GameTest
    {
        GameObject portal;

        // The level's inner portal to Front1910 (actor Portal_X_Front1910, unlocked from chapter 1) at iso (3, 0, 3).
        void BuildPortal()
        {
            portal = new GameObject("Portal_X_Front1910");
            portal.SetActive(false);
            portal.transform.SetParent(GameObject.Find("_GameSceneRoot/Field/Portals").transform, false);
            var nameUI = new GameObject("NameUI");
            nameUI.transform.SetParent(portal.transform, false);
            new GameObject("TextName").AddComponent<TextMeshProUGUI>().transform.SetParent(nameUI.transform, false);
            new GameObject("Sprite").transform.SetParent(portal.transform, false);
            var box = new GameObject("TriggerBox");
            box.transform.SetParent(portal.transform, false);
            box.AddComponent<BoxCollider2D>().isTrigger = true;
            box.AddComponent<BasePortalTriggerBoxVC>();
            portal.AddComponent<PortalView>();
            portal.SetActive(true);
            portal.GetComponent<IsoTransform>().Position = new Vector3(3, 0, 3);
        }

        // JOBS 20.9
        [Fact]
        public void AnUnlockedInnerPortalShowsItselfAndTakesThePlayerToTheNextLevel()
        {
            WorldLevel.Load("Hall1910", BuildPortal);
            var sprite = portal.transform.Find("Sprite").gameObject;
            var nameUI = portal.transform.Find("NameUI").gameObject;
            Assert.False(sprite.activeSelf);                           // chapter 0: still locked
            Assert.Equal("To the Opera Front", nameUI.GetComponentInChildren<TextMeshProUGUI>(true).text);

            string loading = null;
            uFrameKernel.EventAggregator.GetEvent<SceneTransitionCommand>().Subscribe(c => loading = c.LoadSceneName);
            var player = WorldLevel.Player.GetComponent<BaseCharacterView>();
            player.SetPosition(new Vector3(3, 0, 3));
            Engine.RunFrames(3);
            Assert.Null(loading);                                      // a locked portal does nothing
            player.SetPosition(Vector3.zero);
            Engine.RunFrames(2);

            Lua.Run("SetPortalUnlocked(\"Portal_X_Front1910\", true)");
            Assert.True(sprite.activeSelf && nameUI.activeSelf);
            Assert.True(DialogueLua.GetActorField("Portal_X_Front1910", "IsUnlocked").AsBool);

            player.SetPosition(new Vector3(3, 0, 3));
            Engine.RunFrames(3);
            Assert.Equal("Level_Front1910", loading);
        }
    }
}
