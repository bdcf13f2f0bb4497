// Stand-in for the game server's spirits (summon, spirit bag, wear, take off, level up, convert); not the real server.
using System.Collections.Generic;

namespace Servers
{
    /// <summary>A spirit of the role: soul.csv id and level.</summary>
    public partial class Spirit
    {
        public int ItemId;
        public int Level = 1;
    }

    public partial class Role
    {
        /// <summary>The slots of the client's spirit bag (UISoulBagPage: 5 rows of 5).</summary>
        public const int SpiritBagSize = 25;

        /// <summary>The summoner whose slot is lit (soulSummon.csv id); 0 until the spirit panel first asks.</summary>
        public int SummonerId;
        /// <summary>The spirit bag by slot.</summary>
        public SortedDictionary<short, Spirit> SpiritBag = new SortedDictionary<short, Spirit>();
        /// <summary>Worn spirits by groove (soulGroove.csv id).</summary>
        public SortedDictionary<int, Spirit> SpiritWorn = new SortedDictionary<int, Spirit>();

        public short FreeSpiritSlot()
        {
            short i = 0;
            while (SpiritBag.ContainsKey(i))
            {
                i++;
            }
            return i;
        }
    }

    public partial class GameSession
    {
        public const int TextSpiritWorn = 96080;
        public const int TextSpiritTakenOff = 96081;
        public const int TextSpiritUpgraded = 96150;
        public const int TextSpiritConverted = 96151;
        public const int TextNoQualityTicked = 96152;
        public const int TextNothingToConvert = 96153;
        public const int TextSpiritBagFull = 96154;

        /// <summary>SpiritSytemResponse: int summoner, the spirit bag (short slot, int id, int level), the worn spirits (int groove, int id, int level).</summary>
        [Request("SpiritSytemRequest")]
        private void OnSpiritInfo(Frame f, FieldReader r)
        {
            Role role = Role;
            if (role.SummonerId == 0)
            {
                List<Dictionary<string, string>> rows = ClientTables.Rows("soulSummon");
                role.SummonerId = rows.Count > 1 ? ClientTables.Int(rows[1], "soulSummonId") : 0;
            }
            FieldWriter w = new FieldWriter().Int(role.SummonerId).Byte((byte)role.SpiritBag.Count);
            foreach (KeyValuePair<short, Spirit> s in role.SpiritBag)
            {
                w.Short(s.Key).Int(s.Value.ItemId).Int(s.Value.Level);
            }
            w.Byte((byte)role.SpiritWorn.Count);
            foreach (KeyValuePair<int, Spirit> s in role.SpiritWorn)
            {
                w.Int(s.Key).Int(s.Value.ItemId).Int(s.Value.Level);
            }
            Reply(f, 0, w);
        }

        /// <summary>
        /// SummonRequest: int summoner; for the summoner's soulSummonCost a spirit of soul.csv,
        /// drawn by the weight column soulSummonWeField names, goes to the spirit bag.
        /// </summary>
        [Request("SummonRequest")]
        private void OnSummon(Frame f, FieldReader r)
        {
            Dictionary<string, string> summoner = ClientTables.Row("soulSummon", "soulSummonId", r.Int());
            if (SummonWeight(summoner) <= 0)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, summoner["soulSummonCost"]))
            {
                return;
            }
            short slot = Role.FreeSpiritSlot();
            Spirit spirit = DrawSpirit(summoner);
            Role.SpiritBag[slot] = spirit;
            Reply(f, 0, new FieldWriter().Int(Role.SummonerId).Short(slot).Int(spirit.ItemId).Int(spirit.Level));
        }

        /// <summary>A spirit of soul.csv drawn by the summoner's weight column (soulSummonWeField).</summary>
        private static Spirit DrawSpirit(Dictionary<string, string> summoner)
        {
            List<Dictionary<string, string>> souls = ClientTables.Rows("soul");
            int pick = sForgeRandom.Next(SummonWeight(summoner));
            Dictionary<string, string> soul = souls[0];
            foreach (Dictionary<string, string> s in souls)
            {
                pick -= ClientTables.Int(s, summoner["soulSummonWeField"]);
                if (pick < 0)
                {
                    soul = s;
                    break;
                }
            }
            return new Spirit { ItemId = ClientTables.Int(soul, "soulId"), Level = ClientTables.Int(soul, "soulLv") };
        }

        /// <summary>The weights of soul.csv's spirits in a summoner's weight column (soulSummonWeField) added up; 0 for no summoner.</summary>
        private static int SummonWeight(Dictionary<string, string> summoner)
        {
            int total = 0;
            foreach (Dictionary<string, string> s in ClientTables.Rows("soul"))
            {
                total += summoner == null ? 0 : ClientTables.Int(s, summoner["soulSummonWeField"]);
            }
            return total;
        }

        /// <summary>Whether the role has opened a summoner as the client locks it: type 1 by level, type 2 by VIP level (soulSummonLv).</summary>
        private bool SummonerOpen(Dictionary<string, string> summoner)
        {
            int need = ClientTables.Int(summoner, "soulSummonLv");
            int type = ClientTables.Int(summoner, "soulSummonType");
            return !((type == 1 && need > Role.Level) || (type == 2 && need > Role.VipLevel));
        }

        /// <summary>
        /// OneKeySummonRequest: the single summon repeated from the role's summoner while the role can pay
        /// its soulSummonCost and the spirit bag has a free slot; after each summon the summoner goes up to
        /// soulSummonUp when the role has opened that one, else back to soulSummonBack. Answered with the
        /// message, the count, each summon's summoner, bag slot, spirit and level, then the summoner lit
        /// next; with none summoned, the refusal of the full bag or of the cost.
        /// </summary>
        [Request("OneKeySummonRequest")]
        private void OnOneKeySummon(Frame f, FieldReader r)
        {
            Role role = Role;
            Dictionary<string, string> summoner = ClientTables.Row("soulSummon", "soulSummonId", role.SummonerId);
            if (SummonWeight(summoner) <= 0)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (role.SpiritBag.Count >= Role.SpiritBagSize)
            {
                Refuse(f, TextSpiritBagFull);
                return;
            }
            List<KeyValuePair<int, short>> summons = new List<KeyValuePair<int, short>>();
            while (SummonWeight(summoner) > 0 && role.SpiritBag.Count < Role.SpiritBagSize)
            {
                List<KeyValuePair<int, int>> cost = CostOf(summoner["soulSummonCost"]);
                if (cost.Exists(c => role.CountOf(c.Key) < c.Value))
                {
                    break;
                }
                cost.ForEach(c => role.Pay(c.Key, c.Value));
                short slot = role.FreeSpiritSlot();
                Spirit spirit = DrawSpirit(summoner);
                role.SpiritBag[slot] = spirit;
                summons.Add(new KeyValuePair<int, short>(role.SummonerId, slot));
                Dictionary<string, string> up = ClientTables.Row("soulSummon", "soulSummonId", ClientTables.Int(summoner, "soulSummonUp"));
                role.SummonerId = up != null && SummonerOpen(up) ? ClientTables.Int(up, "soulSummonId") : ClientTables.Int(summoner, "soulSummonBack");
                summoner = ClientTables.Row("soulSummon", "soulSummonId", role.SummonerId);
            }
            if (summons.Count == 0)
            {
                PayOrRefuse(f, summoner["soulSummonCost"]);
                return;
            }
            SendBagChanges();
            SendMoney();
            FieldWriter w = new FieldWriter().Message(0).Int(summons.Count);
            foreach (KeyValuePair<int, short> s in summons)
            {
                Spirit spirit = role.SpiritBag[s.Value];
                w.Int(s.Key).Short(s.Value).Int(spirit.ItemId).Int(spirit.Level);
            }
            Reply(f, 0, w.Int(role.SummonerId));
        }

        /// <summary>EquipSpiritRequest: short bag slot, int groove (-1: a free one); a spirit worn there before goes to that bag slot.</summary>
        [Request("EquipSpiritRequest")]
        private void OnEquipSpirit(Frame f, FieldReader r)
        {
            short slot = r.Short();
            int groove = r.Int();
            Spirit spirit;
            if (groove < 0)
            {
                groove = FreeGroove();
            }
            if (!Role.SpiritBag.TryGetValue(slot, out spirit) || ClientTables.Row("soulGroove", "soulGrooveId", groove) == null)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            Spirit old;
            Role.SpiritBag.Remove(slot);
            if (Role.SpiritWorn.TryGetValue(groove, out old))
            {
                Role.SpiritBag[slot] = old;
            }
            Role.SpiritWorn[groove] = spirit;
            Reply(f, 0, new FieldWriter().Int(groove).Short(slot).Message(TextSpiritWorn));
        }

        /// <summary>
        /// The groove a spirit goes to when the client names none (-1): the first groove of
        /// soulGroove.csv the role has opened (type 1 by level, 2 by VIP level) that is empty, else
        /// the first opened one.
        /// </summary>
        private int FreeGroove()
        {
            int first = -1;
            foreach (Dictionary<string, string> row in ClientTables.Rows("soulGroove"))
            {
                int need = ClientTables.Int(row, "soulGrooveLv");
                int type = ClientTables.Int(row, "soulGrooveOpenType");
                if ((type == 1 && need > Role.Level) || (type == 2 && need > Role.VipLevel))
                {
                    continue;
                }
                int id = ClientTables.Int(row, "soulGrooveId");
                if (!Role.SpiritWorn.ContainsKey(id))
                {
                    return id;
                }
                first = first < 0 ? id : first;
            }
            return first;
        }

        /// <summary>UnEquipSpiritRequest: int groove; the spirit goes to a free bag slot.</summary>
        [Request("UnEquipSpiritRequest")]
        private void OnUnEquipSpirit(Frame f, FieldReader r)
        {
            int groove = r.Int();
            Spirit spirit;
            if (!Role.SpiritWorn.TryGetValue(groove, out spirit))
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            short slot = Role.FreeSpiritSlot();
            Role.SpiritWorn.Remove(groove);
            Role.SpiritBag[slot] = spirit;
            Reply(f, 0, new FieldWriter().Short(slot).Int(groove).Message(TextSpiritTakenOff));
        }

        /// <summary>UpgradeSpiritRequest: int groove; the worn spirit goes one level up for its soul.csv upgradeCost.</summary>
        [Request("UpgradeSpiritRequest")]
        private void OnUpgradeSpirit(Frame f, FieldReader r)
        {
            int groove = r.Int();
            Spirit spirit;
            if (!Role.SpiritWorn.TryGetValue(groove, out spirit))
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, ClientTables.Row("soul", "soulId", spirit.ItemId)["upgradeCost"]))
            {
                return;
            }
            spirit.Level++;
            Reply(f, 0, new FieldWriter().Int(groove).Int(spirit.ItemId).Int(spirit.Level).Message(TextSpiritUpgraded, spirit.Level.ToString()));
        }
    

        /// <summary>Takes the spirit at a bag slot and gives its soul.csv soulDecom items.</summary>
        private void ConvertSpirit(short slot)
        {
            foreach (KeyValuePair<int, int> c in CostOf(ClientTables.Row("soul", "soulId", Role.SpiritBag[slot].ItemId)["soulDecom"]))
            {
                Role.AddItem(c.Key, c.Value);
            }
            Role.SpiritBag.Remove(slot);
        }

        /// <summary>ConvertRequest: short bag slot; the spirit there becomes its soulDecom items.</summary>
        [Request("ConvertRequest")]
        private void OnConvertSpirit(Frame f, FieldReader r)
        {
            short slot = r.Short();
            if (!Role.SpiritBag.ContainsKey(slot))
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            ConvertSpirit(slot);
            SendBagChanges();
            SendMoney();
            Reply(f, 0, new FieldWriter().Short(slot).Message(TextSpiritConverted));
        }

        /// <summary>
        /// OneKeyConvertRequest: byte isExchange, byte count, the qualities (item.csv itemColor)
        /// chosen; every spirit of the bag of those qualities is converted, its slots answered. With
        /// no quality ticked, or no spirit of them, it is refused (no slots, the text).
        /// </summary>
        [Request("OneKeyConvertRequest")]
        private void OnOneKeyConvert(Frame f, FieldReader r)
        {
            r.Byte();
            List<int> qualities = new List<int>();
            for (int n = r.Byte(); n > 0; n--)
            {
                qualities.Add(r.Byte());
            }
            if (qualities.Count == 0)
            {
                Reply(f, 1, new FieldWriter().Byte(0).Message(TextNoQualityTicked));
                return;
            }
            List<short> slots = new List<short>();
            foreach (KeyValuePair<short, Spirit> s in Role.SpiritBag)
            {
                if (qualities.Contains(ClientTables.Int(ClientTables.Row("item", "itemId", s.Value.ItemId), "itemColor")))
                {
                    slots.Add(s.Key);
                }
            }
            if (slots.Count == 0)
            {
                Reply(f, 1, new FieldWriter().Byte(0).Message(TextNothingToConvert));
                return;
            }
            FieldWriter w = new FieldWriter().Byte((byte)slots.Count);
            foreach (short slot in slots)
            {
                ConvertSpirit(slot);
                w.Short(slot);
            }
            SendBagChanges();
            SendMoney();
            Reply(f, 0, w.Message(TextSpiritConverted));
        }
    }
}
