/*
 * Checks the gem inlay request: its first argument, 7, goes out as a short and its second, 2, as a
 * byte; the third is not read.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class GemTests
    {
        private readonly JobClient mClient;

        public GemTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void InlayingSendsGemSlotAndEquipment()
        {
            JobClient.Sys<GemSystem>().GemMosaicHandlerClick(7, 2, 1);
            FieldStream sent = mClient.Sent((ushort)MessageID.CMSG_GEM_MOSAIC_REQUEST);
            Assert.Equal(7, sent.readShort());
            Assert.Equal(2, sent.readByte());
        }
    }
}
