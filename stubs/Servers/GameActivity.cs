// Stand-in for the game server: the activity hub's list and its modes' daily attempts; not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class Role
    {
        /// <summary>Attempts used today and attempts bought, by level type (levelType.csv).</summary>
        public Dictionary<int, int> ModeUsed = new Dictionary<int, int>();
        public Dictionary<int, int> ModeBought = new Dictionary<int, int>();

        /// <summary>Attempts left today of a level (its levelDailyLimit plus those bought, less those used).</summary>
        public int ModeLeft(Dictionary<string, string> level)
        {
            int type = ClientTables.Int(level, "levelType");
            int used;
            int bought;
            ModeUsed.TryGetValue(type, out used);
            ModeBought.TryGetValue(type, out bought);
            return Math.Max(0, DailyLimit(level) + bought - used);
        }

        /// <summary>A level's attempts a day: levelDailyLimit's first field (the team dungeon's adds its reset price).</summary>
        public static int DailyLimit(Dictionary<string, string> level)
        {
            string cell;
            int v;
            return level != null && level.TryGetValue("levelDailyLimit", out cell) && int.TryParse(cell.Split(',')[0], out v) ? v : 0;
        }
    }

    public partial class GameServer
    {
        public const byte MapTypeEndless = 4;
        public const byte MapTypeMurlocs = 5;
        public const byte MapTypeAbyss = 10;
        public const int MsgBoughtAttempt = 101070;
    }

    public partial class GameSession
    {
        /// <summary>The first level of a level type in the client's level.csv.</summary>
        private static Dictionary<string, string> ModeLevel(int levelType)
        {
            return ClientTables.Row("level", "levelType", levelType);
        }

        /// <summary>One entry per row of actLevel.csv: open, with the attempts its first level has left.</summary>
        [Request("ActivityListRequest")]
        private void ActivityList(Frame f, FieldReader r)
        {
            List<Dictionary<string, string>> rows = ClientTables.Rows("actLevel");
            FieldWriter w = new FieldWriter().Byte((byte)rows.Count);
            foreach (Dictionary<string, string> act in rows)
            {
                Dictionary<string, string> level = ClientTables.Row("level", "levelId", act["actLevelList"].Split(',')[0]);
                w.Int(ClientTables.Int(act, "actLevelId")).Byte(1).Int(Role.ModeLeft(level))
                    .Int(Role.DailyLimit(level)).Int(0).Byte(0).Byte(0);
            }
            Reply(f, 0, w);
        }

        /// <summary>Buys one more attempt of a level type.</summary>
        [Request("BuyLevelNumRequest")]
        private void BuyLevelNum(Frame f, FieldReader r)
        {
            byte type = r.Byte();
            if (ModeLevel(type) == null)
            {
                Refuse(f, GameServer.MsgNotAvailable, type.ToString());
                return;
            }
            int bought;
            Role.ModeBought.TryGetValue(type, out bought);
            Role.ModeBought[type] = bought + 1;
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgBoughtAttempt));
        }

        [Request("MurlocsInfoRequest")]
        private void MurlocsInfo(Frame f, FieldReader r)
        {
            Dictionary<string, string> level = ModeLevel(GameServer.MapTypeMurlocs);
            Reply(f, 0, new FieldWriter().Byte(1).Int(Role.ModeLeft(level)).Int(ClientTables.Int(level, "levelDailyLimit"))
                .Int(0).Byte(0).Byte(0));
        }

        [Request("EudemonsAbyssRequest")]
        private void AbyssInfo(Frame f, FieldReader r)
        {
            Dictionary<string, string> level = ModeLevel(GameServer.MapTypeAbyss);
            Reply(f, 0, new FieldWriter().Byte(1).Byte(1).Byte((byte)Role.ModeLeft(level)));
        }

        [Request("GetEndlessDefenceInfoRequest")]
        private void EndlessInfo(Frame f, FieldReader r)
        {
            Dictionary<string, string> level = ModeLevel(GameServer.MapTypeEndless);
            FieldWriter w = new FieldWriter().Byte(1).Int(Role.ModeLeft(level)).Int(0).Int(0)
                .Int(ClientTables.Rows("everGuard").Count).Int(100).Int(0).Byte(0).Int(0).Int(0).Byte(0).Int(0).Int(0);
            Reply(f, 0, w);
        }

        /// <summary>
        /// Enters the murlocs (exit 0): one attempt of the mode is used and the level is played as a
        /// local battle (EnterBattleResponse type 5) on the scene its levelRes names.
        /// </summary>
        [Request("MurlocsEnterRequest")]
        private void MurlocsEnter(Frame f, FieldReader r)
        {
            if (r.Byte() != 0)
            {
                Reply(f, 0, null);
                return;
            }
            Role role = Role;
            Dictionary<string, string> level = ModeLevel(GameServer.MapTypeMurlocs);
            if (level == null || role.ModeLeft(level) == 0)
            {
                Refuse(f, GameServer.MsgNoAttempt);
                return;
            }
            int used;
            role.ModeUsed.TryGetValue(GameServer.MapTypeMurlocs, out used);
            role.ModeUsed[GameServer.MapTypeMurlocs] = used + 1;
            Reply(f, 0, null);
            role.BattleLevel = ClientTables.Int(level, "levelId");
            role.BattlePackage = new Random().Next(1, 100000);
            Send(EnterBattleResponse, 0, EnterBattle(role, level, GameServer.MapTypeMurlocs, BattleScene(level)).ToBytes());
        }

        /// <summary>The murlocs' result (BattleLevelType 5): on a win the level's levelRewardWin goes to the bag.</summary>
        private void MurlocsResult(Frame f, Role role, Dictionary<string, string> level, byte result)
        {
            List<int[]> items = result == 0 ? Pairs(level["levelRewardWin"]) : new List<int[]>();
            GiveRewards(role, items);
            FieldWriter w = new FieldWriter().Byte(result).Byte(GameServer.MapTypeMurlocs).Byte(0).Byte((byte)items.Count);
            foreach (int[] item in items)
            {
                w.Int(item[0]).Int(item[1]);
            }
            Reply(f, 0, w);
        }
    }
}
