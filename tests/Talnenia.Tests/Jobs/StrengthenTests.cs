/*
 * Checks that strengthening sends the equipment slot and the kind as two bytes, in that order,
 * read back through the shared JobClient.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class StrengthenTests
    {
        private readonly JobClient mClient;

        public StrengthenTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void StrengtheningSendsSlotAndKind()
        {
            JobClient.Sys<StrengthenSystem>().SendEquipStrengthenRequest(3, 1);
            FieldStream sent = mClient.Sent(4912);
            Assert.Equal(3, sent.readByte());
            Assert.Equal(1, sent.readByte());
        }
    }
}
