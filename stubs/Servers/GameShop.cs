// Stand-in for the game server's shops (mall, exchange, honor and soul shops), auction house and recharge order; not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    /// <summary>One lot of the auction house: the item taken from the seller's bag and its bids.</summary>
    public class AuctionLot
    {
        public long Id;
        public Role Seller;
        public BagItem Item;
        public byte TimeFlag;
        public int Offer;
        public int Price;
        public Role Bidder;
    }

    public partial class GameServer
    {
        public const int MsgBought = 98000;
        public const int MsgNoMoney = 98001;
        public const int MsgUnknownGoods = 98002;
        public const int MsgSoldOut = 98003;
        public const int MsgNoRoom = 98004;
        public const int MsgRefreshed = 98005;
        public const int MsgAuctionFound = 98006;
        public const int MsgAuctioned = 98007;
        public const int MsgBid = 98008;
        public const int MsgAuctionBought = 98009;
        public const int MsgAuctionCancelled = 98010;
        public const int MsgNoLot = 98011;
        public const int MsgBidTooLow = 98012;
        public const int MsgUnknownPackage = 98013;

        /// <summary>Diamond as the client's shop and auction views name it (MFUIMallMainPanel, ViewItemSingletion).</summary>
        public const int ItemShopDiamond = 20100001;
        /// <summary>The currency the honor and exchange shop cells show (HonorShopItemNode, StoreItemNode).</summary>
        public const int ItemHonor = 20100008;

        /// <summary>The auction house's lots, shared by every role.</summary>
        public readonly List<AuctionLot> Lots = new List<AuctionLot>();
        public long LastLotId;
    }

    public partial class Role
    {
        /// <summary>Goods bought since the shop's last restock: "shop/goods id", count.</summary>
        public Dictionary<string, int> Bought = new Dictionary<string, int>();
    }

    public partial class GameSession
    {
        /// <summary>The currency a shop type prices its goods in: the mall in diamond, the others in honor.</summary>
        private static int ShopCurrency(byte shop)
        {
            return shop == 1 || shop == 2 ? GameServer.ItemShopDiamond : GameServer.ItemHonor;
        }

        /// <summary>Goods left to buy since the last restock (autoShop.csv limitNum); -1 when unlimited.</summary>
        private int Remain(byte shop, Dictionary<string, string> goods)
        {
            int limit = ClientTables.Int(goods, "limitNum");
            if (limit <= 0)
            {
                return -1;
            }
            int bought;
            Role.Bought.TryGetValue(shop + "/" + goods["autoShopId"], out bought);
            return Math.Max(0, limit - bought);
        }

        /// <summary>MallItemData: goods id, icon, item id, count, tag, no restriction, limit, one price, prompt, identify.</summary>
        private void WriteGoods(FieldWriter w, byte shop, Dictionary<string, string> goods)
        {
            int itemId = ClientTables.Int(goods, "itemId");
            Dictionary<string, string> item = ClientTables.Row("item", "itemId", itemId);
            w.Int(ClientTables.Int(goods, "autoShopId")).String(item == null ? string.Empty : item["itemIcon"]).Int(itemId)
                .Short((short)ClientTables.Int(goods, "itemNum")).String(string.Empty).Byte(0);
            int remain = Remain(shop, goods);
            if (remain < 0)
            {
                w.Byte(0);
            }
            else
            {
                w.Byte(1).Int(ClientTables.Int(goods, "limitNum")).Int(remain);
            }
            w.Byte(1).Int(ShopCurrency(shop)).Int(ClientTables.Int(goods, "itemDiamondPrice")).Byte(0);
            w.Int(0).Byte(1);
        }

        /// <summary>Seconds to the shop's next restock: the next full hour.</summary>
        private static int NextRestock()
        {
            DateTime now = DateTime.UtcNow;
            return (int)(now.Date.AddHours(now.Hour + 1) - now).TotalSeconds;
        }

        /// <summary>The shop's page: its label, the goods of autoShop.csv and, for the refreshing shops 3 and 5, the restock.</summary>
        private void SendShop(byte shop)
        {
            List<Dictionary<string, string>> goods = ClientTables.Rows("autoShop");
            FieldWriter w = new FieldWriter().Byte(shop).Byte(1).Byte(3).Byte(3).Short((short)goods.Count);
            foreach (Dictionary<string, string> g in goods)
            {
                WriteGoods(w, shop, g);
            }
            w.Short(0);
            if (shop == 3 || shop == 5)
            {
                w.Int(NextRestock()).Int(ClientTables.Int(ClientTables.Row("gameConfig", "gameConfigName", "shopRefreshCost"), "gameConfigValue"))
                    .Int(ShopCurrency(shop));
            }
            Send((ushort)mServer.Table.ResponseOf(0x1710), 0, w.ToBytes());
        }

        [Request("MallDataRequest")]
        private void MallData(Frame f, FieldReader r)
        {
            SendShop(r.Byte());
        }

        /// <summary>Takes the price of count goods and adds their items to the bag; a refusal's text id, or 0.</summary>
        private int Buy(byte shop, int goodsId, int count)
        {
            Dictionary<string, string> goods = ClientTables.Row("autoShop", "autoShopId", goodsId);
            if (goods == null || count <= 0)
            {
                return GameServer.MsgUnknownGoods;
            }
            int remain = Remain(shop, goods);
            if (remain >= 0 && remain < count)
            {
                return GameServer.MsgSoldOut;
            }
            int cost = ClientTables.Int(goods, "itemDiamondPrice") * count;
            if (!Role.Pay(ShopCurrency(shop), cost))
            {
                return GameServer.MsgNoMoney;
            }
            if (Role.AddItem(ClientTables.Int(goods, "itemId"), ClientTables.Int(goods, "itemNum") * count) == null)
            {
                Role.AddItem(ShopCurrency(shop), cost);
                return GameServer.MsgNoRoom;
            }
            string key = shop + "/" + goodsId;
            int bought;
            Role.Bought.TryGetValue(key, out bought);
            Role.Bought[key] = bought + count;
            return 0;
        }

        [Request("MallItemBuyRequest")]
        private void MallItemBuy(Frame f, FieldReader r)
        {
            byte shop = r.Byte();
            byte label = r.Byte();
            int goodsId = r.Int();
            int refusal = Buy(shop, goodsId, r.Short());
            if (refusal != 0)
            {
                Refuse(f, refusal);
                return;
            }
            SendMoney();
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgBought).Byte(label).Int(goodsId)
                .Short((short)Remain(shop, ClientTables.Row("autoShop", "autoShopId", goodsId))).Byte(shop));
        }

        [Request("BatchBuyMallItemRequest")]
        private void BatchBuyMallItem(Frame f, FieldReader r)
        {
            byte shop = r.Byte();
            int count = r.Byte();
            FieldWriter w = new FieldWriter().Message(GameServer.MsgBought).Byte((byte)count);
            for (int i = 0; i < count; i++)
            {
                byte label = r.Byte();
                int goodsId = r.Int();
                int refusal = Buy(shop, goodsId, 1);
                if (refusal != 0)
                {
                    SendMoney();
                    SendBagChanges();
                    Refuse(f, refusal);
                    return;
                }
                w.Byte(label).Int(goodsId).Short((short)Remain(shop, ClientTables.Row("autoShop", "autoShopId", goodsId)));
            }
            SendMoney();
            SendBagChanges();
            Reply(f, 0, w);
        }

        /// <summary>Restocks a shop (flag 1: for its refresh cost) and sends its page again.</summary>
        [Request("HonorShopRefreshRequest")]
        private void HonorShopRefresh(Frame f, FieldReader r)
        {
            byte flag = r.Byte();
            byte shop = r.Byte();
            int cost = ClientTables.Int(ClientTables.Row("gameConfig", "gameConfigName", "shopRefreshCost"), "gameConfigValue");
            if (flag == 1 && !Role.Pay(ShopCurrency(shop), cost))
            {
                Refuse(f, GameServer.MsgNoMoney);
                return;
            }
            foreach (string key in new List<string>(Role.Bought.Keys))
            {
                if (key.StartsWith(shop + "/"))
                {
                    Role.Bought.Remove(key);
                }
            }
            SendMoney();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgRefreshed));
            SendShop(shop);
        }

        /// <summary>The pay SDK is absent: the order's parameters (pay.csv) go back and the client, having no SDK, drops them.</summary>
        [Request("PurchaseParmRequest")]
        private void PurchaseParm(Frame f, FieldReader r)
        {
            r.Int();
            Dictionary<string, string> package = ClientTables.Row("pay", "packageId", r.Int());
            if (package == null)
            {
                Refuse(f, GameServer.MsgUnknownPackage);
                return;
            }
            Reply(f, 0, new FieldWriter().String(package["appProductId"]).Int(ClientTables.Int(package, "payMoneyAmount")).String(string.Empty));
        }

        private AuctionLot LotOf(long id)
        {
            return mServer.Lots.Find(l => l.Id == id);
        }

        /// <summary>AuctionHouseViewEntity rows of the lots whose item id the search names (all when it names none), a page of gameConfig AHNumPerPage.</summary>
        [Request("AuctionHouseViewRequest")]
        private void AuctionHouseView(Frame f, FieldReader r)
        {
            short page = r.Short();
            List<string> ids = new List<string>(r.String().Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
            List<AuctionLot> found = mServer.Lots.FindAll(l => ids.Count == 0 || ids.Contains(l.Item.ItemId.ToString()));
            int perPage = Math.Max(1, ClientTables.Int(ClientTables.Row("gameConfig", "gameConfigName", "AHNumPerPage"), "gameConfigValue"));
            int pages = (found.Count + perPage - 1) / perPage;
            page = (short)Math.Max(1, Math.Min(page, pages));
            List<AuctionLot> shown = found.GetRange(Math.Min(found.Count, (page - 1) * perPage), Math.Min(perPage, Math.Max(0, found.Count - (page - 1) * perPage)));
            FieldWriter w = new FieldWriter().Message(GameServer.MsgAuctionFound, found.Count.ToString()).Short((short)shown.Count);
            foreach (AuctionLot l in shown)
            {
                w.Long(l.Id);
                l.Item.Write(w).Int(l.TimeFlag).Byte((byte)(l.Seller == Role ? 1 : 0)).Int(l.Offer).Int(l.Price).Long(l.Bidder != null ? l.Bidder.RoleId : 0);
            }
            if (shown.Count > 0)
            {
                w.Short(page).Short((short)pages);
            }
            Reply(f, 0, w);
        }

        /// <summary>The role's own lots and how many it may have (vip.csv vipAuctionNum).</summary>
        [Request("AuctionHouseShowAuctionRequest")]
        private void AuctionHouseShowAuction(Frame f, FieldReader r)
        {
            List<AuctionLot> mine = mServer.Lots.FindAll(l => l.Seller == Role);
            FieldWriter w = new FieldWriter().Short((short)mine.Count);
            foreach (AuctionLot l in mine)
            {
                w.Long(l.Id);
                l.Item.Write(w).Int(l.TimeFlag).Int(l.Offer).Int(l.Price).String(l.Bidder == null ? string.Empty : l.Bidder.Name);
            }
            Reply(f, 0, w.Int(ClientTables.Int(ClientTables.Row("vip", "vipLv", Role.VipLevel), "vipAuctionNum")));
        }

        /// <summary>The lots the role holds the highest bid on.</summary>
        [Request("AuctionHouseShowBiddingRequest")]
        private void AuctionHouseShowBidding(Frame f, FieldReader r)
        {
            List<AuctionLot> bids = mServer.Lots.FindAll(l => l.Bidder == Role);
            FieldWriter w = new FieldWriter().Short((short)bids.Count);
            foreach (AuctionLot l in bids)
            {
                w.Long(l.Id);
                l.Item.Write(w).Int(l.TimeFlag).Int(l.Offer).Int(l.Price).Byte(1);
            }
            Reply(f, 0, w);
        }

        /// <summary>Takes num of the bag slot's item into a new lot with its starting bid and buyout price.</summary>
        [Request("AuctionHouseAuctionRequest")]
        private void AuctionHouseAuction(Frame f, FieldReader r)
        {
            short index = (short)r.Int();
            int num = r.Int();
            int offer = r.Int();
            int price = r.Int();
            byte time = r.Byte();
            BagItem b = Role.ItemAt(index);
            if (b == null || num <= 0 || num > b.Count || offer <= 0 || price < offer)
            {
                Refuse(f, GameServer.MsgNoLot);
                return;
            }
            AuctionLot lot = new AuctionLot();
            lot.Id = ++mServer.LastLotId;
            lot.Seller = Role;
            lot.Item = BagItem.Of(b.ItemId, num);
            lot.Item.Star = b.Star;
            lot.Item.StrenLv = b.StrenLv;
            lot.TimeFlag = time;
            lot.Offer = offer;
            lot.Price = price;
            Role.TakeAt(index, num);
            mServer.Lots.Add(lot);
            SendBagChanges();
            FieldWriter w = new FieldWriter().Message(GameServer.MsgAuctioned).Long(lot.Id);
            Reply(f, 0, lot.Item.Write(w).Int(time).Int(offer).Int(price));
        }

        /// <summary>
        /// A bid takes its diamonds and gives the last bidder's back; a bid at the buyout price buys
        /// the lot: the item goes to the bidder's bag and the diamonds to the seller.
        /// </summary>
        [Request("AuctionHouseBiddingRequest")]
        private void AuctionHouseBidding(Frame f, FieldReader r)
        {
            AuctionLot lot = LotOf(r.Long());
            int price = r.Int();
            if (lot == null || lot.Seller == Role)
            {
                Refuse(f, GameServer.MsgNoLot);
                return;
            }
            if (price < lot.Offer || (lot.Bidder != null && price <= lot.Offer && price < lot.Price))
            {
                Refuse(f, GameServer.MsgBidTooLow);
                return;
            }
            price = Math.Min(price, lot.Price);
            if (!Role.Pay(GameServer.ItemShopDiamond, price))
            {
                Refuse(f, GameServer.MsgNoMoney);
                return;
            }
            Credit(lot.Bidder, lot.Offer);
            if (price >= lot.Price)
            {
                mServer.Lots.Remove(lot);
                Role.AddItem(lot.Item.ItemId, lot.Item.Count);
                Credit(lot.Seller, price);
                SendMoney();
                SendBagChanges();
                Reply(f, 0, new FieldWriter().Byte(2).Message(GameServer.MsgAuctionBought).Long(lot.Id));
                return;
            }
            lot.Offer = price;
            lot.Bidder = Role;
            SendMoney();
            Reply(f, 0, new FieldWriter().Byte(1).Message(GameServer.MsgBid).Int(price).Long(lot.Id));
        }

        /// <summary>Gives diamonds to a role (a returned bid, a sale) and tells its client when it is online.</summary>
        private void Credit(Role role, int diamonds)
        {
            if (role == null)
            {
                return;
            }
            role.AddItem(GameServer.ItemShopDiamond, diamonds);
            GameSession s = mServer.SessionOf(role.RoleId);
            if (s != null && s != this)
            {
                s.SendMoney();
            }
        }

        /// <summary>Takes back a lot nobody has bid on; its item returns to the bag.</summary>
        [Request("AuctionHouseCancelAuctionRequest")]
        private void AuctionHouseCancelAuction(Frame f, FieldReader r)
        {
            AuctionLot lot = LotOf(r.Long());
            if (lot == null || lot.Seller != Role || lot.Bidder != null)
            {
                Refuse(f, GameServer.MsgNoLot);
                return;
            }
            if (Role.AddItem(lot.Item.ItemId, lot.Item.Count) == null)
            {
                Refuse(f, GameServer.MsgNoRoom);
                return;
            }
            mServer.Lots.Remove(lot);
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgAuctionCancelled).Long(lot.Id));
        }
    }
}
