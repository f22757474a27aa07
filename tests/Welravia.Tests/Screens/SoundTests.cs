using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class SoundTests : ScreenTest
    {
        static GameSoundService Sound { get { return Object.FindObjectOfType<GameSoundService>(); } }
        // The service's sources, in the order it adds them: BGM, ambient BGM, direction SFX, UI SFX.
        static AudioSource Source(int i) { return Sound.GetComponents<AudioSource>()[i]; }
        static string Bgm { get { return Source(0).isPlaying ? Source(0).clip.name : null; } }

        // The highest non-empty layer plays (Entry over Menu), looping, with its ambient clips repeating;
        // refresh cross-fades only when a layer changed; the end action runs once the music is set.
        [Fact]
        public void HighestLayerPlaysAndRefreshOnlyOnChange()
        {
            int ended = 0;
            Publish(new SetMusicCommand { PlayPoint = "NewGame", SoundLayer = SoundLayer.Menu, RefreshMusic = true, FadeInDuration = 0.2f, FadeOutDuration = 0.2f, EndAction = () => ended++ });
            Run(1f);
            Assert.Equal("BGM_NewGame", Bgm);
            Assert.True(Source(0).loop);
            Assert.Equal(1, ended);
            Run(3.5f);
            Assert.Contains(Source(1).playedClips, c => c.name == "Env_Wind");

            Publish(new SetMusicCommand { PlayPoint = "Ending", SoundLayer = SoundLayer.Entry, RefreshMusic = true, FadeInDuration = 0.2f, FadeOutDuration = 0.2f });
            Run(1f);
            Assert.Equal("BGM_Ending", Bgm);

            var plays = Source(0).playedClips.Count;
            Publish(new RefreshMusicCommand { FadeInDuration = 0.2f, FadeOutDuration = 0.2f, EndAction = () => ended++ });
            Assert.Equal(2, ended);
            Run(1f);
            Assert.Equal(plays, Source(0).playedClips.Count);

            Publish(new ClearMusicCommand { SoundLayer = SoundLayer.Entry, RefreshMusic = true, FadeInDuration = 0.2f, FadeOutDuration = 0.2f });
            Run(1f);
            Assert.Equal("BGM_NewGame", Bgm);

            Publish(new ClearAllMusicCommand { RefreshMusic = true, FadeInDuration = 0.2f, FadeOutDuration = 0.2f });
            Run(1f);
            Assert.Null(Bgm);
        }

        // A level start plays the level's music (GDE LevelMusicSetting whose condition holds) with a
        // fade-in; leaving the level to the menu clears it; a quest end clears the Entry layer.
        [Fact]
        public void LevelStartAndEndSetAndClearTheLevelMusic()
        {
            SceneManager.LoadScene("Level_Hall1910", LoadSceneMode.Additive);
            Run(0.2f);
            var level = Object.FindObjectOfType<LevelScene>();
            level.levelField.SetActive(true);                 // as the level manager does before the level starts
            Publish(new LevelStartReadyEvent { State = LevelStartReadyEventState.Start, LevelScene = level });
            Run(1.5f);
            Assert.Equal("BGM_NewGame", Bgm);

            Publish(new SetMusicCommand { PlayPoint = "Ending", SoundLayer = SoundLayer.Entry, RefreshMusic = true, FadeInDuration = 0.2f, FadeOutDuration = 0.2f });
            Run(1f);
            Assert.Equal("BGM_Ending", Bgm);
            Publish(QuestEnd("Quest_1_1"));
            Publish(new RefreshMusicCommand { FadeInDuration = 0.2f, FadeOutDuration = 0.2f });
            Run(1f);
            Assert.Equal("BGM_NewGame", Bgm);

            Publish(new LevelEndReadyEvent { State = LevelEndReadyEventState.Start, SceneTransitionType = SceneTransitionType.LevelToMenu });
            Run(2f);
            Assert.Null(Bgm);
        }

        // Effect sounds play their GDE "SE_<name>" file on the direction or UI source; a UI sound that
        // waits for completion is skipped while another UI sound still plays.
        [Fact]
        public void EffectSoundsPlayOnTheirSourceAndUiSoundsCanWait()
        {
            Publish(new PlayEffectSoundCommand { SoundName = "Coins_01" });
            Assert.Equal("Coins_01", Source(2).playedClips.Last().name);

            Publish(new PlayUIEffectSoundCommand { SoundName = "button" });
            Assert.Equal("button", Source(3).playedClips.Last().name);
            Assert.Empty(Source(2).playedClips.Where(c => c.name == "button"));

            Source(3).PlayOneShot(AudioClip.Create("long", 44100 * 5, 2, 44100, false));   // a UI sound still playing
            var count = Source(3).playedClips.Count;
            Publish(new PlayUIEffectSoundCommand { SoundName = "PaperFlip_03", WaitForComplete = true });
            Assert.Equal(count, Source(3).playedClips.Count);
            Publish(new PlayUIEffectSoundCommand { SoundName = "PaperFlip_03" });
            Assert.Equal("PaperFlip_03", Source(3).playedClips.Last().name);
        }

        // A channel volume 0..10 maps to -80..0 dB at once, or smoothly over a duration.
        [Fact]
        public void SetVolumeMapsToDecibelsAtOnceOrOverTime()
        {
            float v;
            Publish(new SetVolumeCommand { ChannelName = "BGMVolume", Volume = 10 });
            Sound.mixer.GetFloat("BGMVolume", out v);
            Assert.Equal(0f, v, 3);
            Publish(new SetVolumeCommand { ChannelName = "BGMVolume", Volume = 0, Duration = 1f });
            Assert.False(Sound.setVolumeEnd);
            Run(0.5f);
            Sound.mixer.GetFloat("BGMVolume", out v);
            Assert.InRange(v, -79f, -1f);
            Run(1f);
            Sound.mixer.GetFloat("BGMVolume", out v);
            Assert.Equal(-80f, v, 1);
            Assert.True(Sound.setVolumeEnd);
        }

        // The music ducks (OnUI snapshot) while any UI layer is open.
        [Fact]
        public void MusicDucksWhileUiLayersAreOpen()
        {
            var sound = Sound;
            Publish(new UIDepthChangedEvent(UIDepthChangeType.Push));
            Publish(new UIDepthChangedEvent(UIDepthChangeType.Push));
            Assert.Same(sound.onUISnapshot, sound.mixer.currentSnapshot);
            Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop));
            Assert.Same(sound.onUISnapshot, sound.mixer.currentSnapshot);
            Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop));
            Assert.Same(sound.defaultSnapshot, sound.mixer.currentSnapshot);
        }

        // A button's click sound plays on touch up after a touch down, not after the pointer left, and not
        // while the button is not interactable (the chapter nodes from 5 on).
        [Fact]
        public void ButtonClickSoundFollowsThePointerAndInteractability()
        {
            PlayToMainMenu();
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            TapToStart();                                                   // the chapters
            const string nodes = "MainMenuScene/Canvas/ChapterSelectionScreen/UIContainer/ScrollRect/Viewport/Content/";
            var node = GameObject.Find(nodes + "ChapterNode_1/UIContainer");
            var sounds = Record<PlayUIEffectSoundCommand>();
            var data = new PointerEventData(null);

            ExecuteEvents.Execute(node, data, ExecuteEvents.pointerDownHandler);
            Assert.Empty(sounds);
            ExecuteEvents.Execute(node, data, ExecuteEvents.pointerExitHandler);
            ExecuteEvents.Execute(node, data, ExecuteEvents.pointerUpHandler);
            Assert.Empty(sounds);

            Assert.False(UserInput.Tap(GameObject.Find(nodes + "ChapterNode_5/UIContainer")));
            Assert.Empty(sounds);
            Tap(node);
            Assert.Equal("button", Assert.Single(sounds).SoundName);
        }

        // An animation event's sound name becomes an effect sound.
        [Fact]
        public void AnimationEventPlaysAnEffectSound()
        {
            var go = new GameObject("Animated");
            go.AddComponent<PlayAnimationEffectSound>();
            go.SendMessage("PlayEffectSound", "SecretDoorXylo");
            Assert.Equal("SecretDoorXylo", Source(2).playedClips.Last().name);
        }

        // A play point without ambient clips, set on a layer whose point had some, stops the old ambient clips.
        [Fact]
        public void ANewPlayPointWithoutAmbientClipsStopsTheOldOnes()
        {
            Publish(new SetMusicCommand { PlayPoint = "NewGame", SoundLayer = SoundLayer.Menu, RefreshMusic = true, FadeInDuration = 0.2f, FadeOutDuration = 0.2f });
            Run(4.5f);
            Assert.Contains(Source(1).playedClips, c => c.name == "Env_Wind");
            Publish(new SetMusicCommand { PlayPoint = "Ending", SoundLayer = SoundLayer.Menu, RefreshMusic = true, FadeInDuration = 0.2f, FadeOutDuration = 0.2f });
            Run(1f);
            Assert.Equal("BGM_Ending", Bgm);
            var winds = Source(1).playedClips.Count(c => c.name == "Env_Wind");
            Run(8f);
            Assert.Equal(winds, Source(1).playedClips.Count(c => c.name == "Env_Wind"));
        }
    }
}
