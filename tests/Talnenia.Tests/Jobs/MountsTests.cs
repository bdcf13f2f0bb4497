using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class MountsTests
    {
        private readonly JobClient mClient;

        public MountsTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void RidingSendsTheMount()
        {
            JobClient.Sys<MountsSystem>().RequestRideMount(1001);
            Assert.Equal(1001, mClient.Sent(new MountRideRequest().MessageId()).readInt());
        }
    }
}
