/*
 * Checks that an inherit request writes the byte argument (3) before the short argument (9), the
 * reverse of the order SendInheritRequest takes them in.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class InheritTests
    {
        private readonly JobClient mClient;

        public InheritTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void InheritingSendsEquipmentAndBagSlot()
        {
            JobClient.Sys<InheritSystem>().SendInheritRequest(9, 3);
            FieldStream sent = mClient.Sent(4936);
            Assert.Equal(3, sent.readByte());
            Assert.Equal(9, sent.readShort());
        }
    }
}
