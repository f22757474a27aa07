using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class SnsRewardTests : ScreenTest
    {
        // The shop's SNS button opens the SNS popup (after its internet check), which shows each reward; "Get"
        // opens the page and grants the GDE reward once (the button turns to "got"; a second tap grants nothing); a reward got
        // elsewhere shows as got after EncryptedStorageRefreshedEvent; "close" closes the popup.
        [Fact]
        public void EachSocialRewardIsGrantedOnceAndShownAsGot()
        {
            var shop = ShopTests.OpenShop();
            var view = Object.FindObjectOfType<SNSRewardPopupUIView>();
            System.Func<string, string, Transform> part = (i, p) => view.uiContainer.transform.Find("PanelBackground/RewardGridGroup/" + i + "/ButtonGet" + p);
            var reward = new GameDataEditor.GDEProductReward_NonRepeatableData("NonRepeatableRewardProduct_Reward_FacebookLike").rewardVirtualMoney;
            Assert.True(reward > 0);
            var currency = EncryptedStorage.GetCurrency();

            Tap(shop, "Root/Contents/PanelFreeCharge/FreeCharge/ButtonSNS");
            Assert.True(RunUntil(() => view.uiContainer.activeSelf, 1f), "no SNS popup");
            Assert.Equal("+ " + reward, part("Facebook", "/Reward/Text").GetComponent<TextMeshProUGUI>().text);
            Assert.False(part("Facebook", "/Got").gameObject.activeSelf);

            Tap(part("Facebook", "").gameObject);
            Assert.False(UnityEngine.EventSystems.UserInput.Tap(part("Facebook", "").gameObject));   // got: no second tap
            Assert.Equal(currency + reward, EncryptedStorage.GetCurrency());
            Assert.Single(Application.OpenedURLs, u => u.Contains("facebook"));
            Assert.False(part("Facebook", "").GetComponent<Button>().interactable);
            Assert.True(part("Facebook", "/Got").gameObject.activeSelf);

            EncryptedStorage.GetNonRepeatableProductReward("Reward_TwitterFollow");
            Publish(new EncryptedStorage.EncryptedStorageRefreshedEvent());
            Assert.False(part("Twitter", "").GetComponent<Button>().interactable);
            Assert.True(part("Twitter", "/Got").gameObject.activeSelf);
            Assert.True(part("Instagram", "").GetComponent<Button>().interactable);

            Tap(view.uiContainer.transform.Find("ButtonClose").gameObject);
            Assert.False(view.uiContainer.activeSelf);
        }
    }
}
