using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class LotteryTests
    {
        private readonly JobClient mClient;

        public LotteryTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void DrawingWithCoinsSendsTheDraw()
        {
            JobClient.Sys<EquipExtractionSystem>().EquipExtractionCoinRequest();
            Assert.Empty(mClient.Sent(4964).toBytes());
        }

        [Fact]
        public void AGuideToTheDrawOpensItsPanelWhichAsksForItsInfo()
        {
            mClient.Drain();
            mClient.Push(0x1001, 0, s =>
            {
                s.writeByte(3);
                s.writeShort(0);
                s.writeByte(0);
                s.writeByte(10);
                s.writeByte(0);
            });
            Assert.Empty(mClient.Sent(4962).toBytes());
        }
    }
}
