using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class LotteryTests
    {
        private readonly JobClient mClient;

        public LotteryTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void DrawingWithCoinsSendsTheDraw()
        {
            JobClient.Sys<EquipExtractionSystem>().EquipExtractionCoinRequest();
            Assert.Empty(mClient.Sent(4964).toBytes());
        }
    }
}
