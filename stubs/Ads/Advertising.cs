// Stand-in for a rewarded-video ad service (the ad network the game asks for an ad): no network is reached. An ad
// asked for plays for a moment of the player loop (PlaySeconds of unscaled time) and then reports that it was watched
// to the end, or that it failed when FailsToShow (stand-in only) is set.
using System;
using UnityEngine;

namespace Ads
{
    public static class Advertising
    {
        public const float PlaySeconds = 1f;

        static Advertising() { Engine.Resetting += () => FailsToShow = false; }

        // Stand-in only: the ads asked for from now on fail (no ad to show).
        public static bool FailsToShow { get; set; }

        public static void ShowRewardedAd(Action onCompleted, Action onFailed)
        {
            var go = new GameObject("[RewardedAd]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.AddComponent<AdPlayer>().done = FailsToShow ? onFailed : onCompleted;
        }

        sealed class AdPlayer : MonoBehaviour
        {
            public Action done;
            float left = PlaySeconds;

            void Update()
            {
                left -= Time.unscaledDeltaTime;
                if (left > 0f) return;
                Destroy(gameObject);
                var a = done;
                done = null;
                if (a != null) a();
            }
        }
    }
}
