/*
 * Checks the fighting-spirit summons. A single summon sends the summoner id, and a quick summon's
 * reply fills the spirit bag and moves the current summoner on.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class SoulTests
    {
        private readonly JobClient mClient;

        public SoulTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void SummoningSendsTheSummoner()
        {
            JobClient.Sys<FightingSpiritSystem>().requestSummon(3);
            Assert.Equal(3, mClient.Sent(9220).readInt());
        }

        [Fact]
        public void AQuickSummonPutsEachSpiritInTheBagAndLightsTheNextSummoner()
        {
            FightingSpiritSystem spirits = JobClient.Sys<FightingSpiritSystem>();
            // The panel's data: summoner 2, an empty spirit bag, nothing worn.
            mClient.Push(9217, 0, s => { s.writeInt(2); s.writeByte(0); s.writeByte(0); });

            spirits.requestOneKeySummon();
            mClient.Sent(9234);
            // Two summons by summoner 2 (slots 0 and 1), then summoner 3 is lit.
            mClient.Push(9235, 0, s =>
            {
                MailTests.WriteMessage(s);
                s.writeInt(2);
                s.writeInt(2); s.writeShort(0); s.writeInt(21000201); s.writeInt(1);
                s.writeInt(2); s.writeShort(1); s.writeInt(21000202); s.writeInt(1);
                s.writeInt(3);
            });
            // Entries land in the bag in reply order, so index 1 holds the second item.
            Assert.Equal(2, spirits.GetSpiritBagList().Count);
            Assert.Equal(21000202, spirits.GetSpiritBagList()[1].itemId);
            Assert.Equal(3, spirits.GetCurSummonerId());
        }
    }
}
