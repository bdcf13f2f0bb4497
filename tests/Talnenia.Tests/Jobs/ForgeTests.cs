using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class ForgeTests
    {
        private readonly JobClient mClient;

        public ForgeTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void CompoundingSendsSlotChoiceAndPlace()
        {
            // Slot 4 and place 6 go out as shorts, with the choice 2 as a byte between them.
            JobClient.Sys<InventorySystem>().SendCompoundItemRequest(4, 2, 6);
            FieldStream sent = mClient.Sent(4946);
            Assert.Equal(4, sent.readShort());
            Assert.Equal(2, sent.readByte());
            Assert.Equal(6, sent.readShort());
        }
    }
}
