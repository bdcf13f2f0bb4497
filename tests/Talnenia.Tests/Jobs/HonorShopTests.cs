using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class HonorShopTests
    {
        private readonly JobClient mClient;

        public HonorShopTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void RefreshingTheHonorShopSendsFlagAndShopType()
        {
            HonorShopSystem shop = JobClient.Sys<HonorShopSystem>();
            shop.SendHonorShopRefreshReq(1);
            FieldStream sent = mClient.Sent(5912);
            Assert.Equal(1, sent.readByte());
            Assert.Equal(shop.CurrentShopType, sent.readByte());
        }
    }
}
