using System.Collections.Generic;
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
            Assert.Equal(500, sent.readInt());
            Assert.Equal(2, sent.readShort());
        }
    }
}
