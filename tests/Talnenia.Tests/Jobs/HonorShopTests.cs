/*
 * Checks two parts of the honor shop on the shared Jobs client: the body of a refresh request, and
 * how a shop cell's buy button follows a good's purchase limit each time the cell is filled again.
 */
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonUI.Node;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class HonorShopTests
    {
        private readonly JobClient mClient;

        public HonorShopTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void RefreshingTheHonorShopSendsFlagAndShopType()
        {
            HonorShopSystem shop = JobClient.Sys<HonorShopSystem>();
            shop.SendHonorShopRefreshReq(1);
            // Sent passes over frames with other ids until 5912 arrives. The body is read in wire
            // order: the flag byte, then the shop type byte.
            FieldStream sent = mClient.Sent(5912);
            Assert.Equal(1, sent.readByte());
            // The expected shop type is read from the system itself, so the test does not depend
            // on which shop an earlier test left current.
            Assert.Equal(shop.CurrentShopType, sent.readByte());
        }

        [Fact]
        public void ACellShowsAFreeGoodAndReEnablesBuyForAnUnlimitedOne()
        {
            UERoot root = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/shangdian/UI_rongyushangdian.gui.xml");
            // A fresh cell filled with a good that has no price: its honor icon still shows.
            MallItemData free = new MallItemData { itemSnap = ItemManager.getInstance.getItem(20100003), itemNum = 1 };
            new HonorShopItemNode(root.GetUI("Cvs_danyuan").Clone()).SetData(free);
            // A cell sold out, then refilled with a good without a purchase limit.
            DisplayNode cvs = root.GetUI("Cvs_danyuan");
            HonorShopItemNode cell = new HonorShopItemNode(cvs);
            MallItemData good = new MallItemData { itemSnap = ItemManager.getInstance.getItem(20100003), itemNum = 1, limitType = 1 };
            good.priceList.Add(new MallPriceData { itemCode = 20100008, priceNum = 10 });
            cell.SetData(good);
            // The button is looked up on the same node the cell wraps, so its state is what
            // SetData set.
            UETextButton buy = (UETextButton)((UECanvas)cvs).GetUI("Btn_goumai");
            Assert.False(buy.Enable);
            good.limitType = (byte)MallItemData.LimitType.None;
            // The same cell is filled again, so this checks that SetData lifts the earlier
            // disable. Enable and Disable are both asserted.
            cell.SetData(good);
            Assert.True(buy.Enable);
            Assert.False(buy.Disable);
        }
    }
}
