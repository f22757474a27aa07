using System.Collections.Generic;
using Host;
using uFrame.Kernel;
using UniRx;
using Xunit;

namespace Welravia.Tests
{
    public class ShopTests : GameTest
    {
        // JOBS 15.2, 15.3 (issue 11): with the store initialised at boot, buying a currency pack or a chapter bundle (what
        // the shop's purchase buttons call) is answered unpaid by the billing service: no currency is added, no bundle
        // is recorded, no quest is unlocked and no purchase event is published.
        [Fact]
        public void UnpaidPurchaseGrantsNothing()
        {
            Assert.True(RunUntil(IAPHelper.IsInitialized, 5f), "store not initialised");
            var purchased = new List<string>();
            uFrameKernel.EventAggregator.GetEvent<PurchasedNCRMProductEvent>().Subscribe(e => purchased.Add(e.RMProductID));
            var currency = EncryptedStorage.GetCurrency();

            IAPHelper.BuyProduct("dorvivex.thephantomoftheopera.currency600");
            IAPHelper.BuyProduct("dorvivex.thephantomoftheopera.chapter1chapter2package");
            Run(1f);

            Assert.Equal(currency, EncryptedStorage.GetCurrency());
            Assert.False(EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.chapter1chapter2package"));
            Assert.False(EncryptedStorage.IsNCVMPurchased("Quest_4"));
            Assert.Empty(purchased);
        }
    }
}
