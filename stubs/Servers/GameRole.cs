// Stand-in for the game server's role state (bag, worn equipment, money) and its pushes; not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class GameServer
    {
        public const ushort InventoryChangeNotify = 4871;
    }

    /// <summary>
    /// One item of a role's bag or worn equipment, with the fields CharacterInventoryNotify (4865)
    /// carries for it (ItemNetData's layout); Type 2 (equipment) adds the equipment block.
    /// </summary>
    public partial class BagItem
    {
        public short Index;
        public int ItemId;
        public byte Type;
        public int Count;
        public byte Star;
        public byte Bind;
        public int Period;
        public int Combat;
        public byte Identify = 1;
        public int StrenLv;
        public List<int> Extra = new List<int>();
        /// <summary>Gems by socket place: place, gem item id.</summary>
        public SortedDictionary<byte, int> Gems = new SortedDictionary<byte, int>();

        /// <summary>ItemNetData: int id, byte type, int num, byte star, byte bind, int period, int combat, [equipment block].</summary>
        public FieldWriter Write(FieldWriter w)
        {
            w.Int(ItemId).Byte(Type).Int(Count).Byte(Star).Byte(Bind).Int(Period).Int(Combat);
            if (Type == 2)
            {
                w.Byte(Identify).Int(StrenLv).Byte((byte)Extra.Count);
                foreach (int e in Extra)
                {
                    w.Int(e);
                }
                w.Byte((byte)Gems.Count);
                foreach (KeyValuePair<byte, int> g in Gems)
                {
                    w.Byte(g.Key).Int(g.Value);
                }
            }
            return w;
        }

        /// <summary>A new item of item.csv (equipment gets its star from equip.csv); null for an unknown id.</summary>
        public static BagItem Of(int itemId, int count)
        {
            Dictionary<string, string> row = ClientTables.Row("item", "itemId", itemId);
            if (row == null)
            {
                return null;
            }
            BagItem b = new BagItem();
            b.ItemId = itemId;
            b.Count = count;
            b.Bind = (byte)ClientTables.Int(row, "itemBind");
            if (ClientTables.Int(row, "itemType") == 2)
            {
                Dictionary<string, string> equip = ClientTables.Row("equip", "equipId", itemId);
                b.Type = 2;
                b.Star = (byte)ClientTables.Int(equip, "equipStar");
                b.StrenLv = ClientTables.Int(equip, "equipStrenLv");
                foreach (string e in (equip == null ? string.Empty : equip["equipExtraList"]).Split(','))
                {
                    int extra;
                    if (int.TryParse(e, out extra))
                    {
                        b.Extra.Add(extra);
                    }
                }
            }
            return b;
        }
    }

    public partial class Role
    {
        public List<BagItem> Bag = new List<BagItem>();
        /// <summary>Worn equipment by equip place (equip.csv equipPlace).</summary>
        public Dictionary<int, BagItem> Worn = new Dictionary<int, BagItem>();
        /// <summary>Currencies of item.csv other than gold and diamond, by item id.</summary>
        public Dictionary<int, int> Currencies = new Dictionary<int, int>();
        /// <summary>The bag as the client last got it: slot, item bytes and count.</summary>
        public Dictionary<short, KeyValuePair<string, int>> SentBag = new Dictionary<short, KeyValuePair<string, int>>();
        private bool mStarted;

        /// <summary>A new role's items, one or a few of each kind the client's tables hold: item id, count.</summary>
        private static readonly int[,] sStartBag =
        {
            { 20200003, 1 }, { 20200004, 1 }, { 20200005, 1 }, { 20300001, 1 }, { 20400001, 20 },
            { 20500001, 2 }, { 20600001, 5 }, { 20200201, 1 }, { 20400201, 25 }, { 20700001, 10 }, { 20900001, 10 }, { 5, 3 }, { 20300201, 1 }, { 20001007, 5 },
        };
        private static readonly int[] sStartWorn = { 20200001, 20200002, 20200202 };

        /// <summary>Gives a new role its starting items once.</summary>
        public void Start()
        {
            if (mStarted)
            {
                return;
            }
            mStarted = true;
            for (int i = 0; i < sStartBag.GetLength(0); i++)
            {
                AddItem(sStartBag[i, 0], sStartBag[i, 1]);
            }
            BagItem unidentified = Bag.Find(b => b.ItemId == 20200004);
            if (unidentified != null)
            {
                unidentified.Identify = 0;
            }
            BagItem expired = Bag.Find(b => b.ItemId == 20300201);
            if (expired != null)
            {
                expired.Period = -1;
            }
            foreach (int id in sStartWorn)
            {
                BagItem b = BagItem.Of(id, 1);
                if (b != null)
                {
                    Worn[PlaceOf(id)] = b;
                }
            }
        }

        /// <summary>The equip place (equip.csv) of an equipment item; 0 when it has none.</summary>
        public static int PlaceOf(int itemId)
        {
            return ClientTables.Int(ClientTables.Row("equip", "equipId", itemId), "equipPlace");
        }

        public BagItem ItemAt(short index)
        {
            return Bag.Find(b => b.Index == index);
        }

        public int CountOf(int itemId)
        {
            if (itemId == GameServer.ItemGold)
            {
                return Money;
            }
            if (itemId == GameServer.ItemDiamond)
            {
                return Diamond;
            }
            int n;
            if (Currencies.TryGetValue(itemId, out n))
            {
                return n;
            }
            n = 0;
            foreach (BagItem b in Bag)
            {
                if (b.ItemId == itemId)
                {
                    n += b.Count;
                }
            }
            return n;
        }

        /// <summary>The lowest free slot below PackSize, or -1 when the bag is full.</summary>
        public short FreeSlot()
        {
            for (short i = 0; i < PackSize; i++)
            {
                if (ItemAt(i) == null)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds count of an item: currencies (itemStore 0) to Money/Diamond/Currencies, others onto
        /// stacks up to item.csv stackNum, then into free slots. Returns the last slot filled, null
        /// when the id is unknown or the bag is full (what fitted stays added).
        /// </summary>
        public BagItem AddItem(int itemId, int count)
        {
            Dictionary<string, string> row = ClientTables.Row("item", "itemId", itemId);
            if (row == null || count <= 0)
            {
                return null;
            }
            if (ClientTables.Int(row, "itemStore") == 0)
            {
                if (itemId == GameServer.ItemGold)
                {
                    Money += count;
                }
                else if (itemId == GameServer.ItemDiamond)
                {
                    Diamond += count;
                }
                else
                {
                    Currencies[itemId] = CountOf(itemId) + count;
                }
                return new BagItem { Index = -1, ItemId = itemId, Count = count };
            }
            int stack = Math.Max(1, ClientTables.Int(row, "stackNum"));
            BagItem last = null;
            foreach (BagItem b in Bag)
            {
                if (count > 0 && b.ItemId == itemId && b.Count < stack)
                {
                    int n = Math.Min(count, stack - b.Count);
                    b.Count += n;
                    count -= n;
                    last = b;
                }
            }
            while (count > 0)
            {
                short slot = FreeSlot();
                if (slot < 0)
                {
                    return null;
                }
                BagItem b = BagItem.Of(itemId, Math.Min(count, stack));
                b.Index = slot;
                count -= b.Count;
                Bag.Add(b);
                last = b;
            }
            return last;
        }

        /// <summary>Takes count from the slot; false when it holds fewer.</summary>
        public bool TakeAt(short index, int count)
        {
            BagItem b = ItemAt(index);
            if (b == null || count <= 0 || b.Count < count)
            {
                return false;
            }
            b.Count -= count;
            if (b.Count == 0)
            {
                Bag.Remove(b);
            }
            return true;
        }

        /// <summary>Takes count of an item from its stacks (or a currency); false, taking nothing, when the role has fewer.</summary>
        public bool TakeItem(int itemId, int count)
        {
            if (count < 0 || CountOf(itemId) < count)
            {
                return false;
            }
            if (itemId == GameServer.ItemGold)
            {
                Money -= count;
                return true;
            }
            if (itemId == GameServer.ItemDiamond)
            {
                Diamond -= count;
                return true;
            }
            if (Currencies.ContainsKey(itemId))
            {
                Currencies[itemId] -= count;
                return true;
            }
            foreach (BagItem b in Bag.ToArray())
            {
                if (count > 0 && b.ItemId == itemId)
                {
                    int n = Math.Min(count, b.Count);
                    TakeAt(b.Index, n);
                    count -= n;
                }
            }
            return true;
        }

        /// <summary>Takes a cost (money, diamond, another currency or a bag item) when the role has it.</summary>
        public bool Pay(int itemId, int count)
        {
            return TakeItem(itemId, count);
        }
    }

    public partial class GameSession
    {
        /// <summary>
        /// CharacterMoneyNotify 4361: the role's count of each currency of item.csv (itemStore 0), none
        /// held being 0 (the client shows -1 for a currency never sent, e.g. the honor shop's honor).
        /// </summary>
        public void SendMoney()
        {
            Role role = Role;
            List<KeyValuePair<int, int>> res = new List<KeyValuePair<int, int>>();
            foreach (Dictionary<string, string> item in ClientTables.Rows("item").FindAll(i => ClientTables.Int(i, "itemStore") == 0))
            {
                int id = ClientTables.Int(item, "itemId");
                res.Add(new KeyValuePair<int, int>(id, role.CountOf(id)));
            }
            FieldWriter w = new FieldWriter().Byte((byte)res.Count);
            foreach (KeyValuePair<int, int> c in res)
            {
                w.Int(c.Key).Int(c.Value);
            }
            Send(GameServer.CharacterMoneyNotify, 0, w.ToBytes());
        }

        /// <summary>CharacterInventoryNotify 4865: the pack size, then each item with its slot.</summary>
        public void SendBag()
        {
            Role role = Role;
            role.Bag.Sort((a, b) => a.Index.CompareTo(b.Index));
            FieldWriter w = new FieldWriter().Short(role.PackSize).Short((short)role.Bag.Count);
            role.SentBag.Clear();
            foreach (BagItem b in role.Bag)
            {
                b.Write(w.Short(b.Index));
                role.SentBag[b.Index] = new KeyValuePair<string, int>(Convert.ToBase64String(b.Write(new FieldWriter()).ToBytes()), b.Count);
            }
            Send(GameServer.CharacterInventoryNotify, 0, w.ToBytes());
        }

        /// <summary>CharacterEquipmentNotify 4867: the worn items (the client keys them by equip.csv place).</summary>
        public void SendEquipment()
        {
            Role role = Role;
            FieldWriter w = new FieldWriter().Byte((byte)role.Worn.Count);
            foreach (BagItem b in role.Worn.Values)
            {
                b.Write(w);
            }
            Send(GameServer.CharacterEquipmentNotify, 0, w.ToBytes());
        }

        /// <summary>
        /// InventoryChangeNotify 4871 for the slots that differ from what the client last got: an
        /// emptied slot as a reduce of the count it held, a new or changed slot as a cover with the
        /// whole item. Nothing is sent when nothing changed.
        /// </summary>
        public void SendBagChanges()
        {
            Role role = Role;
            List<KeyValuePair<short, int>> reduce = new List<KeyValuePair<short, int>>();
            List<BagItem> cover = new List<BagItem>();
            foreach (KeyValuePair<short, KeyValuePair<string, int>> sent in role.SentBag)
            {
                if (role.ItemAt(sent.Key) == null)
                {
                    reduce.Add(new KeyValuePair<short, int>(sent.Key, sent.Value.Value));
                }
            }
            foreach (BagItem b in role.Bag)
            {
                KeyValuePair<string, int> sent;
                string bytes = Convert.ToBase64String(b.Write(new FieldWriter()).ToBytes());
                if (!role.SentBag.TryGetValue(b.Index, out sent) || sent.Key != bytes)
                {
                    cover.Add(b);
                }
            }
            if (reduce.Count == 0 && cover.Count == 0)
            {
                return;
            }
            FieldWriter w = new FieldWriter().Byte((byte)reduce.Count);
            foreach (KeyValuePair<short, int> r in reduce)
            {
                w.Short(r.Key).Int(r.Value);
                role.SentBag.Remove(r.Key);
            }
            w.Byte((byte)cover.Count);
            foreach (BagItem b in cover)
            {
                b.Write(w.Short(b.Index));
                role.SentBag[b.Index] = new KeyValuePair<string, int>(Convert.ToBase64String(b.Write(new FieldWriter()).ToBytes()), b.Count);
            }
            Send(GameServer.InventoryChangeNotify, 0, w.ToBytes());
        }
    }
}
