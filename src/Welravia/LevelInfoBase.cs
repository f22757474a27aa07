/*
 * Holds a level's world group, level group and name as strings, and converts them to and from a
 * JSON object keyed by the property names.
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
    
    public partial class LevelInfoBase: uFrame.MVVM.IJSonSerializable
    {
        
        private System.String _WorldGroup;

        private System.String _LevelGroup;

        private System.String _LevelName;

        public System.String WorldGroup
        {
            get
            {
                return _WorldGroup;
            }
            set
            {
                _WorldGroup = value;
            }
        }

        public System.String LevelGroup
        {
            get
            {
                return _LevelGroup;
            }
            set
            {
                _LevelGroup = value;
            }
        }

        public System.String LevelName
        {
            get
            {
                return _LevelName;
            }
            set
            {
                _LevelName = value;
            }
        }

        /// <summary>
        /// Writes all three properties as string entries, in the order WorldGroup, LevelGroup,
        /// LevelName.
        /// </summary>
        public virtual string Serialize()
        {
            uFrame.Json.JSONClass classObj = new uFrame.Json.JSONClass();
            classObj.Add("WorldGroup",new uFrame.Json.JSONData(this.WorldGroup));
            classObj.Add("LevelGroup",new uFrame.Json.JSONData(this.LevelGroup));
            classObj.Add("LevelName",new uFrame.Json.JSONData(this.LevelName));
            return classObj.ToString();
        }
        
        /// <summary>
        /// Updates the existing object in place rather than creating a new one, so an instance is
        /// needed first.
        /// </summary>
        public virtual void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            // A key whose lookup is null leaves its property as it was; for example, JSON holding
            // only LevelName changes the name and keeps both groups.
            if(jsonData["WorldGroup"] != null)
            {
                this.WorldGroup = jsonData["WorldGroup"].AsString;
            }

            if(jsonData["LevelGroup"] != null)
            {
                this.LevelGroup = jsonData["LevelGroup"].AsString;
            }

            if(jsonData["LevelName"] != null)
            {
                this.LevelName = jsonData["LevelName"].AsString;
            }

        }
    }
}
