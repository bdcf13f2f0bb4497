using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class InventoryTests
    {
        private readonly JobClient mClient;

        public InventoryTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void SellingAStackSendsSlotAndCount()
        {
            // Both values go out as shorts in the order they are passed: slot 5, then count 3.
            JobClient.Sys<InventorySystem>().RequestSellItem(5, 3);
            FieldStream sent = mClient.Sent(4884);
            Assert.Equal(5, sent.readShort());
            Assert.Equal(3, sent.readShort());
        }
    }
}
