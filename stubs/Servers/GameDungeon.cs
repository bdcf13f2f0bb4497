// Stand-in for the game server's dungeons (chapters, levels, entry, result, sweep, stars); not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Servers
{
    /// <summary>A role's dungeon progress: stars per cleared level, attempts used, level buys, star rewards taken.</summary>
    public partial class Role
    {
        public Dictionary<int, byte> LevelStars = new Dictionary<int, byte>();
        public Dictionary<int, int> LevelTries = new Dictionary<int, int>();
        public Dictionary<int, int> LevelBuys = new Dictionary<int, int>();
        public HashSet<string> StarRewardsTaken = new HashSet<string>();
        /// <summary>The level the role entered and has not finished (0: none).</summary>
        public int BattleLevel;
        /// <summary>The package counter the result request is checked against (the client advances it once).</summary>
        public int BattlePackage;
    }

    public partial class GameSession
    {
        public const ushort EnterBattleResponse = 9473;
        public const ushort ChapterStarsNotify = 0x2111;
        public const int SweepTicket = 20001002;
        public const int GoldItem = 20100003;
        /// <summary>Client message ids (language.csv) the dungeon refusals use.</summary>
        public const int MsgNoStamina = 60301003;
        public const int MsgNoTries = 60309015;
        public const int MsgLevelLocked = 60309007;
        public const int MsgNoDiamond = 100000;
        public const int MsgBought = 100001;
        public const int MsgNoSweepTicket = 100002;

        /// <summary>Level ids of a chapter's list (chapterCommonLevels or chapterEliteLevels).</summary>
        private static List<int> ChapterLevels(Dictionary<string, string> chapter, byte type)
        {
            List<int> ids = new List<int>();
            string cell;
            if (chapter != null && chapter.TryGetValue(type == 2 ? "chapterEliteLevels" : "chapterCommonLevels", out cell))
            {
                foreach (string s in cell.Split(','))
                {
                    int id;
                    if (int.TryParse(s, out id))
                    {
                        ids.Add(id);
                    }
                }
            }
            return ids;
        }

        /// <summary>A comma list's entry for a level's grade (levelGrade counts from 1).</summary>
        private static int ByGrade(Dictionary<string, string> level, string column)
        {
            string cell;
            int grade = Math.Max(1, ClientTables.Int(level, "levelGrade"));
            if (level == null || !level.TryGetValue(column, out cell))
            {
                return 0;
            }
            string[] parts = cell.Split(',');
            int v;
            return grade <= parts.Length && int.TryParse(parts[grade - 1], out v) ? v : 0;
        }

        /// <summary>Pairs "itemId,count;itemId,count" of a reward cell.</summary>
        private static List<int[]> Pairs(string cell)
        {
            List<int[]> list = new List<int[]>();
            foreach (string pair in (cell ?? string.Empty).Split(';'))
            {
                string[] p = pair.Split(',');
                int id, count;
                if (p.Length >= 2 && int.TryParse(p[p.Length - 2], out id) && int.TryParse(p[p.Length - 1], out count))
                {
                    list.Add(new int[] { id, count, p.Length > 2 ? int.Parse(p[0]) : 0 });
                }
            }
            return list;
        }

        /// <summary>A chapter is open when no chapter leads to it, or the one before it has all its levels cleared.</summary>
        private bool ChapterOpen(Role role, Dictionary<string, string> chapter)
        {
            Dictionary<string, string> before = ClientTables.Row("chapter", "chapterPost", chapter["chapterId"]);
            return before == null || ChapterLevels(before, 1).TrueForAll(l => role.LevelStars.ContainsKey(l));
        }

        /// <summary>1 cleared, 2 the next to play, 3 waiting for the one before it.</summary>
        private static byte LevelState(Role role, List<int> levels, int index)
        {
            if (role.LevelStars.ContainsKey(levels[index]))
            {
                return 1;
            }
            return (byte)(index == 0 || role.LevelStars.ContainsKey(levels[index - 1]) ? 2 : 3);
        }

        /// <summary>Attempts left today: the level's daily limit (levelDailyLimit "count,price") less those used.</summary>
        private static int TriesLeft(Role role, Dictionary<string, string> level)
        {
            string[] limit = (level["levelDailyLimit"] ?? string.Empty).Split(',');
            int count;
            if (!int.TryParse(limit[0], out count))
            {
                return -1;
            }
            int used;
            role.LevelTries.TryGetValue(ClientTables.Int(level, "levelId"), out used);
            return Math.Max(0, count - used);
        }

        [Request("BSS_PVE_Request_ChapterNPC")]
        private void ChapterList(Frame f, FieldReader r)
        {
            Role role = Role;
            List<Dictionary<string, string>> chapters = ClientTables.Rows("chapter");
            FieldWriter w = new FieldWriter().Byte((byte)chapters.Count);
            foreach (Dictionary<string, string> c in chapters)
            {
                w.Int(ClientTables.Int(c, "chapterId"));
                w.Byte((byte)(ChapterOpen(role, c) ? 1 : 2));
                w.Byte((byte)(ChapterLevels(c, 1).Count > 0 ? 1 : 0));
                w.Byte((byte)(ChapterLevels(c, 2).Count > 0 ? 1 : 0));
            }
            Reply(f, 0, w);
        }

        [Request("BSS_PVE_Request_LevelList")]
        private void LevelList(Frame f, FieldReader r)
        {
            int chapterId = r.Int();
            byte type = r.Byte();
            Role role = Role;
            Dictionary<string, string> chapter = ClientTables.Row("chapter", "chapterId", chapterId);
            if (chapter == null || !ChapterOpen(role, chapter))
            {
                Refuse(f, MsgLevelLocked);
                return;
            }
            List<int> levels = ChapterLevels(chapter, type);
            FieldWriter w = new FieldWriter().Byte((byte)levels.Count);
            int stars = 0;
            for (int i = 0; i < levels.Count; i++)
            {
                byte star;
                role.LevelStars.TryGetValue(levels[i], out star);
                stars += star;
                w.Int(levels[i]).Byte(LevelState(role, levels, i)).Byte(star);
            }
            Reply(f, 0, w);
            SendChapterStars(role, chapter, type, stars);
        }

        /// <summary>
        /// The chapter's star rewards (BSS_PVE_Response_BaoXiang, pushed with the level list): each tier of
        /// chapterRewardCommon/Elite "stars,itemId,count;..." taken (1), reached (2) or not yet (3).
        /// </summary>
        private void SendChapterStars(Role role, Dictionary<string, string> chapter, byte type, int stars)
        {
            List<int[]> tiers = Pairs(chapter[type == 2 ? "chapterRewardElite" : "chapterRewardCommon"]);
            FieldWriter w = new FieldWriter().Int(ClientTables.Int(chapter, "chapterId")).Byte(type).Short((short)stars).Byte((byte)tiers.Count);
            foreach (int[] t in tiers)
            {
                bool taken = role.StarRewardsTaken.Contains(chapter["chapterId"] + "," + type + "," + t[2]);
                w.Short((short)t[2]).Byte((byte)(taken ? 1 : stars >= t[2] ? 2 : 3)).Byte(1).Int(t[0]).Int(t[1]);
            }
            Send(ChapterStarsNotify, 0, w.ToBytes());
        }

        [Request("BSS_PVE_Request_DoStar")]
        private void TakeStarReward(Frame f, FieldReader r)
        {
            int chapterId = r.Int();
            byte type = r.Byte();
            short need = r.Short();
            Role role = Role;
            Dictionary<string, string> chapter = ClientTables.Row("chapter", "chapterId", chapterId);
            int[] tier = chapter == null ? null : Pairs(chapter[type == 2 ? "chapterRewardElite" : "chapterRewardCommon"]).Find(t => t[2] == need);
            int stars = 0;
            foreach (int l in ChapterLevels(chapter, type))
            {
                byte s;
                role.LevelStars.TryGetValue(l, out s);
                stars += s;
            }
            string key = chapterId + "," + type + "," + need;
            if (tier == null || stars < need || role.StarRewardsTaken.Contains(key))
            {
                Refuse(f, MsgLevelLocked);
                return;
            }
            role.StarRewardsTaken.Add(key);
            GiveRewards(role, new List<int[]> { tier });
            Reply(f, 0, null);
        }

        [Request("BSS_PVE_Request_LevelInfo")]
        private void LevelInfo(Frame f, FieldReader r)
        {
            r.Int();
            int levelId = r.Int();
            Role role = Role;
            Dictionary<string, string> level = ClientTables.Row("level", "levelId", levelId);
            if (level == null)
            {
                Refuse(f, MsgLevelLocked);
                return;
            }
            int renew = RenewTimes(role);
            int bought;
            role.LevelBuys.TryGetValue(levelId, out bought);
            string[] limit = (level["levelDailyLimit"] ?? string.Empty).Split(',');
            int price;
            int.TryParse(limit.Length > 1 ? limit[1] : string.Empty, out price);
            Reply(f, 0, new FieldWriter().Int(levelId).Short((short)TriesLeft(role, level)).Short((short)Math.Max(0, renew - bought)).Short((short)renew).Short((short)price));
        }

        /// <summary>Level buys a day at the role's VIP level (vip.csv vipLevelRenewTimes).</summary>
        private static int RenewTimes(Role role)
        {
            return ClientTables.Int(ClientTables.Row("vip", "vipLv", role.VipLevel), "vipLevelRenewTimes");
        }

        /// <summary>True when the level is in an open chapter and cleared or next to play.</summary>
        private bool LevelPlayable(Role role, int chapterId, int levelId)
        {
            Dictionary<string, string> chapter = ClientTables.Row("chapter", "chapterId", chapterId);
            if (chapter == null || !ChapterOpen(role, chapter))
            {
                return false;
            }
            foreach (byte type in new byte[] { 1, 2 })
            {
                List<int> levels = ChapterLevels(chapter, type);
                int i = levels.IndexOf(levelId);
                if (i >= 0 && LevelState(role, levels, i) < 3)
                {
                    return true;
                }
            }
            return false;
        }

        [Request("BSS_PVE_Request_LevelIn")]
        private void LevelIn(Frame f, FieldReader r)
        {
            int chapterId = r.Int();
            int levelId = r.Int();
            Role role = Role;
            Dictionary<string, string> level = ClientTables.Row("level", "levelId", levelId);
            if (level == null || !LevelPlayable(role, chapterId, levelId))
            {
                Refuse(f, MsgLevelLocked);
                return;
            }
            if (TriesLeft(role, level) == 0)
            {
                Refuse(f, MsgNoTries);
                return;
            }
            if (role.Vit < ByGrade(level, "levelSpCost"))
            {
                Refuse(f, MsgNoStamina);
                return;
            }
            Reply(f, 0, null);
            role.BattleLevel = levelId;
            role.BattlePackage = new Random().Next(1, 100000);
            Send(EnterBattleResponse, 0, EnterBattle(role, level).ToBytes());
        }

        /// <summary>
        /// EnterBattleResponse type 1 (normal dungeon): the level, the actor's template (units.xml of the
        /// engine's data, 10100000 + profession) with its ServerData figures, no skills, tasks or pet; the
        /// healing potion of items.xml with the count the bag holds of it. The activity modes played
        /// locally use the same layout with their own map type and scene (mapName).
        /// </summary>
        private FieldWriter EnterBattle(Role role, Dictionary<string, string> level, byte mapType = 1, int mapName = 0)
        {
            int actor = 10100000 + role.Prof;
            XElement data = EditorData("units.xml", "unit", actor);
            XElement stats = data == null ? null : data.Element("Properties")?.Element("ServerData");
            XElement potion = EditorData("items.xml", "item", 1);
            int potionItem = potion == null ? 0 : (int?)potion.Element("Properties")?.Attribute("ServerTemplateID") ?? 0;
            FieldWriter w = new FieldWriter().Byte(1).Byte(mapType);
            w.Int(mapName == 0 ? ClientTables.Int(level, "levelId") : mapName).Int(ClientTables.Int(level, "levelGrade")).Int(role.BattlePackage);
            w.Int(actor).Int(Stat(stats, "HealthPoint")).Int(Stat(stats, "NormalAttack"));
            for (int i = 0; i < 17; i++)
            {
                w.Int(0);
            }
            w.Int(potion == null ? 0 : 1).Int(CountOf(role, potionItem));
            w.Int(role.Prof).Int(0);
            w.Int(0);
            w.Int(0).Int(0).Int(0);
            return w;
        }

        private static int Stat(XElement stats, string name)
        {
            return stats == null ? 0 : (int?)stats.Attribute(name) ?? 0;
        }

        /// <summary>An element of the battle engine's data (StreamingAssets/GameEditor/data) by its ID.</summary>
        private static XElement EditorData(string file, string element, int id)
        {
            string path = Path.Combine(Program.RepoRoot() ?? ".", "002_Talnenia", "Assets", "StreamingAssets", "GameEditor", "data", file);
            if (!File.Exists(path))
            {
                return null;
            }
            foreach (XElement e in XDocument.Load(path).Root.Elements(element))
            {
                if ((int?)e.Attribute("ID") == id)
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// The battle's result (BRS_PVE_Request_Result, type 1): a win clears the level with the stars the
        /// client's figures earn (won, HP left, within levelLimitTime), takes the stamina and one attempt and
        /// gives levelRoleExp and levelRewardWin; BRS_PVE_Response_Result opens the client's win panel.
        /// </summary>
        [Request("BRS_PVE_Request_Result")]
        private void BattleResult(Frame f, FieldReader r)
        {
            int package = r.Int();
            byte result = r.Byte();
            int time = r.Int();
            int hp = r.Int();
            Role role = Role;
            Dictionary<string, string> level = ClientTables.Row("level", "levelId", role.BattleLevel);
            if (level == null)
            {
                Refuse(f, MsgLevelLocked);
                return;
            }
            role.BattleLevel = 0;
            role.CountBattle(result == 0, time, 0, 0, 0, hp > 0 ? 0 : 1);
            if (ClientTables.Int(level, "levelType") == GameServer.MapTypeMurlocs)
            {
                MurlocsResult(f, role, level, result);
                return;
            }
            if (ClientTables.Int(level, "levelType") == GameServer.MapTypeEndless)
            {
                EndlessResult(f, role, level, result);
                return;
            }
            if (ClientTables.Int(level, "levelType") == GameServer.MapTypeAbyss)
            {
                AbyssResult(f, role, level, result);
                return;
            }
            int exp = 0;
            List<int[]> items = new List<int[]>();
            byte star = 0;
            if (result == 0)
            {
                int limit = ClientTables.Int(level, "levelLimitTime");
                star = (byte)(1 + (hp > 0 ? 1 : 0) + (limit == 0 || time <= limit ? 1 : 0));
                byte had;
                role.LevelStars.TryGetValue(ClientTables.Int(level, "levelId"), out had);
                role.LevelStars[ClientTables.Int(level, "levelId")] = Math.Max(had, star);
                exp = ByGrade(level, "levelRoleExp");
                items = Pairs(level["levelRewardWin"]);
                UseLevel(role, level, 1);
                GainExp(exp);
                GiveRewards(role, items);
            }
            FieldWriter w = new FieldWriter().Byte(result).Byte(1).Int(exp).Short((short)items.Count);
            foreach (int[] item in items)
            {
                w.Int(item[0]).Int(item[1]);
            }
            w.Byte(0);
            if (result == 0)
            {
                w.Int(0).Byte(0).Byte(0);
                w.Int(time).Int(star > 1 ? 1 : 0).Int(hp).Int(hp > 0 ? 1 : 0).Int(0).Int(0).Byte(star);
            }
            Reply(f, 0, w);
        }

        /// <summary>A potion used in battle (BattleUseItemRequest, battle item id of items.xml): its bag item is taken.</summary>
        [Request("BattleUseItemRequest")]
        private void BattleUseItem(Frame f, FieldReader r)
        {
            XElement item = EditorData("items.xml", "item", r.Int());
            int count = r.Int();
            int bagItem = item == null ? 0 : (int?)item.Element("Properties")?.Attribute("ServerTemplateID") ?? 0;
            if (count > 0 && CountOf(Role, bagItem) >= count)
            {
                TakeItem(Role, bagItem, count);
            }
        }

        /// <summary>The player leaves the battle (BattleLeaveRequest): back into the city's map (EnterMapResponse).</summary>
        [Request("BattleLeaveRequest")]
        private void BattleLeave(Frame f, FieldReader r)
        {
            Role role = Role;
            role.BattleLevel = 0;
            SendEnterMap(role);
        }

        /// <summary>
        /// The player quits the battle (BattlePlayerLeaveRequest, no response): the attempt ends with no reward and
        /// the role is back in the city's map (EnterMapResponse); a repeated request, with no attempt open, is ignored.
        /// </summary>
        [Request("BattlePlayerLeaveRequest")]
        private void BattlePlayerLeave(Frame f, FieldReader r)
        {
            Role role = Role;
            if (role.BattleLevel == 0)
            {
                return;
            }
            role.BattleLevel = 0;
            SendEnterMap(role);
        }

        /// <summary>
        /// The fallen actor revives (BattleRebirthRequest): the cost of the first "itemId,count" pair of the
        /// level type's levelReliveMode ("count;itemId,count;...") is taken and success answered; a role
        /// short of it is refused with the item it lacks.
        /// </summary>
        [Request("BattleRebirthRequest")]
        private void BattleRebirth(Frame f, FieldReader r)
        {
            Dictionary<string, string> level = ClientTables.Row("level", "levelId", Role.BattleLevel);
            Dictionary<string, string> type = level == null ? null : ClientTables.Row("levelType", "levelTypeId", level["levelType"]);
            string[] relive = (type == null ? string.Empty : type["levelReliveMode"] ?? string.Empty).Split(';');
            if (relive.Length < 2)
            {
                Refuse(f, MsgLevelLocked);
                return;
            }
            if (!PayOrRefuse(f, relive[1]))
            {
                return;
            }
            Reply(f, 0, null);
        }

        /// <summary>Takes a level's stamina (CharacterVitNotify tells the client) and attempts for a number of runs.</summary>
        private void UseLevel(Role role, Dictionary<string, string> level, int runs)
        {
            int id = ClientTables.Int(level, "levelId");
            role.Vit = Math.Max(0, role.Vit - ByGrade(level, "levelSpCost") * runs);
            int used;
            role.LevelTries.TryGetValue(id, out used);
            role.LevelTries[id] = used + runs;
            Send(GameServer.CharacterVitNotify, 0, new FieldWriter().Short((short)role.Vit).Short((short)role.MaxVit).ToBytes());
        }

        [Request("BSS_PVE_Request_Sweep")]
        private void Sweep(Frame f, FieldReader r)
        {
            int chapterId = r.Int();
            int levelId = r.Int();
            short count = r.Short();
            Role role = Role;
            Dictionary<string, string> level = ClientTables.Row("level", "levelId", levelId);
            int tries = level == null ? 0 : TriesLeft(role, level);
            if (level == null || count <= 0 || !role.LevelStars.ContainsKey(levelId) || !LevelPlayable(role, chapterId, levelId))
            {
                Refuse(f, MsgLevelLocked);
                return;
            }
            if (tries >= 0 && tries < count)
            {
                Refuse(f, MsgNoTries);
                return;
            }
            if (role.Vit < ByGrade(level, "levelSpCost") * count)
            {
                Refuse(f, MsgNoStamina);
                return;
            }
            if (CountOf(role, SweepTicket) < count)
            {
                Refuse(f, MsgNoSweepTicket);
                return;
            }
            TakeItem(role, SweepTicket, count);
            UseLevel(role, level, count);
            List<int[]> items = Pairs(level["levelRewardWin"]);
            FieldWriter w = new FieldWriter().Short(count);
            for (int i = 0; i < count; i++)
            {
                w.Byte((byte)items.Count);
                foreach (int[] item in items)
                {
                    w.Int(item[0]).Short((short)item[1]);
                }
                GainExp(ByGrade(level, "levelRoleExp"));
                GiveRewards(role, items);
            }
            Reply(f, 0, w);
        }

        [Request("BSS_PVE_Request_Buy")]
        private void BuyLevel(Frame f, FieldReader r)
        {
            int levelId = r.Int();
            Role role = Role;
            Dictionary<string, string> level = ClientTables.Row("level", "levelId", levelId);
            int bought;
            role.LevelBuys.TryGetValue(levelId, out bought);
            string[] limit = level == null ? new string[0] : (level["levelDailyLimit"] ?? string.Empty).Split(',');
            int price;
            if (limit.Length < 2 || !int.TryParse(limit[1], out price) || bought >= RenewTimes(role))
            {
                Reply(f, 1, new FieldWriter().Message(MsgNoTries));
                return;
            }
            if (role.Diamond < price)
            {
                Reply(f, 1, new FieldWriter().Message(MsgNoDiamond));
                return;
            }
            role.Diamond -= price;
            role.LevelBuys[levelId] = bought + 1;
            role.LevelTries[levelId] = 0;
            Reply(f, 0, new FieldWriter().Message(MsgBought).Byte(1));
        }

        private static int CountOf(Role role, int itemId)
        {
            return role.CountOf(itemId);
        }

        private void TakeItem(Role role, int itemId, int count)
        {
            role.TakeItem(itemId, count);
            SendBagChanges();
        }

        /// <summary>Puts rewards ({itemId, count}) in the bag (gold and diamonds in the purse) and tells the client.</summary>
        private void GiveRewards(Role role, List<int[]> items)
        {
            foreach (int[] item in items)
            {
                role.AddItem(item[0], item[1]);
            }
            SendBagChanges();
            SendMoney();
        }
    }
}
