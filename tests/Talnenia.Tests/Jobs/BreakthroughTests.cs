/*
 * Checks that asking to promote equipment sends the slot: the shared JobClient fixture captures
 * the outgoing packet, and its first byte must be 4.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class BreakthroughTests
    {
        private readonly JobClient mClient;

        public BreakthroughTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void PromotingSendsTheEquipmentSlot()
        {
            JobClient.Sys<EquipPromoteSystem>().SendEquipPromptRequest(4);
            Assert.Equal(4, mClient.Sent(4920).readByte());
        }
    }
}
