// Stand-in for the game server's fashion (wear, take off, renew, show to others); not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class Role
    {
        /// <summary>Worn fashion items by dress.csv dressPlace.</summary>
        public Dictionary<int, BagItem> Dress = new Dictionary<int, BagItem>();
        /// <summary>Whether others may look at the role's fashion (FashionShowRequest).</summary>
        public bool ShowFashion = true;
    }

    public partial class GameSession
    {
        public const int TextFashionWorn = 96090;
        public const int TextFashionTakenOff = 96091;
        public const int TextFashionRenewed = 96092;

        /// <summary>FashionEquipRequest: short bag slot; the fashion is worn at its dressPlace, one worn there before goes back to the bag.</summary>
        [Request("FashionEquipRequest")]
        private void OnFashionEquip(Frame f, FieldReader r)
        {
            short index = r.Short();
            BagItem b = Role.ItemAt(index);
            Dictionary<string, string> dress = b == null ? null : ClientTables.Row("dress", "dressId", b.ItemId);
            if (dress == null)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            int place = ClientTables.Int(dress, "dressPlace");
            BagItem old;
            Role.Bag.Remove(b);
            if (Role.Dress.TryGetValue(place, out old))
            {
                old.Index = index;
                Role.Bag.Add(old);
            }
            Role.Dress[place] = b;
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(TextFashionWorn));
        }

        /// <summary>FashionUnequipRequest: byte place; the worn fashion goes to a free bag slot.</summary>
        [Request("FashionUnequipRequest")]
        private void OnFashionUnequip(Frame f, FieldReader r)
        {
            byte place = r.Byte();
            BagItem b;
            short slot = Role.FreeSlot();
            if (!Role.Dress.TryGetValue(place, out b) || slot < 0)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            Role.Dress.Remove(place);
            b.Index = slot;
            Role.Bag.Add(b);
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(TextFashionTakenOff));
        }

        /// <summary>
        /// FashionBuyRequest (option 0 worn by place, 1 in the bag by slot): short index, short
        /// hours (a key of dressRenewPrice, 0 for ever); the price in diamonds buys that time.
        /// </summary>
        [Request("FashionBuyRequest")]
        private void OnFashionBuy(Frame f, FieldReader r)
        {
            short index = r.Short();
            short hours = r.Short();
            BagItem b = null;
            if (f.Option == 0)
            {
                Role.Dress.TryGetValue(index, out b);
            }
            else
            {
                b = Role.ItemAt(index);
            }
            Dictionary<string, string> dress = b == null ? null : ClientTables.Row("dress", "dressId", b.ItemId);
            int price = -1;
            foreach (KeyValuePair<int, int> p in CostOf(dress == null ? null : dress["dressRenewPrice"]))
            {
                price = p.Key == hours ? p.Value : price;
            }
            if (price < 0)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, GameServer.ItemDiamond + "," + price))
            {
                return;
            }
            b.Period = hours == 0 ? 0 : Math.Max(b.Period, 0) + hours * 3600;
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(TextFashionRenewed).Int(b.Period));
        }

        /// <summary>FashionShowRequest (no answer): byte 1 lets others look at the role's fashion.</summary>
        [Request("FashionShowRequest")]
        private void OnFashionShow(Frame f, FieldReader r)
        {
            Role.ShowFashion = r.Byte() == 1;
        }

        /// <summary>FashionInfoNotify at city entry: the worn fashion items.</summary>
        [OnEnterCity]
        private void SendFashionInfo()
        {
            FieldWriter w = new FieldWriter().Byte((byte)Role.Dress.Count);
            foreach (BagItem b in Role.Dress.Values)
            {
                b.Write(w);
            }
            Send(0x1305, 0, w.ToBytes());
        }
    }
}
