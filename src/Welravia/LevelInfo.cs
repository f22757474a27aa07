/*
 * Level descriptor whose name-based constructor fills the level and world groups from the dialogue
 * database's location fields for that level; the parameterless constructor leaves all three values
 * unset.
 */
namespace Welravia
{
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using uFrame.MVVM;
    using PixelCrushers.DialogueSystem;

    /// <summary>
	/// Represents the LevelInfo object.
    /// </summary>
    public partial class LevelInfo : LevelInfoBase
    {
        public LevelInfo() : base()
        {

        }
        public LevelInfo(string levelName)
        {
            this.LevelName = levelName;
            this.LevelGroup = DialogueLua.GetLocationField(this.LevelName, "LevelGroup").AsString;
            this.WorldGroup = DialogueLua.GetLocationField(this.LevelName, "WorldGroup").AsString;
        }
    }
}
