/*
 * Checks that decomposing an item sends the bag slot, 12, as a short, read back from the packet
 * the shared JobClient captured.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class DecomposeTests
    {
        private readonly JobClient mClient;

        public DecomposeTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void DecomposingSendsTheBagSlot()
        {
            JobClient.Sys<InventorySystem>().SendItemDecompositionRequest(12);
            Assert.Equal(12, mClient.Sent(4928).readShort());
        }
    }
}
