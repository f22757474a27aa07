/*
 * Scene settings that carry one GDEChapterDirectionData field for the chapter scene.
 */
using uFrame.Kernel;
using GameDataEditor;

namespace Welravia
{
    public class ChapterSceneSettings : ISceneSettings
    {
        public GDEChapterDirectionData gdeChapterDirectionData;
    }
}
