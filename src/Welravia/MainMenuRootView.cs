/*
 * Sets up the main menu scene. It points the parent canvas at the UI camera, and once the kernel
 * has loaded it runs a coroutine. The coroutine announces the main menu status, waits a frame,
 * opens the first screen and starts the menu music. The first visit after login opens the title
 * screen, while later visits go straight to chapter or quest selection based on the CurChapter Lua
 * variable.
 */
namespace Welravia
{
    using uFrame.MVVM.Views;
    using UnityEngine;
    
    public class MainMenuRootView : MainMenuRootViewBase
    {
        private Canvas _canvasMainMenu;

        private void Awake()
        {
            _canvasMainMenu = transform.parent.GetComponent<Canvas>();
            _canvasMainMenu.worldCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        }

        public override void Unbind()
        {
            base.Unbind();
            // Clearing the flag on unbind makes every later main menu load skip the title screen.
            MainMenuRoot.IsFirstMainMenuSinceLogin = false;
        }
        
        public override void KernelLoaded()
        {
            base.KernelLoaded();

            StartCoroutine(Initialize());
        }
        
        private System.Collections.IEnumerator Initialize()
        {
            Debug.Log("Initialize", gameObject);

            Publish(new GameStatusChangeCommand(){ NextStatus = GameStatus.MainMenu });
            Publish(new MainMenuStartEvent());

            
            // Waiting one frame means the screen-opening commands are published a frame after the
            // status and start events.
            yield return null;
            
            MoveNextScreen();
            
            
            Publish(new SceneSetupEvent(){State = SceneSetupEventState.End});            
            Debug.Log("SceneSetupEventState.End");

            Publish(new SetMusicCommand(){ PlayPoint = "NewGame", SoundLayer = SoundLayer.Menu });
            Publish(new FadeInMusicCommand() { FadeInDuration = 2 });
        }

        private void MoveNextScreen()
        {
            if (MainMenuRoot.IsFirstMainMenuSinceLogin)
            {
                Publish(new OpenTitleScreenCommand());
            }
            else
            {
                int chapter = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("CurChapter").AsInt;
                // At or past the playable limit, the chapter screen opens focused on a fixed
                // chapter. Otherwise the quest selection of the current chapter opens.
                if (chapter >= MMDefine.MAX_CHAPTER_PLAYABLE)
                {
                    Publish(new OpenChapterSelectionScreenCommand() { FocusChapterNum = 4 });
                }
                else
                {
                    Publish(new OpenQuestSelectionScreenCommand() { Chapter = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("CurChapter").AsInt });
                }
            }
        }

    }
}
