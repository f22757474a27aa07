namespace Welravia
{
    using UnityEngine;
    using System.Collections.Generic;
    using UniRx;
    using System;
    using System.Linq;
    using System.Diagnostics;
    using Debug = UnityEngine.Debug;
    using uFrame.IOC;
    using uFrame.Kernel;
    using Welravia;
    using Object = UnityEngine.Object;


    /// <summary>
    /// This class is a wrapper for the the 'FxService' service.  User code should never modify
    /// this code.  Any modifications will be overwritten the next time the code is generated.
    /// </summary>
    public class FxService : FxServiceBase
    {
        private GameObject _fxRoot;
        private List<GameObject> _fxList;

        /// <summary>
        /// 
        /// This event is fired when any instances of the 'ControlFxCommand' event is published using
        /// the default controller.  To publish an event, you can use the 'Publish' method directly
        /// from any class that implements the IEventHandler, if you're using code inside uFrame specifically
        /// for a uFrame service or controller - otherwise use the 'Controller' property or 
        /// 'EventAggregator' properties - use the extension method '.Publish()' 
        /// (namespace uFrame.Kernel) to proxy to the 'EventAggregator' property.
        /// 
        /// </summary>
        public override void ControlFxCommandHandler(ControlFxCommand data)
        {
            #region User Code (ControlFxCommand)
            base.ControlFxCommandHandler(data);
            Debug.Log("[ControlFxCommandHandler]");
            for (int i = 0; i < _fxList.Count; i++)
            {
                var obj = _fxList[i];
                if (obj == null)
                    continue;

                Debug.Log(obj.name + "," + data.ObjectName);
                if (obj.name.Equals(data.ObjectName))
                {
                    ParticleLooper ps = obj.GetComponent<ParticleLooper>();
                    var bgSound = obj.GetComponent<AudioSource>();
                    
                    if (data.ControlCommand == "play")
                    {
                        obj.SetActive(true);

                        if (ps != null)
                        {
                            ps.Play();
                        }

                        if (bgSound != null)
                        {
                            bgSound.Play();
                        }
                    }
                    else if (data.ControlCommand == "stop")
                    {
                        obj.SetActive(false);
                        if (ps != null)
                        {
                            ps.Stop();
                        } 
                    }
                    else
                    {
                        Debug.LogError("no such command : " + data.ControlCommand);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 
        /// This event is fired when any instances of the 'GenerateFxCommand' event is published using
        /// the default controller.  To publish an event, you can use the 'Publish' method directly
        /// from any class that implements the IEventHandler, if you're using code inside uFrame specifically
        /// for a uFrame service or controller - otherwise use the 'Controller' property or 
        /// 'EventAggregator' properties - use the extension method '.Publish()' 
        /// (namespace uFrame.Kernel) to proxy to the 'EventAggregator' property.
        /// 
        /// </summary>
        public override void GenerateFxCommandHandler(GenerateFxCommand data)
        {
            #region User Code (GenerateFxCommand)
            base.GenerateFxCommandHandler(data);
            string fxName = data.FxName;
            Debug.Log("[GenerateFxCommandHandler]");
            Debug.Log("fxName : " + fxName);
            GameObject fxPrefab = Resources.Load<GameObject>("DirectionFx/"+fxName);
            if (fxPrefab == null)
                return;

            var fxInstance = Object.Instantiate(fxPrefab);

            if(data.PlayOnAwake)
                fxInstance.SetActive(true);
            else
                fxInstance.SetActive(false);

            fxInstance.name = data.Name;
            Vector3 adjustPosition = Vector3.zero;
            adjustPosition.x = data.Position.x - data.Position.y;
            adjustPosition.y = (data.Position.x+data.Position.y)/2;
            adjustPosition.z = data.Position.x + data.Position.y - 0.01f;
            fxInstance.transform.position += adjustPosition;
            var particleLooper = fxInstance.GetComponent<ParticleLooper>();
            if (particleLooper != null)
            {
                particleLooper.loopDelay = data.LoopDelay;
            }
            else
            {
                Debug.LogWarning("fail to set loop delay. no ParticleLooper Script.");
            }
            
            fxInstance.transform.SetParent(_fxRoot.transform);
            _fxList.Add(fxInstance);
            Debug.Log("GenerateFxCommandHandler End");
            #endregion
        }

        /// <summary>
        /// 
        /// This event is fired when any instances of the 'GenerateFxToTargetCommand' event is published using
        /// the default controller.  To publish an event, you can use the 'Publish' method directly
        /// from any class that implements the IEventHandler, if you're using code inside uFrame specifically
        /// for a uFrame service or controller - otherwise use the 'Controller' property or 
        /// 'EventAggregator' properties - use the extension method '.Publish()' 
        /// (namespace uFrame.Kernel) to proxy to the 'EventAggregator' property.
        /// 
        /// </summary>
        public override void GenerateFxToTargetCommandHandler(GenerateFxToTargetCommand data)
        {
            #region User Code (GenerateFxToTargetCommand)
            base.GenerateFxToTargetCommandHandler(data);
            string fxName = data.FxName;
            Debug.Log("[GenerateFxToTargetCommandHandler]");
            Debug.Log("fxName : " + fxName);
            GameObject fxPrefab = Resources.Load<GameObject>("DirectionFx/" + fxName);
            if (fxPrefab == null)
                return;

            var fxInstance = Object.Instantiate(fxPrefab);
            if (data.PlayOnAwake)
                fxInstance.SetActive(true);
            else
                fxInstance.SetActive(false);

            fxInstance.name = data.Name;

            var particleLooper = fxInstance.GetComponent<ParticleLooper>();
            var particleSystem = fxInstance.GetComponent<ParticleSystem>();
            if (particleSystem != null && particleSystem.main.loop)
            {

            }
            else if (particleLooper != null)
            {
                particleLooper.loopDelay = data.LoopDelay;
            }
            else
            {
                Debug.LogError("fail to set loop delay. no ParticleLooper Script or loop property set false. cancel generate procedure");
                Destroy(fxInstance);
                return;
            }

            fxInstance.transform.SetParent(data.TargetObject.transform, false);
            _fxList.Add(fxInstance);
            Debug.Log("GenerateFxToTargetCommandHandler End");
            #endregion
        }

        /// <summary>
        /// 
        /// This event is fired when any instances of the 'ClearFxCommand' event is published using
        /// the default controller.  To publish an event, you can use the 'Publish' method directly
        /// from any class that implements the IEventHandler, if you're using code inside uFrame specifically
        /// for a uFrame service or controller - otherwise use the 'Controller' property or 
        /// 'EventAggregator' properties - use the extension method '.Publish()' 
        /// (namespace uFrame.Kernel) to proxy to the 'EventAggregator' property.
        /// 
        /// </summary>
        public override void ClearFxCommandHandler(ClearFxCommand data)
        {
            #region User Code (ClearFxCommand)
            base.ClearFxCommandHandler(data);
            Debug.Log("ClearFxCommandHandler");
            for (int i = 0; i < _fxList.Count; i++)
            {
                if(_fxList[i] != null)
                    Destroy(_fxList[i]);
            }
            _fxList.Clear();
            Debug.Log("ClearFxCommandHandler End");
            #endregion
        }

        /// <summary>
        /// This function will setup the service instance.  This is a logical equivalent
        /// to a constructor.
        /// </summary>
        public override void Setup()
        {
            base.Setup();        
            _fxRoot = new GameObject("FxRoot");
            _fxRoot.transform.position = Vector3.zero;
            DontDestroyOnLoad(_fxRoot);
            _fxList = new List<GameObject>();
                                this.OnEvent<LevelEndReadyEvent>()   
                .Where(a => a.State == LevelEndReadyEventState.End)   
                .Subscribe(_ =>         
                {             
                    ClearFxCommandHandler(default(ClearFxCommand));          
                })           
                .DisposeWith(this);  
        }
    }
}
