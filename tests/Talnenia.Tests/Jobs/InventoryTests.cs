/*
 * Inventory tests. One checks the sell request's fields; the other reopens the sell dialog as a
 * buy, then a sale, then a buy again, and reads the start count each time from the panel the first
 * call returned.
 */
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
            // Slot 5 and count 3 are both sent as shorts.
            JobClient.Sys<InventorySystem>().RequestSellItem(5, 3);
            FieldStream sent = mClient.Sent(4884);
            Assert.Equal(5, sent.readShort());
            Assert.Equal(3, sent.readShort());
        }

        [Fact]
        public void SellDialogStartsAtTheCapOfItsOwnType()
        {
            // Ten at 10 with 50 money: a sale starts at all ten, a buy at the five the money pays for.
            MFUIItemSellPanelNew panel = MFItemOP.ShowItemSellPanel(10, 10, null, MFUIItemSellPanelNew.PANELTYPE.eBuy, MFUIItemSellPanelNew.ECONOMICTYPE.eGold, 50, null);
            // Price 10 with 50 money pays for 5 of the 10, so a buy starts at 5.
            Assert.Equal(5, panel.GetSellNum());
            // The reopened dialog is expected to be the same panel object, since the reads below
            // still use panel.
            MFItemOP.ShowItemSellPanel(10, 10, null, MFUIItemSellPanelNew.PANELTYPE.eSale, MFUIItemSellPanelNew.ECONOMICTYPE.eGold, 50, null);
            Assert.Equal(10, panel.GetSellNum());
            // Going back to a buy is expected to apply the money cap of 5 again rather than keep
            // the sale's 10.
            MFItemOP.ShowItemSellPanel(10, 10, null, MFUIItemSellPanelNew.PANELTYPE.eBuy, MFUIItemSellPanelNew.ECONOMICTYPE.eGold, 50, null);
            Assert.Equal(5, panel.GetSellNum());
        }
    }
}
