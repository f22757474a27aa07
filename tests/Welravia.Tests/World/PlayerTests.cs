/*
 * Tests the player and the other characters in Level_Hall1910. It covers tap-to-walk through the
 * player's PolyNavAgent and how each game status blocks or frees control. It also covers switching
 * the playable character, moving at the actor's speed, direct placement and the Erik follow tree.
 * The rest checks how characters leave the collection at level end, how the body animates and
 * times action animations, and the think icon's gossip. The constructor caches the player and its
 * agent; Pos compares screen positions in x and y only.
 */
using System.Linq;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using PixelCrushers.DialogueSystem;
using PolyNav;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Welravia.Tests
{
    /// The player and characters in a started level (Level_Hall1910; the player, Christine, stands at the entrance).
    public class PlayerTests : WorldLevel
    {
        readonly GameObject player;
        readonly PolyNavAgent agent;

        public PlayerTests()
        {
            player = Player;
            agent = player.GetComponent<PolyNavAgent>();
        }

        /// <summary>
        /// The implicit Vector3 to Vector2 conversion drops z, so positions are compared on screen
        /// only.
        /// </summary>
        static Vector2 Pos(GameObject go) { return go.transform.position; }

        [Fact]
        public void TappingTheGroundWalksThePlayerThereUnlessTheTapIsTooCloseOrOnUI()
        {
            var start = Pos(player);
            // This offset is about 0.22 long (the square root of 0.04 + 0.01), under the 0.35
            // threshold.
            TapGround(start + new Vector2(0.2f, 0.1f));                  // closer than 0.35: ignored
            Assert.False(agent.hasPath);
            TapGround(start + new Vector2(2, 0), overUI: true);          // a tap on UI: ignored once
            Assert.False(agent.hasPath);

            var goal = start + new Vector2(2, 1);
            TapGround(goal);
            Assert.True(agent.hasPath);
            // A TouchPointerUI animator appears at the tapped point.
            Assert.Contains(Object.FindObjectsOfType<Animator>(), a => a.name.StartsWith("TouchPointerUI") && Vector2.Distance(a.transform.position, goal) < 0.01f);
            Assert.True(RunUntil(() => !agent.hasPath, 5f));
            // The walk ends within the agent's stopping distance of the goal, plus 0.01 tolerance.
            Assert.True(Vector2.Distance(Pos(player), goal) <= agent.stoppingDistance + 0.01f, "player at " + Pos(player));
        }

        [Fact]
        public void EventAndPopupStatusBlockThePlayerAndStopItsWalkNormalAndMinigameFreeIt()
        {
            var basePlayer = player.GetComponent<BasePlayerView>().BasePlayer;
            Assert.True(basePlayer.IsControllable);
            Assert.False(Camera.main.GetComponent<AudioListener>().enabled);   // the player hears instead
            TapGround(Pos(player) + new Vector2(3, 0));
            // One tick lets the walk begin before Event status clears the path.
            Engine.Tick(Host.Boot.FrameTime);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            Assert.False(basePlayer.IsControllable);
            Assert.False(agent.hasPath);
            var stopped = Pos(player);
            // A tap during Event status is ignored: the position is unchanged half a second later.
            TapGround(stopped + new Vector2(-3, 0));
            Run(0.5f);
            Assert.Equal(stopped, Pos(player));

            // Minigame and Normal give control back, and Popup takes it away.
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Minigame });
            Assert.True(basePlayer.IsControllable);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            Assert.False(basePlayer.IsControllable);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Assert.True(basePlayer.IsControllable);

            // The Start state of a level end also takes control away.
            Publish(new LevelEndReadyEvent { State = LevelEndReadyEventState.Start, LevelScene = Object.FindObjectOfType<LevelScene>() });
            Assert.False(basePlayer.IsControllable);
        }

        [Fact]
        public void SwitchingToACharacterInTheLevelSwapsBodiesAndPlacesAndTellsTheGame()
        {
            int changed = 0;
            // Counts PlayerCharacterChangedEvent publications, so the switch must publish exactly
            // one.
            uFrameKernel.EventAggregator.GetEvent<PlayerCharacterChangedEvent>().Subscribe(_ => changed++);
            var raoul = Field("Characters/Raoul");                  // placed by the level's data at Position_Raoul
            var playerIso = player.GetComponent<BaseCharacterView>().isoTransform.Position;

            Publish(new SetPlayerCharacterCommand { PlayerCharacter = PlayableCharacter.Raoul });
            Assert.Equal("Raoul", DialogueLua.GetActorField("Player", "PlayerCharacter").AsString);
            Assert.Equal(1, changed);
            // The two swap places: the player object takes Raoul's (5, 0, 5) and Raoul takes the
            // player's old position.
            Assert.Equal(new Vector3(5, 0, 5), player.GetComponent<BaseCharacterView>().isoTransform.Position);
            Assert.Equal(playerIso, raoul.GetComponent<BaseCharacterView>().isoTransform.Position);
            Assert.Equal("Raoul", player.GetComponent<BasePlayerView>().BasePlayer.NameInGame);
        }

        [Fact]
        public void CharactersWalkAtTheirActorSpeedArePlacedStoppedAndFollowOthers()
        {
            var view = player.GetComponent<BaseCharacterView>();
            Assert.Equal(2f, agent.maxSpeed);                       // actor field Speed of Christine
            view.Move(Pos(player) + new Vector2(4, 0));
            Run(1f);
            var walked = Pos(player).x;
            // Traced: a speed of 2 for 1 s gives about 2 units, with slack for speeding up and
            // frame steps.
            Assert.InRange(walked, 1.5f, 2.5f);                    // about 2 units in 1 s
            view.StopMove();
            Run(0.5f);
            // After StopMove the x position stays where it was.
            Assert.Equal(walked, Pos(player).x);

            // SetPosition sets the iso position, and the Unity position follows at once.
            view.SetPosition(new Vector3(1, 0, 2));
            Assert.Equal(new Vector3(1, 0, 2), view.isoTransform.Position);
            var unity = new Vector3(1, 0, 2).IsoToUnitySpace();
            Assert.True(Vector2.Distance(Pos(player), unity) < 0.01f);

            // Follow: Erik's child tree "FollowTarget" gets the target and walks him after it until told to stop.
            var erik = Field("Characters/Erik");
            var follow = erik.transform.Find("FollowTarget").GetComponent<BehaviorDesigner.Runtime.BehaviorTree>();
            // The follow tree is idle before any command arrives.
            Assert.NotEqual(BehaviorDesigner.Runtime.Tasks.TaskStatus.Running, follow.ExecutionStatus);
            Publish(new FollowTargetCommand { SubjectNameInUnity = "Erik", TargetNameInUnity = "Player" });
            // The command writes the target into the tree's "target" variable.
            Assert.Same(player, follow.GetVariable("target").GetValue());
            Run(3f);
            Assert.True(Vector2.Distance(Pos(erik), Pos(player)) <= 1.1f, "Erik at " + Pos(erik) + ", player at " + Pos(player));
            Publish(new StopFollowingCommand { SubjectNameInUnity = "Raoul" });      // another character: no effect
            WalkTo(Vector3.zero);
            Run(1f);
            // Erik has kept within 1.1 units of the player after the player's move.
            Assert.True(Vector2.Distance(Pos(erik), Pos(player)) <= 1.1f, "Erik at " + Pos(erik) + ", player at " + Pos(player));
            Publish(new StopFollowingCommand { SubjectNameInUnity = "Erik" });
            // Two frames let the stop take effect before the player moves.
            Engine.RunFrames(2);
            var stopped = Pos(erik);
            WalkTo(new Vector3(-3, 0, 3));
            Assert.Equal(stopped, Pos(erik));
        }

        [Fact]
        public void AtLevelEndTheCharactersGoBackToThePoolAndLeaveTheCollection()
        {
            var raoul = Field("Characters/Raoul");
            var characters = GameManager.CharacterCollection;
            Assert.Contains(raoul, characters);
            Assert.Contains(player, characters);
            Assert.Equal(ObjectType.Character, raoul.GetComponent<BaseCharacterView>().BaseCharacter.ObjectType);

            Publish(new LevelEndReadyEvent { State = LevelEndReadyEventState.End, LevelScene = Object.FindObjectOfType<LevelScene>() });
            // One tick lets the characters be removed after the End state.
            Engine.Tick(Host.Boot.FrameTime);
            Assert.DoesNotContain(raoul, characters);
            Assert.DoesNotContain(player, characters);
            // The check accepts either a destroyed Raoul or an inactive one.
            Assert.False(raoul != null && raoul.activeInHierarchy);
        }

        [Fact]
        public void TheBodyAnimatesWalkingTurnsTowardItsMotionAndTimesActionAnimations()
        {
            var view = player.GetComponent<BaseCharacterView>();
            var body = view.body;
            var auto = body.GetComponent<Anima2dCharacterAutoAction>();
            var front = body.Find("Front").GetComponent<Animator>();
            var back = body.Find("Back").GetComponent<Animator>();

            view.Move(Pos(player) + new Vector2(2, 1));                 // up and to the right
            Engine.RunFrames(3);
            Assert.True(front.GetBool("isMoving") && back.GetBool("isMoving"));
            // Moving up and to the right mirrors the body (scale x of -1) and shows the back
            // sprites instead of the front ones.
            Assert.Equal(-1f, body.localScale.x);
            Assert.True(body.Find("Back/Sprites").gameObject.activeSelf);
            Assert.False(body.Find("Front/Sprites").gameObject.activeSelf);
            Assert.True(RunUntil(() => !agent.hasPath, 5f));
            Engine.RunFrames(2);
            Assert.False(front.GetBool("isMoving"));

            view.Move(Pos(player) + new Vector2(-2, -1));               // down and to the left
            Engine.RunFrames(3);
            // Moving down and to the left restores the scale and shows the front sprites.
            Assert.Equal(1f, body.localScale.x);
            Assert.True(body.Find("Front/Sprites").gameObject.activeSelf);
            view.StopMove();
            Engine.RunFrames(2);

            bool waved = false;
            // The action sets the animator bool named after it and runs the callback once its
            // duration has passed: not by 0.5 s, but by 1.1 s, when WaveEnd is set.
            auto.PlayAnimation("Wave", 1f, () => waved = true);
            Engine.Tick(Host.Boot.FrameTime);
            Assert.True(front.GetBool("Wave"));
            Run(0.5f);
            Assert.False(waved);
            Run(0.6f);
            Assert.True(waved);
            Assert.True(front.GetBool("WaveEnd"));

            bool bowed = false;                                         // walking cuts an action short
            auto.PlayAnimation("Bow", 5f, () => bowed = true);
            // A move starts within the 5 s action, and the callback has already run three frames
            // later.
            view.Move(Pos(player) + new Vector2(1, 0));
            Engine.RunFrames(3);
            Assert.True(bowed);
        }

        [Fact]
        public void TheThinkIconShowsInNormalStatusAndAGossipLineIsUsedOnlyOnceALevel()
        {
            var icon = player.transform.Find("TriggerIcon").GetComponent<Canvas>();
            Assert.True(icon.enabled);                                  // GossipTouch/Christine has a line
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            Assert.False(icon.enabled);
            // UserInput.Tap reports false, so the disabled icon's button takes no input.
            Assert.False(UserInput.Tap(icon.GetComponentInChildren<UnityEngine.UI.Button>().gameObject), "the hidden icon took a tap");
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Assert.True(icon.enabled);

            string barked = null;
            uFrameKernel.EventAggregator.GetEvent<StartGossipCommand>().Subscribe(c => barked = c.conversationTitle);
            // The click is invoked directly, bypassing the input path.
            icon.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal("GossipTouch/Christine", barked);
            Run(5f);
            // After 5 s the icon is hidden.
            Assert.False(icon.enabled);                                 // its only line was used in this level
        }
    }
}
