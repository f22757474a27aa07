/*
 * Shows a popup of four social-page rewards, each of which can be claimed once. The popup opens on
 * OpenSNSRewardPopupCommand. At Initialize, each of the first four grid cells is wired to a
 * RewardProduct holding a product ID and a page link. Each RewardProduct reads its claimed state
 * and reward amount from EncryptedStorage, opens its link and grants the reward when clicked, and
 * re-syncs its button when storage is refreshed.
 */
using Welravia;
using uFrame.Kernel;
using uFrame.MVVM.Views;
using UniRx;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class SNSRewardPopupUIView : SNSRewardPopupUIViewBase
    {
        private const string _REWARD_FACEBOOK_LIKE_PRODUCT_ID = "Reward_FacebookLike";
        private const string _REWARD_NAVERCAFE_SIGN_PRODUCT_ID = "Reward_NaverCafeSign";
        private const string _REWARD_TWITTER_FOLLOW_PRODUCT_ID = "Reward_TwitterFollow";
        private const string _REWARD_INSTAGRAM_FOLLOW_PRODUCT_ID = "Reward_InstagramFollow";
        private const int _REWARD_PRODUCT_MAX = 4;

        private RewardProduct[] _rewardProducts;

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            OnEvent<OpenSNSRewardPopupCommand>().Subscribe(_ => Show()).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();

            BuildRewardProduct();
        }

        private void BuildRewardProduct()
        {
            _rewardProducts = new RewardProduct[_REWARD_PRODUCT_MAX];

            var rewardGridGroupTr = uiContainer.transform.Find("PanelBackground/RewardGridGroup");

            // Grid children are matched by position, so child 0 gets the first link and product,
            // child 1 the second, and so on; reordering the children in the prefab swaps which
            // reward each cell shows.
            _rewardProducts[0] = new RewardProduct(rewardGridGroupTr.GetChild(0).gameObject, _REWARD_FACEBOOK_LIKE_PRODUCT_ID, "https://www.facebook.example/studio-page/");
            _rewardProducts[1] = new RewardProduct(rewardGridGroupTr.GetChild(1).gameObject, _REWARD_NAVERCAFE_SIGN_PRODUCT_ID, "http://cafe.community.example/studio-page");
            _rewardProducts[2] = new RewardProduct(rewardGridGroupTr.GetChild(2).gameObject, _REWARD_TWITTER_FOLLOW_PRODUCT_ID, "https://twitter.example/studio_page?lang=ko");
            _rewardProducts[3] = new RewardProduct(rewardGridGroupTr.GetChild(3).gameObject, _REWARD_INSTAGRAM_FOLLOW_PRODUCT_ID, "https://www.instagram.example/studio_page/");
        }

        public class RewardProduct
        {
            private string _productID;
            private Button _getButton;
            private TextMeshProUGUI _rewardText;
            private string _url;
            private Transform _got;

            public RewardProduct(GameObject go, string productID, string url)
            {
                _productID = productID;

                _getButton = go.transform.Find("ButtonGet").GetComponent<Button>();
                _getButton.onClick.AddListener(OnGetButtonClicked);
                // An already claimed product starts with its button disabled, and the Got marker
                // set below mirrors that state.
                _getButton.interactable = !EncryptedStorage.DidGetReward(_productID);
                _rewardText = go.transform.Find("ButtonGet/Reward/Text").GetComponent<TextMeshProUGUI>();
                // The label shows the product's virtual money reward, so an amount of 50 reads "+
                // 50".
                _rewardText.text = "+ " + EncryptedStorage.GetNRRewardProductInfo(_productID).rewardVirtualMoney;
                _got = go.transform.Find("ButtonGet/Got");
                _got.gameObject.SetActive(!_getButton.interactable);

                _url = url;

                // The filter passes only refreshes in which the reward counts as claimed, so this
                // subscription never re-enables a button; AddTo ties it to the cell's GameObject,
                // ending it when that object is destroyed.
                uFrameKernel.Instance.OnEvent<EncryptedStorage.EncryptedStorageRefreshedEvent>()
                    .Where(_ => EncryptedStorage.DidGetReward(_productID))
                    .Subscribe(_ =>
                    {
                        _getButton.interactable = !EncryptedStorage.DidGetReward(_productID);
                        _got.gameObject.SetActive(EncryptedStorage.DidGetReward(_productID));
                    }).AddTo(go);
            }

            private void OnGetButtonClicked()
            {
                // The storage check keeps the reward from being granted twice; the link opens
                // before the grant, and the button and Got marker are updated here without waiting
                // for a refresh event.
                if (EncryptedStorage.DidGetReward(_productID) == false)
                {
                    Application.OpenURL(_url);
                    EncryptedStorage.GetNonRepeatableProductReward(_productID);
                    _getButton.interactable = false;
                    _got.gameObject.SetActive(true);
                }
            }
        }
    }
}
