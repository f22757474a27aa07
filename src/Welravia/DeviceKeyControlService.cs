namespace Welravia
{
    using UnityEngine;
    using UnityEngine.Events;
    using System.Collections.Generic;
    using System.Collections;
    using UniRx;
    using System;
    using System.Linq;
    using System.Diagnostics;
    using Debug = UnityEngine.Debug;
    using uFrame.IOC;
    using uFrame.Kernel;
    using Welravia;


    /// <summary>
    /// This class is a wrapper for the the 'DeviceKeyControlService' service.  User code should never modify
    /// this code.  Any modifications will be overwritten the next time the code is generated.
    /// </summary>
    public class DeviceKeyControlService : Welravia.DeviceKeyControlServiceBase
    {
        /// <summary>
        /// Injected field
        /// </summary>
        [Inject("GameManager")]
        public GameManagerViewModel gameManager;

        private Stack<UnityAction> _stackUIDepthCallback = new Stack<UnityAction>();
        private bool _isDeviceKeyLocked = true;

        /// <summary>
        /// 
        /// This event is fired when any instances of the 'UIDepthChangedEvent' event is published using
        /// the default controller.  To publish an event, you can use the 'Publish' method directly
        /// from any class that implements the IEventHandler, if you're using code inside uFrame specifically
        /// for a uFrame service or controller - otherwise use the 'Controller' property or 
        /// 'EventAggregator' properties - use the extension method '.Publish()' 
        /// (namespace uFrame.Kernel) to proxy to the 'EventAggregator' property.
        /// 
        /// </summary>
        public override void UIDepthChangedEventHandler(UIDepthChangedEvent data)
        {
            #region User Code (UIDepthChangedEvent)
            base.UIDepthChangedEventHandler(data);
            Debug.Log("[UIDepthChangedEventHandler]");
            Debug.Log("uiDepthChangeType : " + data.UIDepthChangeType);

            var nStackCountBefore = _stackUIDepthCallback.Count;

            if (data.UIDepthChangeType == UIDepthChangeType.Push)
            {
                _stackUIDepthCallback.Push(data.Callback);
            }
            else
            {
                if (_stackUIDepthCallback.Count > 0)
                {
                    _stackUIDepthCallback.Pop();
                }
                else
                {
                    Debug.LogError("should Not Occur !! Callback");
                }
            }


            Debug.LogFormat("stackCount {0} -> {1}", nStackCountBefore, _stackUIDepthCallback.Count);
            #endregion
        }

        /// <summary>
        /// This function will setup the service instance.  This is a logical equivalent
        /// to a constructor.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
                this.OnEvent<GameStatusChangedEvent>().Subscribe(a =>
                {
                    _isDeviceKeyLocked = !(a.Status == GameStatus.Normal ||
                                           a.Status == GameStatus.MainMenu ||
                                           a.Status == GameStatus.Popup);

                }).DisposeWith(this);
        }

        public void Update()
        {
            if (_isDeviceKeyLocked)
                return;

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OperateBackButton();
            }

            if (Input.GetKeyDown(KeyCode.Home))
            {
                OperateHomeButton();
            }
        }

        public void OperateBackButton()
        {
            Debug.Log("[OperateBackButton]");
            Debug.LogFormat("before - stackCount : {0}, status : {1}", _stackUIDepthCallback.Count, gameManager.GameStatus);

            if (_stackUIDepthCallback.Count > 0)
            {
                _stackUIDepthCallback.Peek().Invoke();
            }
            else
            {
                if (gameManager == null)
                {
                    Debug.LogWarning("gameManager == null");
                    return;
                }

                if (gameManager.GameStatus == GameStatus.MainMenu)
                {
                    this.Publish(new ShowPredefinedPopupCommand
                    {
                        PredefinedPopupType = PredefinedPopupType.QuitGame
                    });
                }
                else if (gameManager.GameStatus == GameStatus.Normal)
                {
                    this.Publish(default(OpenPauseUICommand));
                }
            }

            Debug.LogFormat("after - stackCount : {0}", _stackUIDepthCallback.Count);
        }

        public void OperateHomeButton()
        {
            if (gameManager.GameStatus == GameStatus.Normal)
            {
                Debug.Log("HomeButtonOperation : Pause");
                this.Publish(default(OpenPauseUICommand));
            }
        }
    }
}
