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

        [Fact]
        public void AStarBreakSendsOnlyTheFragmentsPutIn()
        {
            JobClient.Sys<MountsSystem>().RequestBreakMount(1, new Dictionary<int, int> { { 21100099, 2 }, { 20400201, 0 } });
            FieldStream body = mClient.Sent(new MountBreakRequest().MessageId());
            Assert.Equal(1, body.readInt());
            Assert.Equal(1, body.readShort());
            Assert.Equal(21100099, body.readInt());
            Assert.Equal(2, body.readInt());
        }
    }
}
