/*
 * Checks the layout of the store system's buy request. It also checks that the store panel still
 * handles a refresh after its first page was refused.
 */
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonUI.Node;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class ExchangeShopTests
    {
        private readonly JobClient mClient;

        public ExchangeShopTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void BuyingInTheExchangeShopUsesItsShopType()
        {
            StoreSystem store = JobClient.Sys<StoreSystem>();
            store.SendBuyMallItemRequest(1, 2, 500);
            FieldStream sent = mClient.Sent(5906);
            Assert.Equal(store.CurrentShopType, sent.readByte());
            Assert.Equal(1, sent.readByte());
            // The arguments 1, 2 and 500 go out as 1, 500, 2: the second argument is written last,
            // as a short.
            Assert.Equal(500, sent.readInt());
            Assert.Equal(2, sent.readShort());
        }

        [Fact]
        public void ARefusedFirstPageLeavesTheShopWorking()
        {
            MFUIStorePanel panel = new MFUIStorePanel();
            try
            {
                // The first page is refused (opt 1, no data): the shop's currency is not known yet.
                JobSystems.Deliver(5905, 1, fs => { });
                DisplayNode refresh = panel.GetUI("Btn_shuaxin");
                refresh.OnTouchClick(refresh);
                // The refresh tap above completes, and the exchange currency label stays empty.
                Assert.True(string.IsNullOrEmpty(((UELabel)panel.GetUI("Txt_duihuanshinum")).Text));
            }
            finally
            {
                panel.Dispose();
            }
        }
    }
}
