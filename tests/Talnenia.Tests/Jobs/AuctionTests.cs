using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>
    /// The JobClient fixture is shared by the "Jobs" collection and is passed in through the
    /// constructor.
    /// </summary>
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
            JobClient.Sys<AuctionHouseSystem>().requestAuctionHouseBidding(5, 300);
            FieldStream sent = mClient.Sent(14096);
            // The lot id goes out as a long and the price as an int.
            Assert.Equal(5, sent.readLong());
            Assert.Equal(300, sent.readInt());
        }
    }
}
