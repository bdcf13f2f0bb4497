// Stand-in for the game server's equipment forge (strengthen, gems, breakthrough, refine, inherit); not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class GameSession
    {
        /// <summary>Text ids (language.csv / prompt.csv) of the forge's answers.</summary>
        public const int TextNotEnough = 96040;
        public const int TextStrengthened = 96041;
        public const int TextPromoted = 96042;
        public const int TextRefined = 96043;
        public const int TextInherited = 96044;
        public const int TextGemInlaid = 96045;
        public const int TextGemComposed = 96046;
        public const int TextGemRemoved = 96047;
        public const int TextNoSuchItem = 96048;

        private static readonly Random sForgeRandom = new Random();

        /// <summary>The pairs of a cost cell of the client's tables ("itemId,count;itemId,count").</summary>
        public static List<KeyValuePair<int, int>> CostOf(string cell)
        {
            List<KeyValuePair<int, int>> cost = new List<KeyValuePair<int, int>>();
            foreach (string part in (cell ?? string.Empty).Split(';'))
            {
                string[] kv = part.Split(',');
                int id;
                int n;
                if (kv.Length == 2 && int.TryParse(kv[0], out id) && int.TryParse(kv[1], out n))
                {
                    cost.Add(new KeyValuePair<int, int>(id, n));
                }
            }
            return cost;
        }

        /// <summary>
        /// Takes a whole cost when the role has all of it and sends the changed bag and money; else
        /// takes nothing, refuses the request with the item that is short and sends its sources. Where the
        /// client reads a refusal's fields from option 0 only, refusalFields answers it as option 0 with them.
        /// </summary>
        public bool PayOrRefuse(Frame f, string cell, Func<FieldWriter, FieldWriter> refusalFields = null)
        {
            List<KeyValuePair<int, int>> cost = CostOf(cell);
            foreach (KeyValuePair<int, int> c in cost)
            {
                if (Role.CountOf(c.Key) < c.Value)
                {
                    string name = "[" + ClientTables.Int(ClientTables.Row("item", "itemId", c.Key), "itemName") + ",1]";
                    if (refusalFields == null)
                    {
                        Refuse(f, TextNotEnough, name);
                    }
                    else
                    {
                        Reply(f, 0, refusalFields(new FieldWriter().Message(TextNotEnough, name)));
                    }
                    SendMaterialGuide(c.Key);
                    return false;
                }
            }
            foreach (KeyValuePair<int, int> c in cost)
            {
                Role.Pay(c.Key, c.Value);
            }
            SendBagChanges();
            SendMoney();
            return true;
        }

        /// <summary>The worn item at an equip place, or the request is refused.</summary>
        private BagItem WornOrRefuse(Frame f, int place)
        {
            BagItem b;
            if (!Role.Worn.TryGetValue(place, out b))
            {
                Refuse(f, TextNoSuchItem);
                return null;
            }
            return b;
        }

        /// <summary>EquipmentStrengthenRequest: byte place, byte kind; one level up for the next row's equipStrenCost.</summary>
        [Request("EquipmentStrengthenRequest")]
        private void OnStrengthen(Frame f, FieldReader r)
        {
            byte place = r.Byte();
            BagItem b = WornOrRefuse(f, place);
            if (b == null)
            {
                return;
            }
            Dictionary<string, string> next = ClientTables.Row("equipStren", "equipStrenId", place * 1000 + b.StrenLv + 1);
            if (next == null)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, next["equipStrenCost"]))
            {
                return;
            }
            b.StrenLv++;
            Reply(f, 0, new FieldWriter().Message(TextStrengthened, b.StrenLv.ToString()).Byte(place).Int(b.StrenLv));
        }

        /// <summary>EquipPromoteRequest: byte place; one star up for the next star row's equipPromCost.</summary>
        [Request("EquipPromoteRequest")]
        private void OnPromote(Frame f, FieldReader r)
        {
            byte place = r.Byte();
            BagItem b = WornOrRefuse(f, place);
            if (b == null)
            {
                return;
            }
            Dictionary<string, string> next = ClientTables.Row("equipStar", "equipStar", b.Star + 1);
            if (next == null || b.Star >= ClientTables.Int(ClientTables.Row("equip", "equipId", b.ItemId), "equipStarMax"))
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, next["equipPromCost"]))
            {
                return;
            }
            b.Star++;
            FieldWriter w = new FieldWriter().Message(TextPromoted, b.Star.ToString()).Byte(place).Byte(b.Star).Byte((byte)b.Extra.Count);
            foreach (int e in b.Extra)
            {
                w.Int(e);
            }
            Reply(f, 0, w);
        }

        /// <summary>
        /// SophonRequest: byte place, byte n, n locked extra ids; the star row's equipExtraNum
        /// extras are drawn anew from equipExtra.csv, the locked ones kept, for equipBaptizeCost and the locks' cost.
        /// </summary>
        [Request("SophonRequest")]
        private void OnRefine(Frame f, FieldReader r)
        {
            byte place = r.Byte();
            List<int> locked = new List<int>();
            for (int n = r.Byte(); n > 0; n--)
            {
                locked.Add(r.Int());
            }
            BagItem b = WornOrRefuse(f, place);
            if (b == null)
            {
                return;
            }
            Dictionary<string, string> star = ClientTables.Row("equipStar", "equipStar", b.Star);
            List<Dictionary<string, string>> extras = ClientTables.Rows("equipExtra");
            string cost = star == null ? null : star["equipBaptizeCost"];
            if (locked.Count > 0 && cost != null)
            {
                // As the client's EquipStarCsv: n locked lines add gameConfig equipExtraLockCost's n-th entry.
                string[] lockCost = ClientTables.Row("gameConfig", "gameConfigName", "equipExtraLockCost")["gameConfigValue"].Split(';');
                cost += ";" + lockCost[Math.Min(locked.Count, lockCost.Length) - 1];
            }
            if (star == null || extras.Count == 0 || !PayOrRefuse(f, cost))
            {
                if (star == null || extras.Count == 0)
                {
                    Refuse(f, TextNoSuchItem);
                }
                return;
            }
            List<int> result = new List<int>();
            for (int i = 0; i < ClientTables.Int(star, "equipExtraNum"); i++)
            {
                int old = i < b.Extra.Count ? b.Extra[i] : 0;
                int drawn = locked.Contains(old) ? old : 0;
                // No extra twice, nor a locked line's extra on another line: the client keys an item's extras by id.
                while (drawn == 0 || ((result.Contains(drawn) || drawn != old && locked.Contains(drawn)) && result.Count + locked.Count < extras.Count))
                {
                    drawn = ClientTables.Int(extras[sForgeRandom.Next(extras.Count)], "equipExtraId");
                }
                result.Add(drawn);
            }
            b.Extra = result;
            FieldWriter w = new FieldWriter().Message(TextRefined).Byte((byte)result.Count);
            foreach (int e in result)
            {
                w.Int(e).Byte((byte)(locked.Contains(e) ? 1 : 0));
            }
            Reply(f, 0, w);
        }

        /// <summary>InheritRequest: byte place, short bag slot; the bag item's extras go to the worn item for equipInheritCost.</summary>
        [Request("InheritRequest")]
        private void OnInherit(Frame f, FieldReader r)
        {
            byte place = r.Byte();
            short index = r.Short();
            BagItem b = WornOrRefuse(f, place);
            BagItem from = Role.ItemAt(index);
            if (b == null)
            {
                return;
            }
            Dictionary<string, string> star = ClientTables.Row("equipStar", "equipStar", b.Star);
            if (from == null || from.Type != 2 || star == null)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, star["equipInheritCost"]))
            {
                return;
            }
            b.Extra = new List<int>(from.Extra);
            from.Extra.Clear();
            SendBagChanges();
            FieldWriter w = new FieldWriter().Message(TextInherited).Byte(place).Byte((byte)b.Extra.Count);
            foreach (int e in b.Extra)
            {
                w.Int(e);
            }
            Reply(f, 0, w.Short(index));
        }

        /// <summary>GemMosaicRequest: short bag slot, byte place; the gem goes into the first free socket the star row opens.</summary>
        [Request("GemMosaicRequest")]
        private void OnGemInlay(Frame f, FieldReader r)
        {
            short index = r.Short();
            byte place = r.Byte();
            BagItem b = WornOrRefuse(f, place);
            BagItem gem = Role.ItemAt(index);
            if (b == null)
            {
                return;
            }
            int sockets = ClientTables.Int(ClientTables.Row("equipStar", "equipStar", b.Star), "equipGemNum");
            byte socket = 0;
            while (socket < sockets && b.Gems.ContainsKey(socket))
            {
                socket++;
            }
            if (gem == null || ClientTables.Row("gem", "gemId", gem.ItemId) == null || socket >= sockets)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            int gemId = gem.ItemId;
            Role.TakeAt(index, 1);
            b.Gems[socket] = gemId;
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(TextGemInlaid).Byte(place).Byte(socket).Int(gemId));
        }

        /// <summary>GemUnloadRequest: byte place, byte socket; the gem goes back to the bag for gemStripCost gold.</summary>
        [Request("GemUnloadRequest")]
        private void OnGemUnload(Frame f, FieldReader r)
        {
            byte place = r.Byte();
            byte socket = r.Byte();
            BagItem b = WornOrRefuse(f, place);
            int gemId;
            if (b == null)
            {
                return;
            }
            if (!b.Gems.TryGetValue(socket, out gemId))
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, GameServer.ItemGold + "," + ClientTables.Int(ClientTables.Row("gem", "gemId", gemId), "gemStripCost")))
            {
                return;
            }
            b.Gems.Remove(socket);
            Role.AddItem(gemId, 1);
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(TextGemRemoved).Byte(place).Byte(socket));
        }

        /// <summary>
        /// GemSynthesisRequest (way in the option): 1 = short bag slot, short count: count gems of
        /// the next grade for the next grade's upgradeCost each; 2 = byte place, byte socket: the
        /// socketed gem goes up a grade, the socketed one counting towards the cost.
        /// </summary>
        [Request("GemSynthesisRequest")]
        private void OnGemCompose(Frame f, FieldReader r)
        {
            byte way = f.Option;
            int gemId;
            int count = 1;
            BagItem b = null;
            byte socket = 0;
            if (way == 2)
            {
                b = WornOrRefuse(f, r.Byte());
                socket = r.Byte();
                if (b == null)
                {
                    return;
                }
                b.Gems.TryGetValue(socket, out gemId);
            }
            else
            {
                BagItem gem = Role.ItemAt(r.Short());
                count = r.Short();
                gemId = gem == null ? 0 : gem.ItemId;
            }
            Dictionary<string, string> next = ClientTables.Row("gem", "gemId", ClientTables.Int(ClientTables.Row("gem", "gemId", gemId), "upgradeTarget"));
            List<KeyValuePair<int, int>> cost = CostOf(next == null ? null : next["upgradeCost"]);
            if (next == null || cost.Count == 0 || count <= 0)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            int need = cost[0].Value * count - (way == 2 ? 1 : 0);
            if (!PayOrRefuse(f, cost[0].Key + "," + need))
            {
                return;
            }
            int nextId = ClientTables.Int(next, "gemId");
            FieldWriter w = new FieldWriter().Message(TextGemComposed).Byte(way);
            if (way == 2)
            {
                b.Gems[socket] = nextId;
                w.Byte((byte)ClientTables.Int(ClientTables.Row("equip", "equipId", b.ItemId), "equipPlace")).Byte(socket).Int(nextId);
            }
            else
            {
                Role.AddItem(nextId, count);
                SendBagChanges();
            }
            Reply(f, 0, w);
        }
    }
}
