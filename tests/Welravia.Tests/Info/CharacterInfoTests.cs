using System;
using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// The character info screen with its four character tiles (Erik, Raoul, Daroga, Angel) over the shipped GDE records:
    /// Erik is unlocked by Quest_1 entry 1, Raoul by entry 2, Daroga and Angel by entry 3; Quest_1's field
    /// Entry_2_Relation names the line Erik_Raoul_1; Erik's targets are Raoul and Daroga.
    public class CharacterInfoTests : ScreenTest
    {
        const string Center = "PnlPopup/Center/";
        const string Desc = Center + "Mask/Description/";
        const string Targets = Center + "Targets/Viewport/Contents/";
        readonly string language = Localization.Language;

        public override void Dispose()
        {
            Localization.Language = language;
            base.Dispose();
        }

        /// The screen as the game holds it (bound at boot).
        static CharacterInfoUIView Screen() { return UnityEngine.Object.FindObjectOfType<CharacterInfoUIView>(); }

        static CharacterInfoViewModel Character(CharacterInfoUIView view, PhantomCharacters name)
        {
            return view.CharacterInfoUI.CharacterCollection.Single(c => c.Name == name);
        }

        static RelationTargetViewModel Target(CharacterInfoUIView view, PhantomCharacters subject, PhantomCharacters target)
        {
            return Character(view, subject).RelationTargetCollection.Single(t => t.Name == target);
        }

        static Transform Tile(CharacterInfoUIView view, PhantomCharacters name) { return Find<Transform>(view, "Characters/" + name); }

        static void Load(string completedEntries)
        {
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", completedEntries);
            Publish(new LoadAllDataCommand());
            Run(0.2f);
        }

        // The tiles are named from the start; a load with Quest_1 entries 1 and 2 completed unlocks
        // Erik and Raoul (Daroga stays locked: black minimap icon, a tap shows the "not unlocked" modal); Erik's line with
        // Raoul is unlocked but unverified, so it is orange under the quest header and raises the tile's notification dot,
        // while his unplayed line with Daroga shows "? ? ? ?"; a tap on Erik's tile opens his popup. A language change
        // re-reads the line text in that language.
        [Fact]
        public void LoadUnlocksCharactersAndLinesByCompletedEntries()
        {
            var view = OpenFromMenuBar<CharacterInfoUIView>("LeftButtonGroup/ButtonCharacterInfo");
            Assert.Equal("Phantom", Tile(view, PhantomCharacters.Erik).Find("TextName").GetComponent<TextMeshProUGUI>().text);   // named by the intro's load
            var notis = Record<ShowCharInfoNotiCommand>();
            Run(0.5f);
            Load("1,2");

            Assert.True(Character(view, PhantomCharacters.Erik).IsUnlocked);
            Assert.True(Character(view, PhantomCharacters.Raoul).IsUnlocked);
            Assert.False(Character(view, PhantomCharacters.Daroga).IsUnlocked);
            var raoul = Target(view, PhantomCharacters.Erik, PhantomCharacters.Raoul);
            Assert.True(raoul.DidRelationUnlockedAtLeastOne);
            Assert.Contains("<size=50>- The Opera House</size>", raoul.LocalizedDescription);
            Assert.Contains("<color=#DF8D24FF>Erik warns Raoul away from Christine.</color>", raoul.LocalizedDescription);
            Assert.Contains("? ? ? ?", Target(view, PhantomCharacters.Erik, PhantomCharacters.Daroga).LocalizedDescription);
            var noti = Assert.Single(notis);
            Assert.Equal(PhantomCharacters.Erik, noti.SubjectCharacter);
            Assert.Equal(PhantomCharacters.Raoul, noti.TargetCharacter);

            Assert.True(Tile(view, PhantomCharacters.Erik).Find("ImageNoti").gameObject.activeSelf);
            Assert.Equal(Color.black, Tile(view, PhantomCharacters.Daroga).GetComponent<CharacterInfoView>().minimapThumbnail.color);
            var modals = Record<ShowModalPopupCommand>();
            var popups = Record<OpenCharacterInfoPopupCommand>();
            Tap(view, "Characters/Daroga/Button");
            Tap(view, "Characters/Erik/Button");
            Assert.Single(modals);
            Assert.Equal(PhantomCharacters.Erik, Assert.Single(popups).CharacterName);

            Localization.Language = "de";
            Publish(new LanguageChangedEvent { Language = "de" });
            Assert.Contains("[de] Erik warns Raoul away from Christine.", raoul.LocalizedDescription);
        }

        // Erik's popup shows his full name (Phantom until Quest_16) and profile and lists only unlocked targets with an
        // unlocked line (Raoul, with a dot; Daroga is hidden); selecting Raoul shows "Relation with Raoul" and the
        // line, marks it verified (no more orange) and drops the dot; Revert returns to the profile.
        [Fact]
        public void PopupListsUnlockedTargetsAndSelectingOneVerifiesItsLines()
        {
            var view = OpenFromMenuBar<CharacterInfoUIView>("LeftButtonGroup/ButtonCharacterInfo");
            Load("1,2");
            Tap(view, "Characters/Erik/Button");
            Run(0.2f);

            var text = Find<TextMeshProUGUI>(view, Desc + "ScrollView/Viewport/Content/TextDescription");
            Assert.True(Find<Transform>(view, "PnlPopup").gameObject.activeSelf);
            Assert.Equal("Character Info Full Name Phantom", Find<TextMeshProUGUI>(view, Desc + "TextCharacterFullName").text);
            Assert.StartsWith("Character Info Desc Erik", text.text);
            var toRaoul = Find<Toggle>(view, Targets + "Target0");
            Assert.True(toRaoul.gameObject.activeSelf);
            Assert.False(Find<Transform>(view, Targets + "Target1").gameObject.activeSelf);
            Assert.True(Find<Transform>(view, Targets + "Target0/ImageNoti").gameObject.activeSelf);

            Tap(toRaoul.gameObject);
            Assert.Equal("Character Info Relation With Who Raoul", Find<TextMeshProUGUI>(view, Desc + "TextHeader").text);
            Assert.Contains("Erik warns Raoul away from Christine.", text.text);
            Assert.True(new GDERelationInfoData("Erik_Raoul_1").isVerified);
            Assert.DoesNotContain("<color=#DF8D24FF>Erik warns", Target(view, PhantomCharacters.Erik, PhantomCharacters.Raoul).LocalizedDescription);
            Assert.False(Find<Transform>(view, Targets + "Target0/ImageNoti").gameObject.activeSelf);

            Tap(view, Center + "RevertButton");
            Assert.StartsWith("Character Info Desc Erik", text.text);
            Assert.False(Find<Transform>(view, Desc + "TextHeader").gameObject.activeSelf);
        }

        // With nothing played all are locked; the end of Quest_1 entry 2 unlocks Raoul (his unlock entry)
        // and Erik's line with Raoul, with a CharacterInfo toast and a dot for Erik; a data reset locks every character and
        // line again.
        [Fact]
        public void QuestEndUnlocksCharacterAndLineAndResetLocksAll()
        {
            var view = Screen();
            Load("");
            Assert.All(view.CharacterInfoUI.CharacterCollection, c => Assert.False(c.IsUnlocked));
            var toasts = Record<EnqueueGameMessageCommand>();
            var notis = Record<ShowCharInfoNotiCommand>();

            Publish(QuestEnd("Quest_1_2"));
            Assert.True(Character(view, PhantomCharacters.Raoul).IsUnlocked);
            Assert.False(Character(view, PhantomCharacters.Erik).IsUnlocked);
            var raoul = Target(view, PhantomCharacters.Erik, PhantomCharacters.Raoul);
            Assert.True(raoul.DidRelationUnlockedAtLeastOne);
            Assert.True(raoul.RelationInfos.Single().IsUnlocked);
            Assert.Contains("Erik warns Raoul away from Christine.", raoul.LocalizedDescription);
            Assert.Equal(GameMessageType.CharacterInfo, Assert.Single(toasts).MessageInfo.MessageType);
            Assert.Equal(PhantomCharacters.Erik, Assert.Single(notis).SubjectCharacter);

            Publish(new ResetAllDataEvent { State = EventState.Completed });
            Assert.All(view.CharacterInfoUI.CharacterCollection, c => Assert.False(c.IsUnlocked));
            Assert.False(raoul.DidRelationUnlockedAtLeastOne);
            Assert.False(raoul.RelationInfos.Single().IsUnlocked);
            Assert.False(raoul.RelationInfos.Single().GDEData.isVerified);
        }
    }
}
