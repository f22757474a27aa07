using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class SnsRewardTests : GameTest
    {
        // JOBS 15.7: the SNS popup opens on its command and shows each reward; "Get" opens the page and grants the GDE reward
        // once (the button turns to "got"; a second tap grants nothing); a reward got elsewhere shows as got after
        // EncryptedStorageRefreshedEvent.
        [Fact]
        public void EachSocialRewardIsGrantedOnceAndShownAsGot()
        {
            var items = new[] { "Facebook", "NaverCafe", "Twitter", "Instagram" };
            var view = UI.Build<SNSRewardPopupUIView>("SNSRewardPopup", items.SelectMany(i => new[]
            {
                "PanelBackground/RewardGridGroup/" + i + "/ButtonGet", "PanelBackground/RewardGridGroup/" + i + "/ButtonGet/Reward/Text",
                "PanelBackground/RewardGridGroup/" + i + "/ButtonGet/Got",
            }).ToArray());
            Run(0.1f);
            System.Func<string, string, Transform> part = (i, p) => view.uiContainer.transform.Find("PanelBackground/RewardGridGroup/" + i + "/ButtonGet" + p);
            var reward = new GameDataEditor.GDEProductReward_NonRepeatableData("NonRepeatableRewardProduct_Reward_FacebookLike").rewardVirtualMoney;
            Assert.True(reward > 0);

            Publish(new OpenSNSRewardPopupCommand());
            Assert.True(view.uiContainer.activeSelf);
            Assert.Equal("+ " + reward, part("Facebook", "/Reward/Text").GetComponent<TextMeshProUGUI>().text);
            Assert.False(part("Facebook", "/Got").gameObject.activeSelf);

            part("Facebook", "").GetComponent<Button>().onClick.Invoke();
            part("Facebook", "").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(reward, EncryptedStorage.GetCurrency());
            Assert.Single(Application.OpenedURLs, u => u.Contains("facebook"));
            Assert.False(part("Facebook", "").GetComponent<Button>().interactable);
            Assert.True(part("Facebook", "/Got").gameObject.activeSelf);

            EncryptedStorage.GetNonRepeatableProductReward("Reward_TwitterFollow");
            Publish(new EncryptedStorage.EncryptedStorageRefreshedEvent());
            Assert.False(part("Twitter", "").GetComponent<Button>().interactable);
            Assert.True(part("Twitter", "/Got").gameObject.activeSelf);
            Assert.True(part("Instagram", "").GetComponent<Button>().interactable);
        }
    }
}
