/*
 * Value-type command naming, by Unity name, the subject that should stop following, with JSON
 * conversion of that single name.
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
    
    public partial struct StopFollowingCommand : uFrame.MVVM.IJSonSerializable
    {
        
        private string _SubjectNameInUnity;

        public string SubjectNameInUnity
        {
            get
            {
                return _SubjectNameInUnity;
            }
            set
            {
                _SubjectNameInUnity = value;
            }
        }

        public string Serialize()
        {
            uFrame.Json.JSONClass classObj = new uFrame.Json.JSONClass();
            classObj.Add("SubjectNameInUnity",new uFrame.Json.JSONData(this.SubjectNameInUnity));
            return classObj.ToString();
        }

        public void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            // A null lookup for the key leaves SubjectNameInUnity as it was; since this is a
            // struct, changes apply only to the copy Deserialize is called on.
            if(jsonData["SubjectNameInUnity"] != null)
            {
                this.SubjectNameInUnity = jsonData["SubjectNameInUnity"].AsString;
            }


        }
    }
}
