/*
 * Reacts to ChangeChapterCommand by recording the chapter in Dialogue System Lua variables, then
 * publishing ChapterChangedEvent. The subscription is made in Setup, so nothing is handled before
 * Setup runs.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using UniRx;

namespace Welravia
{
    public class ChapterServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();

            this.OnEvent<ChangeChapterCommand>()
                .Subscribe(ChangeChapterCommandHandler);
        }

        public virtual void ChangeChapterCommandHandler(ChangeChapterCommand data)
        {

        }
    }

    public class ChapterService : ChapterServiceBase
    {
        public override void ChangeChapterCommandHandler(ChangeChapterCommand data)
        {
            base.ChangeChapterCommandHandler(data);

            int chapter = data.Chapter;
            DialogueLua.SetVariable("CurChapter", chapter);

            // Keeps the highest chapter reached. For example, a stored value of 2 and a command
            // for chapter 3 stores 3. A later command for chapter 1 leaves the stored value at 3.
            int lastCompletedChapter = DialogueLua.GetVariable("LastCompletedChapterByStoryOrder").AsInt;
            if (chapter > lastCompletedChapter)
                DialogueLua.SetVariable("LastCompletedChapterByStoryOrder", chapter);

            this.Publish(new ChapterChangedEvent { Chapter = data.Chapter });
        }
    }
}
