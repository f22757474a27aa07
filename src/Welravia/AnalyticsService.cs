namespace Welravia
{
    using UnityEngine;
    using UniRx;
    using System;
    using System.Diagnostics;
    using Debug = UnityEngine.Debug;
    using uFrame.IOC;
    using Firebase.Analytics;
    using Welravia;


    /// <summary>
    /// This class is a wrapper for the the 'AnalyticsService' service.  User code should never modify
    /// this code.  Any modifications will be overwritten the next time the code is generated.
    /// </summary>
    public class AnalyticsService : global::Welravia.AnalyticsServiceBase
    {
        private const string analyticsEventHintUse = "hint_use";
        private const string analyticsEventIAPPurchase = "custom_in_app_purchase";

        /// <summary>
        /// This function will setup the service instance.  This is a logical equivalent
        /// to a constructor.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            this.OnEvent<AnalyticsQuestEndEvent>()
                .Subscribe(evt =>
                {
                    QuestEnd(evt);
                });
            this.OnEvent<AnalyticsHintUseEvent>()
                .Subscribe(evt =>
                {
                    UseHint(evt);
                });
            this.OnEvent<AnalyticsIAPPurchaseEvent>()
                .Subscribe(evt =>
                {
                    IAPPurchase(evt);
                });
        }

        private void QuestEnd(AnalyticsQuestEndEvent evt)
        {
            FirebaseAnalytics.LogEvent(evt.EventID + "_end");
        }

        private void UseHint(AnalyticsHintUseEvent evt)
        {
            FirebaseAnalytics.LogEvent(analyticsEventHintUse, new Parameter[]
            {
                new Parameter("event_full_id", evt.EventID)
            });
        }

        private void IAPPurchase(AnalyticsIAPPurchaseEvent evt)
        {
            FirebaseAnalytics.LogEvent(analyticsEventIAPPurchase, new Parameter[]
            {
                new Parameter("product_id", evt.ProductID),
                new Parameter("event_id", evt.EventID)
            });
        }
    }
}
