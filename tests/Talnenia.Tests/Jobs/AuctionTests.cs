/*
 * Auction house tests on the shared JobClient. One reads the bid frame field by field; the other
 * delivers a refused answer to check that the system's handler never hears it, and restores the
 * handler afterwards.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class AuctionTests
    {
        private readonly JobClient mClient;

        public AuctionTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void BiddingSendsLotAndPrice()
        {
            // Lot 5 is sent as a long and the price 300 as an int.
            JobClient.Sys<AuctionHouseSystem>().requestAuctionHouseBidding(5, 300);
            FieldStream sent = mClient.Sent(14096);
            Assert.Equal(5, sent.readLong());
            Assert.Equal(300, sent.readInt());
        }

        [Fact]
        public void RefusedListingReachesNoListener()
        {
            AuctionHouseSystem sys = JobClient.Sys<AuctionHouseSystem>();
            List<Protocol> heard = new List<Protocol>();
            sys.OnRecvMsgHandler = p => heard.Add(p);
            try
            {
                // A refusal carries only the server's message (id, no parameters).
                Protocol refused = JobSystems.Deliver(14089, 1, fs => { fs.writeInt(90001); fs.writeByte(0); });
                // Option 1 marks the refusal and must arrive unchanged.
                Assert.Equal(1, refused.Opt());
                Assert.Empty(heard);
            }
            finally
            {
                // Clears the handler so later deliveries don't add to this test's list.
                sys.OnRecvMsgHandler = null;
            }
        }
    }
}
