// Stand-in for the game server's guild affairs (contribute, settings, rename, appoint, guild shop, guild dungeon); not the real server.
using System.Collections.Generic;

namespace Servers
{
    public partial class Guild
    {
        /// <summary>The guild dungeon open now (guildLevel.csv id, 0 when none) and when it ends.</summary>
        public int OpenLevel;
        public System.DateTime OpenUntil;
        /// <summary>The open dungeon's boss HP left (percent; 0: beaten, the dungeon can't be fought again) and each member's damage to it.</summary>
        public int BossHp = 100;
        public Dictionary<long, int> WarHurt = new Dictionary<long, int>();
    }

    public partial class Role
    {
        /// <summary>All guild contribution the role ever got (the client's "highest"); contributions given today.</summary>
        public int GuildAllDonate;
        public int GuildDonateTimes;
    }

    public partial class GameSession
    {
        /// <summary>Guild contribution (GuildDonateItem.GUILDBADGE), the currency of the guild shop.</summary>
        public const int ItemGuildContribution = 20100093;
        public const int MsgContributed = 102110;
        public const int MsgNoContributionLeft = 102111;
        public const int MsgGuildSettingSaved = 102112;
        public const int MsgGuildRenamed = 102113;
        public const int MsgAppointed = 102114;
        public const int MsgRankMayNot = 102116;
        public const int MsgGuildLogContributed = 102161;

        /// <summary>Contributions left today: guildLv.csv guildDonateNum of the guild's level less those given.</summary>
        private static int DonateLeft(Role role)
        {
            int num = role.Guild == null ? 0 : ClientTables.Int(ClientTables.Row("guildLv", "guildLv", role.Guild.Level), "guildDonateNum");
            return System.Math.Max(0, num - role.GuildDonateTimes);
        }

        /// <summary>Whether the role's rank (guildRank.csv) has the right of that column (guildManageInfo, guildManageMember...).</summary>
        private static bool RankMay(Role role, string column)
        {
            return role.Guild != null
                && ClientTables.Int(ClientTables.Row("guildRank", "guildRankId", role.Guild.Members[role.RoleId]), column) == 1;
        }

        /// <summary>The player menu's appoint entry (203): for a guild mate of lower rank when the role manages members.</summary>
        private static bool MayAppoint(Role role, Role other)
        {
            return SameGuild(role, other) && RankMay(role, "guildManageMember")
                && role.Guild.Members[other.RoleId] > role.Guild.Members[role.RoleId];
        }

        /// <summary>
        /// GuildAddContribute 10576 → 10577: pays guildDonate.csv's cost of the type, count times, and gives its
        /// reward and income; the message and the contributions left.
        /// </summary>
        [Request("GuildAddContribute")]
        private void GuildAddContribute(Frame f, FieldReader r)
        {
            byte type = r.Byte();
            int count = r.Int();
            Role role = Role;
            Dictionary<string, string> row = ClientTables.Rows("guildDonate").Find(x => ClientTables.Int(x, "guildDonateType") == type);
            if (role.Guild == null || row == null || count <= 0)
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            if (count > DonateLeft(role))
            {
                Refuse(f, MsgNoContributionLeft);
                return;
            }
            List<KeyValuePair<int, int>> cost = Role.Pairs(row["guildDonateCost"]);
            if (cost.Exists(c => role.CountOf(c.Key) < c.Value * count))
            {
                Refuse(f, MsgNotEnough);
                return;
            }
            foreach (KeyValuePair<int, int> c in cost)
            {
                role.Pay(c.Key, c.Value * count);
            }
            List<KeyValuePair<int, int>> gain = Role.Pairs(row["guildDonateReward"]);
            gain.AddRange(Role.Pairs(row["guildDonateIncome"]));
            foreach (KeyValuePair<int, int> g in gain)
            {
                role.AddItem(g.Key, g.Value * count);
                if (g.Key == ItemGuildContribution)
                {
                    role.GuildAllDonate += g.Value * count;
                    role.Guild.Donate += g.Value * count;
                    role.Guild.Prestige += g.Value * count;
                }
            }
            Role.Pairs(row["guildDonateIncome"]).ForEach(i => role.Guild.Tokens += i.Value * count);
            role.GuildDonateTimes += count;
            GuildLog(role.Guild, MsgGuildLogContributed, role.Name, count.ToString());
            SendMoney();
            SendBagChanges();
            SendGuildInfo(this, 10535);
            Reply(f, 0, new FieldWriter().Message(MsgContributed, count.ToString()).Int(DonateLeft(role)));
        }

        /// <summary>GuildSettingInfo 10582 → 10583: the guild's join settings.</summary>
        [Request("GuildSettingInfo")]
        private void GuildSettingInfo(Frame f, FieldReader r)
        {
            Guild g = Role.Guild;
            if (g == null)
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            Reply(f, 0, new FieldWriter().Byte(g.NeedAudit).Short(g.NeedLv).Int(g.NeedBattle));
        }

        /// <summary>GuildSetting 10552 → 10553: keeps the join settings (a rank with guildManageInfo).</summary>
        [Request("GuildSetting")]
        private void GuildSetting(Frame f, FieldReader r)
        {
            Guild g = Role.Guild;
            if (!RankMay(Role, "guildManageInfo"))
            {
                Refuse(f, g == null ? MsgNoGuild : MsgRankMayNot);
                return;
            }
            g.NeedAudit = r.Byte();
            g.NeedLv = r.Short();
            g.NeedBattle = (int)r.Long();
            Reply(f, 0, new FieldWriter().Message(MsgGuildSettingSaved));
        }

        /// <summary>GuildNameChange 10548 → 10549: a free name, paid by gameConfig guildRenameCost.</summary>
        [Request("GuildNameChange")]
        private void GuildNameChange(Frame f, FieldReader r)
        {
            string name = (r.String() ?? string.Empty).Trim();
            Role role = Role;
            if (!RankMay(role, "guildManageInfo"))
            {
                Refuse(f, role.Guild == null ? MsgNoGuild : MsgRankMayNot);
                return;
            }
            if (RefuseGuildName(f, name))
            {
                return;
            }
            if (!PayGuildCost(f, ClientTables.Row("gameConfig", "gameConfigName", "guildRenameCost")["gameConfigValue"]))
            {
                return;
            }
            role.Guild.Name = name;
            GuildLog(role.Guild, MsgGuildRenamed, name);
            SendMoney();
            Reply(f, 0, new FieldWriter().Message(MsgGuildRenamed, name));
        }

        /// <summary>GuildAppoint 10564 → 10565: gives a lower-ranked member another rank below the role's; the member is told.</summary>
        [Request("GuildAppoint")]
        private void GuildAppoint(Frame f, FieldReader r)
        {
            long id = r.Long();
            byte rank = r.Byte();
            Role role = Role;
            Role other = Server.Accounts.RoleById(id);
            Dictionary<string, string> row = ClientTables.Row("guildRank", "guildRankId", rank);
            if (other == null || row == null || !SameGuild(role, other))
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            if (!MayAppoint(role, other) || rank <= role.Guild.Members[role.RoleId])
            {
                Refuse(f, MsgRankMayNot);
                return;
            }
            role.Guild.Members[id] = rank;
            GameSession s = Server.SessionOf(id);
            if (s != null)
            {
                SendGuildInfo(s, 10535);
            }
            Dictionary<string, string> title = ClientTables.Row("language", "id", row["guildRankTitle"]);
            string rankName = title == null ? string.Empty : title["Text"];
            GuildLog(role.Guild, MsgAppointed, other.Name, rankName);
            Reply(f, 0, new FieldWriter().Message(MsgAppointed, other.Name, rankName));
        }

        /// <summary>A guild shop cell (GuildItemData): the autoShop.csv goods priced in guild contribution.</summary>
        private void WriteGuildGoods(FieldWriter w, Dictionary<string, string> goods)
        {
            int itemId = ClientTables.Int(goods, "itemId");
            Dictionary<string, string> item = ClientTables.Row("item", "itemId", itemId);
            w.Int(ClientTables.Int(goods, "autoShopId")).String(item == null ? string.Empty : item["itemIcon"]).Int(itemId)
                .Short((short)ClientTables.Int(goods, "itemNum"));
            WriteGuildLimit(w, goods);
            w.Int(ItemGuildContribution).Int(ClientTables.Int(goods, "itemDiamondPrice")).Byte(1);
        }

        /// <summary>Limit type 4 (GuildItemData.limit, the type the cell counts down) with the count left since the restock (autoShop.csv limitNum), or 0 when unlimited.</summary>
        private void WriteGuildLimit(FieldWriter w, Dictionary<string, string> goods)
        {
            int remain = Remain(0, goods);
            if (remain < 0)
            {
                w.Byte(0);
            }
            else
            {
                w.Byte(4).Int(remain);
            }
        }

        /// <summary>GuildShop 10584 → 10585: the goods, the seconds to the restock and the role's feats.</summary>
        [Request("GuildShop")]
        private void GuildShop(Frame f, FieldReader r)
        {
            if (Role.Guild == null)
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            Reply(f, 0, GuildShopPage());
        }

        /// <summary>The guild shop's page (GuildShopResponse): the goods, the seconds to the restock and the role's feats.</summary>
        private FieldWriter GuildShopPage()
        {
            List<Dictionary<string, string>> goods = ClientTables.Rows("autoShop");
            FieldWriter w = new FieldWriter().Short((short)goods.Count);
            foreach (Dictionary<string, string> g in goods)
            {
                WriteGuildGoods(w, g);
            }
            return w.Int(NextRestock()).Int(Role.CountOf(20100092));
        }

        /// <summary>Pays a cost ("item,count;..."), or refuses it with MsgNotEnough (false) when the role lacks any of it.</summary>
        private bool PayGuildCost(Frame f, string cell)
        {
            Role role = Role;
            List<KeyValuePair<int, int>> cost = Role.Pairs(cell);
            if (cost.Exists(c => role.CountOf(c.Key) < c.Value))
            {
                Refuse(f, MsgNotEnough);
                return false;
            }
            foreach (KeyValuePair<int, int> c in cost)
            {
                role.Pay(c.Key, c.Value);
            }
            return true;
        }

        /// <summary>
        /// GuildShopRefresh 10594 → 10595: restocks the guild shop (the goods bought since the last restock are
        /// counted anew) for gameConfig guildShopRefreshCost, and sends the shop again (10585).
        /// </summary>
        [Request("GuildShopRefresh")]
        private void GuildShopRefresh(Frame f, FieldReader r)
        {
            Role role = Role;
            if (role.Guild == null)
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            if (!PayGuildCost(f, ClientTables.Row("gameConfig", "gameConfigName", "guildShopRefreshCost")["gameConfigValue"]))
            {
                return;
            }
            foreach (string key in new List<string>(role.Bought.Keys))
            {
                if (key.StartsWith("0/"))
                {
                    role.Bought.Remove(key);
                }
            }
            SendMoney();
            SendGuildInfo(this, 10535);
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgRefreshed));
            Send(10585, 0, GuildShopPage().ToBytes());
        }

        /// <summary>GuildShopBuy 10592 → 10593: pays the goods in guild contribution and adds them to the bag.</summary>
        [Request("GuildShopBuy")]
        private void GuildShopBuy(Frame f, FieldReader r)
        {
            int productId = r.Int();
            short count = r.Short();
            Role role = Role;
            Dictionary<string, string> goods = ClientTables.Row("autoShop", "autoShopId", productId);
            if (role.Guild == null || goods == null || count <= 0)
            {
                Refuse(f, GameServer.MsgUnknownGoods);
                return;
            }
            int remain = Remain(0, goods);
            if (remain >= 0 && remain < count)
            {
                Refuse(f, GameServer.MsgSoldOut);
                return;
            }
            if (role.FreeSlot() < 0)
            {
                Refuse(f, GameServer.MsgNoRoom);
                return;
            }
            if (!role.Pay(ItemGuildContribution, ClientTables.Int(goods, "itemDiamondPrice") * count))
            {
                Refuse(f, MsgNotEnough);
                return;
            }
            role.AddItem(ClientTables.Int(goods, "itemId"), ClientTables.Int(goods, "itemNum") * count);
            int bought;
            role.Bought.TryGetValue("0/" + productId, out bought);
            role.Bought["0/" + productId] = bought + count;
            SendMoney();
            SendBagChanges();
            SendGuildInfo(this, 10535);
            FieldWriter w = new FieldWriter().Message(GameServer.MsgBought).Int(productId);
            WriteGuildLimit(w, goods);
            Reply(f, 0, w);
        }

        /// <summary>
        /// GuildReplicInfo 10598 → 10599: with no dungeon open, id 0, and each guildLevel.csv dungeon ready to open
        /// (1) or above the guild's level (4) with its level.csv MVP and win rewards; with one open, its id, the members
        /// who fought it of its limit, the boss HP left, the seconds left, nobody queued, the damage ranking and the role's place in it.
        /// </summary>
        [Request("GuildReplicInfo")]
        private void GuildReplicInfo(Frame f, FieldReader r)
        {
            SendGuildDungeon(this);
        }

        private static void SendGuildDungeon(GameSession s)
        {
            Guild g = s.Role.Guild;
            if (g != null && g.OpenLevel != 0 && g.OpenUntil <= System.DateTime.UtcNow)
            {
                g.OpenLevel = 0;
            }
            FieldWriter w = new FieldWriter();
            if (g == null || g.OpenLevel == 0)
            {
                List<Dictionary<string, string>> levels = g == null ? new List<Dictionary<string, string>>() : ClientTables.Rows("guildLevel");
                w.Int(0).Byte(0).Byte((byte)levels.Count);
                foreach (Dictionary<string, string> l in levels)
                {
                    Dictionary<string, string> level = ClientTables.Row("level", "levelId", ClientTables.Int(l, "guildLevelLevelId"));
                    w.Int(ClientTables.Int(l, "guildLevelId")).Byte((byte)(g.Level >= ClientTables.Int(l, "guildLevelGuildLvNeed") ? 1 : 4));
                    foreach (string column in new string[] { "levelRewardMvp", "levelRewardWin" })
                    {
                        List<KeyValuePair<int, int>> items = Role.Pairs(level == null ? null : level[column]);
                        w.Byte((byte)items.Count);
                        foreach (KeyValuePair<int, int> i in items)
                        {
                            w.Int(i.Key).Int(i.Value);
                        }
                    }
                }
            }
            else
            {
                Dictionary<string, string> l = ClientTables.Row("guildLevel", "guildLevelId", g.OpenLevel);
                int left = (int)(g.OpenUntil - System.DateTime.UtcNow).TotalSeconds;
                List<KeyValuePair<long, int>> ranked = new List<KeyValuePair<long, int>>(g.WarHurt);
                ranked.Sort((a, b) => b.Value.CompareTo(a.Value));
                int total = 0;
                ranked.ForEach(h => total += h.Value);
                // A beaten boss greys the challenge for the time left.
                w.Int(g.OpenLevel).Short((short)g.WarHurt.Count).Short((short)ClientTables.Int(l, "guildLevelEnterLimit")).String(g.BossHp.ToString())
                    .Int(left).Int(g.BossHp == 0 ? left : 0).Byte(0).Short(0).Byte((byte)ranked.Count);
                foreach (KeyValuePair<long, int> h in ranked)
                {
                    Role o = s.Server.Accounts.RoleById(h.Key);
                    w.String(o == null ? string.Empty : o.Name).Int(h.Value).String(total == 0 ? "0" : (h.Value * 100 / total).ToString());
                }
                int mine = ranked.FindIndex(h => h.Key == s.Role.RoleId);
                int hurt = mine < 0 ? 0 : ranked[mine].Value;
                w.Int(mine + 1).Int(hurt).String(total == 0 ? "0" : (hurt * 100 / total).ToString());
            }
            s.Send(10599, 0, w.ToBytes());
        }

        /// <summary>
        /// GuildReplicOpen 10600 → 10601: a rank with guildManageLevel opens the dungeon for its time
        /// (level.csv levelLimitTime), paying guildLevel.csv's open cost; the members online get the new info.
        /// </summary>
        [Request("GuildReplicOpen")]
        private void GuildReplicOpen(Frame f, FieldReader r)
        {
            int levelId = r.Int();
            Role role = Role;
            Guild g = role.Guild;
            Dictionary<string, string> l = ClientTables.Row("guildLevel", "guildLevelId", levelId);
            if (g == null || l == null || g.OpenLevel != 0 || g.Level < ClientTables.Int(l, "guildLevelGuildLvNeed"))
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            if (!RankMay(role, "guildManageLevel"))
            {
                Refuse(f, MsgRankMayNot);
                return;
            }
            if (!PayGuildCost(f, l["guildLevelOpenCost"]))
            {
                return;
            }
            g.OpenLevel = levelId;
            g.BossHp = 100;
            g.WarHurt.Clear();
            g.OpenUntil = System.DateTime.UtcNow.AddSeconds(ClientTables.Int(ClientTables.Row("level", "levelId", levelId), "levelLimitTime"));
            SendMoney();
            SendGuildInfo(this, 10535);
            Reply(f, 0, null);
            foreach (long id in g.Members.Keys)
            {
                GameSession s = Server.SessionOf(id);
                if (s != null)
                {
                    SendGuildDungeon(s);
                }
            }
        }
    }
}
