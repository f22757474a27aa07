// The host's online parts: the internet check's address (a setting of MMTools, pointed at the stand-in page served on
// this machine, or at env WELRAVIA_INTERNET_CHECK), the Android build's first scene (ObbScene: the ObbDownloader boot
// step, which opens IntroScene through its own code) and the cloud service screen, on the game-wide canvas beside the
// Settings screen that opens it.
using System;
using Stubs.Web;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welravia;

namespace Host
{
    public static class Online
    {
        public const string ObbScene = "ObbScene";

        public static void Register()
        {
            MMTools.InternetCheckUri = Environment.GetEnvironmentVariable("WELRAVIA_INTERNET_CHECK") ?? WebPage.Address;
            SceneManager.RegisterScene(ObbScene, () => new GameObject("ObbDownloader").AddComponent<ObbDownloader>());
        }

        /// The cloud service screen (OpenCloudServiceUICommand, from the Settings screen's Cloud button): its panel's
        /// header, description and buttons under the uiContainer (hidden until the screen shows). The view binds the
        /// buttons itself and uses the shared "CloudServiceUI" view model.
        public static void BuildCloudScreen(GameObject canvas)
        {
            var go = Scenes.Child(canvas, "CloudServiceUI");
            var container = Scenes.Child(go, "UIContainer");
            var panel = Scenes.Child(container, "PanelCloudService");
            Scenes.Child<TextMeshProUGUI>(panel, "Header/Text");
            Scenes.Child<TextMeshProUGUI>(panel, "TextDesc");
            foreach (var button in new[] { "ButtonConnect", "ButtonBackup", "ButtonRestore", "ButtonClose" })
                Scenes.Child<TextMeshProUGUI>(Scenes.Child<Button>(panel, "ButtonGroup/" + button).gameObject, "Text");
            container.SetActive(false);
            MenuScreens.AddSoundActivators(go);   // the buttons play the click sound, as on the other screens
            go.AddComponent<CloudServiceUIView>().uiContainer = container;
        }
    }
}
