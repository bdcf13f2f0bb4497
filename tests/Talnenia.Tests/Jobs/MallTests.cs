/*
 * Checks that a buy order giving only a label, an item and a count is sent with the shop type and
 * label of the last mall data request.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class MallTests
    {
        private readonly JobClient mClient;

        public MallTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void ABuyWithoutShopTypeUsesTheShopLastOpened()
        {
            MallSystem mall = JobClient.Sys<MallSystem>();
            mall.SendGetMallDataRequest(2, 5);
            FieldStream asked = mClient.Sent(5904);
            Assert.Equal(2, asked.readByte());
            Assert.Equal(5, asked.readByte());

            MallSystem.PurchaseOrder order = new MallSystem.PurchaseOrder();
            order.labelID = 5;
            order.itemID = 7001;
            order.count = 3;
            mall.SendBuyMallItemRequest(order);
            FieldStream sent = mClient.Sent(5906);
            // Shop type 2 comes from the earlier request, because the order does not set it. Then
            // follow the label byte, the item int and the count short.
            Assert.Equal(2, sent.readByte());
            Assert.Equal(5, sent.readByte());
            Assert.Equal(7001, sent.readInt());
            Assert.Equal(3, sent.readShort());
        }
    }
}
