/*
 * Sets up portal view models from dialogue database data. Setup tags the view model, loads its
 * Status and IsUnlocked actor fields, and classifies the portal as outer or inner from its Unity
 * name. Inner portals then run SetupNextLevel, which parses destination level names out of that
 * same name and adds a LevelInfo for each to the portal's NextLevelCollections.
 */
namespace Welravia
{
    using UnityEngine;
    using System.Linq;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using uFrame.MVVM;
    using PixelCrushers.DialogueSystem;
    using Actor = PixelCrushers.DialogueSystem.Actor;
    using Location = PixelCrushers.DialogueSystem.Location;
    using System.Collections.Generic;
    
    
    public partial class BasePortalController : BasePortalControllerBase
    {
        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel GameManager { get; set; }
        public override void SetupObject(BaseObjectViewModel baseObject, GameObject go)
        {
            base.SetupObject(baseObject, go);
            Debug.Log("SetupObject", go);
            BasePortalViewModel vm = baseObject as BasePortalViewModel;
            vm.ObjectType = ObjectType.Portal;
            vm.Status = DialogueLua.GetActorField(vm.NameInUnity, "Status").AsInt;
            vm.IsUnlocked = DialogueLua.GetActorField(vm.NameInUnity, "IsUnlocked").AsBool;
            // Example: a name containing Map, such as MapGate, gives Outer; any other name gives
            // Inner.
            vm.Type = baseObject.NameInUnity.Contains("Map") ? PortalType.Outer : PortalType.Inner;

            // If the portal is in current level, Setup Portal.NextLevel
            if(vm.Type == PortalType.Inner)
            {
                vm.ExecuteSetupNextLevel();
            }
        }
        
        public override void SetupNextLevel(BasePortalViewModel basePortal)
        {
            base.SetupNextLevel(basePortal);
            Debug.Log("SetupNextLevel");
            // Get Level List from portal
            string[] levels = basePortal.NameInUnity.Split('_');
            List<string> nextLevelList = new List<string>(levels);
            // Example: Portal_Town_Forest_Cave splits into four parts, and dropping the first two
            // leaves Forest and Cave. A name with fewer than two parts makes RemoveRange throw
            // ArgumentException.
            nextLevelList.RemoveRange(0, 2);
            for(int i = 0; i < nextLevelList.Count; ++i)
            {
                var nextLevel = new LevelInfo();
                Location foundLocation = DialogueManager.MasterDatabase.locations.Find( (Location location) => { return string.Equals(location.Name, nextLevelList[i]); } );
                nextLevel.LevelName = foundLocation.Name;
                nextLevel.LevelGroup = DialogueLua.GetLocationField(nextLevel.LevelName, "LevelGroup").AsString;
                Debug.LogFormat("Add nextLevel to list. LevelName : {0}, LevelGroup : {1}", nextLevel.LevelName, nextLevel.LevelGroup);
                // Entries are appended to whatever the collection already holds.
                basePortal.NextLevelCollections.Add(nextLevel);
            }
        }
    }
}
