/*
 * Defines the concrete intro scene root view model and the data-free commands and events for the
 * intro popups: policy, trigger warning, guide and GDPR. Each popup has an open command and a
 * matching end event. Every struct implements the JSON serializable interface trivially, because
 * there are no fields to carry. Serialize writes an empty JSON object and Deserialize ignores its
 * input.
 */
using UnityEngine;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    using UniRx;
    using uFrame.Json;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.ViewModels;
    
    public class IntroSceneRootViewModel : IntroSceneRootViewModelBase
    {
        /// <summary>
        /// Passes the event aggregator to the generated base and adds no state of its own.
        /// </summary>
        public IntroSceneRootViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public struct PolicyPopupEndEvent : uFrame.MVVM.IJSonSerializable
    {
		
        public string Serialize()
        {
            // There are no fields to write, so the node stays empty and every instance serializes
            // the same way.
            JSONClass serializationNode = new JSONClass();
            return serializationNode.ToString();
        }
        
        /// <summary>
        /// Nothing to restore; any input, including null or malformed text, is left unread.
        /// </summary>
        public void Deserialize(string json)
        {
        }
    }
    
    public struct OpenPolicyPopupCommand : uFrame.MVVM.IJSonSerializable
    {
		
        public string Serialize()
        {
            JSONClass serializationNode = new JSONClass();
            return serializationNode.ToString();
        }
        
        public void Deserialize(string json)
        {
        }
    }
    
    public struct OpenTriggerWarningPopupCommand : uFrame.MVVM.IJSonSerializable
    {
		
        public string Serialize()
        {
            JSONClass serializationNode = new JSONClass();
            return serializationNode.ToString();
        }
        
        public void Deserialize(string json)
        {
        }
    }
    
    public struct TriggerWarningPopupEndEvent : uFrame.MVVM.IJSonSerializable
    {
		
        public string Serialize()
        {
            JSONClass serializationNode = new JSONClass();
            return serializationNode.ToString();
        }
        
        public void Deserialize(string json)
        {
        }
    }
    
    public struct OpenWelraViaGuidePopupCommand : uFrame.MVVM.IJSonSerializable
    {
		
        public string Serialize()
        {
            JSONClass serializationNode = new JSONClass();
            return serializationNode.ToString();
        }
        
        public void Deserialize(string json)
        {
        }
    }
    
    public struct GDPRPopupEndEvent : uFrame.MVVM.IJSonSerializable
    {
		
        public string Serialize()
        {
            JSONClass serializationNode = new JSONClass();
            return serializationNode.ToString();
        }
        
        public void Deserialize(string json)
        {
        }
    }
    
    public struct WelraViaGuidePopupEndEvent : uFrame.MVVM.IJSonSerializable
    {
		
        public string Serialize()
        {
            JSONClass serializationNode = new JSONClass();
            return serializationNode.ToString();
        }
        
        public void Deserialize(string json)
        {
        }
    }
    
    /// <summary>
    /// Like every struct here, it carries no data; publishing the command is itself the whole
    /// request.
    /// </summary>
    public struct OpenGDPRPopupCommand : uFrame.MVVM.IJSonSerializable
    {
		
        public string Serialize()
        {
            JSONClass serializationNode = new JSONClass();
            return serializationNode.ToString();
        }
        
        public void Deserialize(string json)
        {
        }
    }
}
