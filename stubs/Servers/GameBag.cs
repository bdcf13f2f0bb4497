// Stand-in for the game server's bag actions (use, equip, sell, organize, unlock, identify, decompose, compound); not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class GameServer
    {
        public const ushort EquipChangeNotify = 4873;
        public const ushort ItemDecompositionResponse = 4929;

        // Texts (prompt.csv / language.csv) of the bag's replies.
        public const int MsgItemUsed = 95301;
        public const int MsgEquipped = 95302;
        public const int MsgUnequipped = 95303;
        public const int MsgSold = 95304;
        public const int MsgSlotsUnlocked = 95305;
        public const int MsgIdentified = 95306;
        public const int MsgDecomposed = 95307;
        public const int MsgCompounded = 95308;
        public const int MsgNoItem = 95309;
        public const int MsgNotEnough = 95310;
        public const int MsgBagFull = 95311;
    }

    public partial class Role
    {
        /// <summary>Pairs "id,count;id,count" of the client's tables; none for an empty cell.</summary>
        public static List<KeyValuePair<int, int>> Pairs(string cell)
        {
            List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
            foreach (string part in (cell ?? string.Empty).Split(';'))
            {
                string[] kv = part.Split(',');
                int id, n;
                if (kv.Length == 2 && int.TryParse(kv[0], out id) && int.TryParse(kv[1], out n))
                {
                    list.Add(new KeyValuePair<int, int>(id, n));
                }
            }
            return list;
        }

        /// <summary>
        /// What decomposing the item gives, as the client's tip computes it: equip.csv equipDecom,
        /// equipStren's equipStrenDecom of its level, equipStar's equipStarDecom of its star (a
        /// fashion: dress.csv dressDecom).
        /// </summary>
        public static List<KeyValuePair<int, int>> DecomposeOutput(BagItem b)
        {
            List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
            Dictionary<string, string> equip = ClientTables.Row("equip", "equipId", b.ItemId);
            if (equip != null)
            {
                list.AddRange(Pairs(equip["equipDecom"]));
                foreach (Dictionary<string, string> s in ClientTables.Rows("equipStren"))
                {
                    if (ClientTables.Int(s, "equipPlace") == ClientTables.Int(equip, "equipPlace") && ClientTables.Int(s, "equipStrenLv") == b.StrenLv)
                    {
                        list.AddRange(Pairs(s["equipStrenDecom"]));
                    }
                }
                Dictionary<string, string> star = ClientTables.Row("equipStar", "equipStar", b.Star);
                if (star != null)
                {
                    list.AddRange(Pairs(star["equipStarDecom"]));
                }
            }
            Dictionary<string, string> dress = ClientTables.Row("dress", "dressId", b.ItemId);
            if (dress != null)
            {
                list.AddRange(Pairs(dress["dressDecom"]));
            }
            return list;
        }

        /// <summary>Puts a worn item back into the bag's lowest free slot; false when the bag is full.</summary>
        public bool Unwear(int place)
        {
            BagItem b;
            short slot = FreeSlot();
            if (!Worn.TryGetValue(place, out b) || slot < 0)
            {
                return false;
            }
            Worn.Remove(place);
            b.Index = slot;
            Bag.Add(b);
            return true;
        }

        /// <summary>Wears the equipment of a slot; the item worn at its place goes to that slot. Returns the place, 0 when the slot holds no equipment.</summary>
        public int Wear(short index)
        {
            BagItem b = ItemAt(index);
            int place = b == null ? 0 : PlaceOf(b.ItemId);
            if (b == null || b.Type != 2 || place == 0)
            {
                return 0;
            }
            Bag.Remove(b);
            BagItem old;
            if (Worn.TryGetValue(place, out old))
            {
                old.Index = index;
                Bag.Add(old);
            }
            Worn[place] = b;
            return place;
        }
    }

    public partial class GameSession
    {
        /// <summary>EquipChangeNotify 4873: the worn items.</summary>
        public void SendWornChange()
        {
            FieldWriter w = new FieldWriter().Byte((byte)Role.Worn.Count);
            foreach (BagItem b in Role.Worn.Values)
            {
                b.Write(w);
            }
            Send(GameServer.EquipChangeNotify, 0, w.ToBytes());
        }

        /// <summary>Use: the count leaves the slot; a prop gives what prop.csv funCoe names ("id,count") per use.</summary>
        [Request("UseItemRequest")]
        private void UseItem(Frame f, FieldReader r)
        {
            short index = r.Short();
            int num = r.Int();
            BagItem b = Role.ItemAt(index);
            if (b == null || num <= 0 || b.Count < num)
            {
                Reply(f, 1, new FieldWriter().Byte(1).Message(GameServer.MsgNoItem));
                return;
            }
            int itemId = b.ItemId;
            Role.TakeAt(index, num);
            foreach (KeyValuePair<int, int> gain in Role.Pairs(ClientTables.Row("prop", "propId", itemId)?["funCoe"]))
            {
                Role.AddItem(gain.Key, gain.Value * num);
            }
            SendBagChanges();
            SendMoney();
            Reply(f, 0, new FieldWriter().Byte(1).Message(GameServer.MsgItemUsed, itemId.ToString(), num.ToString()));
        }

        [Request("EquipItemRequest")]
        private void EquipItem(Frame f, FieldReader r)
        {
            short index = r.Short();
            if (Role.Wear(index) == 0)
            {
                Reply(f, 1, new FieldWriter().Message(GameServer.MsgNoItem));
                return;
            }
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgEquipped).Short(index));
            SendBagChanges();
            SendWornChange();
        }

        [Request("UnEquipItemRequest")]
        private void UnEquipItem(Frame f, FieldReader r)
        {
            byte place = r.Byte();
            if (!Role.Worn.ContainsKey(place))
            {
                Reply(f, 1, new FieldWriter().Message(GameServer.MsgNoItem));
                return;
            }
            if (!Role.Unwear(place))
            {
                Reply(f, 1, new FieldWriter().Message(GameServer.MsgBagFull));
                return;
            }
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgUnequipped).Byte(place));
            SendBagChanges();
        }

        [Request("EquipAllItemRequest")]
        private void EquipAllItem(Frame f, FieldReader r)
        {
            int count = r.Byte();
            FieldWriter w = new FieldWriter();
            List<KeyValuePair<int, short>> done = new List<KeyValuePair<int, short>>();
            for (int i = 0; i < count; i++)
            {
                short index = r.Short();
                int place = Role.Wear(index);
                if (place != 0)
                {
                    done.Add(new KeyValuePair<int, short>(place, index));
                }
            }
            w.Byte((byte)done.Count);
            foreach (KeyValuePair<int, short> d in done)
            {
                w.Byte((byte)d.Key).Short(d.Value).Int(Role.Worn[d.Key].Combat);
            }
            Reply(f, 0, w);
            SendBagChanges();
            SendWornChange();
        }

        /// <summary>Sell: the count leaves the slot, the role gets item.csv itemPrice per item in gold.</summary>
        [Request("SellItemRequest")]
        private void SellItem(Frame f, FieldReader r)
        {
            short index = r.Short();
            short count = r.Short();
            BagItem b = Role.ItemAt(index);
            int price = b == null ? 0 : ClientTables.Int(ClientTables.Row("item", "itemId", b.ItemId), "itemPrice");
            if (b == null || count <= 0 || b.Count < count || price <= 0)
            {
                Reply(f, 1, new FieldWriter().Message(GameServer.MsgNoItem));
                return;
            }
            Role.TakeAt(index, count);
            Role.AddItem(GameServer.ItemGold, price * count);
            SendBagChanges();
            SendMoney();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgSold, (price * count).ToString()));
        }

        /// <summary>Organize: the items move to the first slots, ordered by item id (the protocol table answers with EquipChangeNotify).</summary>
        [Request("OrganizeInventoryRequest")]
        private void OrganizeInventory(Frame f, FieldReader r)
        {
            Role.Bag.Sort((a, b) => a.ItemId != b.ItemId ? a.ItemId.CompareTo(b.ItemId) : a.Index.CompareTo(b.Index));
            for (short i = 0; i < Role.Bag.Count; i++)
            {
                Role.Bag[i].Index = i;
            }
            SendBagChanges();
            SendWornChange();
        }

        /// <summary>Unlock: one gameConfig roleBagAddItem item per row of five slots.</summary>
        [Request("UnlockInventorySlotRequest")]
        private void UnlockInventorySlot(Frame f, FieldReader r)
        {
            byte lines = r.Byte();
            int key = ClientTables.Int(ClientTables.Row("gameConfig", "gameConfigName", "roleBagAddItem"), "gameConfigValue");
            if (lines == 0 || !Role.Pay(key, lines))
            {
                Reply(f, 1, new FieldWriter().Message(GameServer.MsgNotEnough));
                return;
            }
            short old = Role.PackSize;
            Role.PackSize += (short)(lines * 5);
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgSlotsUnlocked, (lines * 5).ToString()).Short(old).Short(Role.PackSize).Byte(1));
        }

        /// <summary>Identify: costs equip.csv equipShroffCost gold (as the client's prompt says).</summary>
        [Request("ItemIdentifyRequest")]
        private void ItemIdentify(Frame f, FieldReader r)
        {
            BagItem b = Role.ItemAt(r.Short());
            int cost = b == null ? 0 : ClientTables.Int(ClientTables.Row("equip", "equipId", b.ItemId), "equipShroffCost");
            if (b == null || b.Type != 2 || b.Identify != 0)
            {
                Reply(f, 1, new FieldWriter().Message(GameServer.MsgNoItem));
                return;
            }
            if (!Role.Pay(GameServer.ItemGold, cost))
            {
                Reply(f, 1, new FieldWriter().Message(GameServer.MsgNotEnough));
                return;
            }
            b.Identify = 1;
            SendBagChanges();
            SendMoney();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgIdentified));
        }

        /// <summary>Decomposes one slot's item into what its tables name; false when it gives nothing.</summary>
        private bool Decompose(BagItem b)
        {
            List<KeyValuePair<int, int>> gains = b == null ? null : Role.DecomposeOutput(b);
            if (gains == null || gains.Count == 0)
            {
                return false;
            }
            Role.TakeAt(b.Index, b.Count);
            foreach (KeyValuePair<int, int> g in gains)
            {
                Role.AddItem(g.Key, g.Value);
            }
            return true;
        }

        [Request("ItemDecompositionRequest")]
        private void ItemDecomposition(Frame f, FieldReader r)
        {
            if (!Decompose(Role.ItemAt(r.Short())))
            {
                Reply(f, 1, new FieldWriter().Message(GameServer.MsgNoItem));
                return;
            }
            SendBagChanges();
            SendMoney();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgDecomposed));
        }

        /// <summary>
        /// Decompose all: every identified equipment of the bag whose item.csv itemColor is one of the
        /// picked qualities; with none, a refusal and the guide to where equipment comes from (the
        /// draw). The protocol table pairs no response with it; the client's spinner waits for
        /// ItemDecompositionResponse.
        /// </summary>
        [Request("AllDecompositionRequest")]
        private void AllDecomposition(Frame f, FieldReader r)
        {
            int count = r.Byte();
            HashSet<int> colors = new HashSet<int>();
            for (int i = 0; i < count; i++)
            {
                colors.Add(r.Byte());
            }
            int decomposed = 0;
            foreach (BagItem b in Role.Bag.ToArray())
            {
                if (b.Type == 2 && b.Identify != 0 && colors.Contains(ClientTables.Int(ClientTables.Row("item", "itemId", b.ItemId), "itemColor")))
                {
                    Decompose(b);
                    decomposed++;
                }
            }
            if (decomposed == 0)
            {
                Send(GameServer.ItemDecompositionResponse, 1, new FieldWriter().Message(TextNoEquipmentToDecompose).ToBytes());
                SendDrawGuide();
                return;
            }
            SendBagChanges();
            SendMoney();
            Send(GameServer.ItemDecompositionResponse, 0, new FieldWriter().Message(GameServer.MsgDecomposed).ToBytes());
        }

        /// <summary>
        /// Compound: the slot's part (part.csv) costs synthCostNum of itself (synthType 1) or the
        /// items of synthCostAnnex, and gives synthOutput.
        /// </summary>
        [Request("ItemCompoundRequest")]
        private void ItemCompound(Frame f, FieldReader r)
        {
            BagItem b = Role.ItemAt(r.Short());
            Dictionary<string, string> part = b == null ? null : ClientTables.Row("part", "partId", b.ItemId);
            if (part == null)
            {
                Reply(f, 1, new FieldWriter().Message(GameServer.MsgNoItem));
                return;
            }
            List<KeyValuePair<int, int>> costs = ClientTables.Int(part, "synthType") == 1
                ? new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(b.ItemId, ClientTables.Int(part, "synthCostNum")) }
                : Role.Pairs(part["synthCostAnnex"]);
            foreach (KeyValuePair<int, int> c in costs)
            {
                if (Role.CountOf(c.Key) < c.Value)
                {
                    Reply(f, 1, new FieldWriter().Message(GameServer.MsgNotEnough));
                    return;
                }
            }
            foreach (KeyValuePair<int, int> c in costs)
            {
                Role.Pay(c.Key, c.Value);
            }
            foreach (KeyValuePair<int, int> o in Role.Pairs(part["synthOutput"]))
            {
                Role.AddItem(o.Key, o.Value);
            }
            SendBagChanges();
            SendMoney();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgCompounded));
        }
    }
}
