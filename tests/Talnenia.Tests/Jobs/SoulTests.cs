using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class SoulTests
    {
        private readonly JobClient mClient;

        public SoulTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void SummoningSendsTheSummoner()
        {
            JobClient.Sys<FightingSpiritSystem>().requestSummon(3);
            Assert.Equal(3, mClient.Sent(9220).readInt());
        }
    }
}
