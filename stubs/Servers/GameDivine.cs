// Stand-in for the game server's divination: draws from the client's drawoff.csv at gameConfig's costs, and friends' help; not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class Role
    {
        /// <summary>Free coin draws taken (gameConfig drawoffFreeTimes a day).</summary>
        public int DivineFreeUsed;
        /// <summary>Whether the role asked its friends for divination help today (DivineHelpOneKey).</summary>
        public bool DivineHelpAsked;
        /// <summary>The friends who helped today (Help on the call, at most interact.csv 61000001 interactBackNum).</summary>
        public List<long> DivineHelpers = new List<long>();
    }

    public partial class GameSession
    {
        public const ushort DivineInfoRequest = 0x3800;
        public const ushort DivineRequest = 0x3802;
        public const ushort DivineHelpInfoRequest = 0x3804;
        public const ushort DivineHelpOneKeyRequest = 0x3806;
        public const int MsgNotEnoughCost = 99024;
        public const int MsgHelpAsked = 99063;
        public const int MsgNoFriendToAsk = 99064;
        /// <summary>The interact.csv row of the call for divination help.</summary>
        public const int InteractDivineHelp = 61000001;
        private static readonly Random sDraw = new Random();

        private static int ConfigInt(string name)
        {
            return ClientTables.Int(ClientTables.Row("gameConfig", "gameConfigName", name), "gameConfigValue");
        }

        private static string[] ConfigPair(string name)
        {
            Dictionary<string, string> row = ClientTables.Row("gameConfig", "gameConfigName", name);
            return (row == null ? "0,0" : row["gameConfigValue"]).Split(',');
        }

        /// <summary>DivineInfo: the coin draws used free today and whether one is free now; no cooldowns.</summary>
        [Request(DivineInfoRequest)]
        private void DivineInfo(Frame f, FieldReader r)
        {
            Role role = Role;
            bool free = role.DivineFreeUsed < ConfigInt("drawoffFreeTimes");
            Reply(f, 0, new FieldWriter().Int(role.DivineFreeUsed).Byte((byte)(free ? 1 : 0)).Long(0).Byte(0).Long(0).Byte(0));
        }

        /// <summary>DivineHelpInfo 0x3804: the friends who helped (id, name, level, favour) and whether the role asked.</summary>
        [Request(DivineHelpInfoRequest)]
        private void DivineHelpInfo(Frame f, FieldReader r)
        {
            Role role = Role;
            role.Today();
            List<Role> helpers = RolesOf(role.DivineHelpers);
            FieldWriter w = new FieldWriter().Int(helpers.Count);
            foreach (Role o in helpers)
            {
                w.Long(o.RoleId).String(o.Name).Int(o.Level).Int(0);
            }
            Reply(f, 0, w.Byte((byte)(role.DivineHelpAsked ? 1 : 0)));
        }

        /// <summary>
        /// DivineHelpOneKey 0x3806: each friend gets a call for help (friend message type 1); a
        /// friend's Help on it adds it to the role's helpers (ManageFriendMessage).
        /// </summary>
        [Request(DivineHelpOneKeyRequest)]
        private void DivineHelpOneKey(Frame f, FieldReader r)
        {
            Role role = Role;
            role.Today();
            List<Role> friends = RolesOf(role.Friends);
            if (friends.Count == 0)
            {
                Refuse(f, MsgNoFriendToAsk);
                return;
            }
            foreach (Role o in friends)
            {
                Tell(o, 1);
            }
            role.DivineHelpAsked = true;
            Reply(f, 0, new FieldWriter().Message(MsgHelpAsked, friends.Count.ToString()));
        }

        /// <summary>Adds a friend who helped to the asker's helpers, up to interact.csv's interactBackNum.</summary>
        private static void AddDivineHelper(Role asker, Role helper)
        {
            int max = ClientTables.Int(ClientTables.Row("interact", "InteractID", InteractDivineHelp), "interactBackNum");
            if (!asker.DivineHelpers.Contains(helper.RoleId) && asker.DivineHelpers.Count < max)
            {
                asker.DivineHelpers.Add(helper.RoleId);
            }
        }

        /// <summary>
        /// A draw (kDivineType 0 coin, 1 ten coins, 2 diamond, 3 ten diamonds): paid at the
        /// gameConfig cost (a coin draw is free while free draws last), then that many rows of the
        /// pool (drawoff.csv type 1 for coins, 2 and 3 for diamonds) picked by their weight, their
        /// items (the item and its star stones) added to the bag. The answer names the draw counting from 1
        /// (MFUIDivinePanel.HandlerDoDivine: 1 the coin draw, 4 ten diamond draws).
        /// </summary>
        [Request(DivineRequest)]
        private void Divine(Frame f, FieldReader r)
        {
            byte type = r.Byte();
            Role role = Role;
            string[] names = { "drawoffCoinCost", "drawoffCoinCostTen", "drawoffDiamondCost", "drawoffDiamondCostTen" };
            if (type >= names.Length)
            {
                Refuse(f, MsgNotEnoughCost);
                return;
            }
            List<Dictionary<string, string>> pool = new List<Dictionary<string, string>>();
            int total = 0;
            foreach (Dictionary<string, string> row in ClientTables.Rows("drawoff"))
            {
                int kind = ClientTables.Int(row, "drawoffType");
                if ((type < 2 ? kind == 1 : kind == 2 || kind == 3) && ClientTables.Int(row, "drawoffWeight") > 0)
                {
                    pool.Add(row);
                    total += ClientTables.Int(row, "drawoffWeight");
                }
            }
            bool free = type == 0 && role.DivineFreeUsed < ConfigInt("drawoffFreeTimes");
            string[] cost = ConfigPair(names[type]);
            if (pool.Count == 0 || (!free && !role.Pay(int.Parse(cost[0]), int.Parse(cost[1]))))
            {
                Refuse(f, MsgNotEnoughCost);
                return;
            }
            if (free)
            {
                role.DivineFreeUsed++;
            }
            int draws = type == 1 || type == 3 ? 10 : 1;
            FieldWriter w = new FieldWriter().Byte((byte)draws);
            for (int i = 0; i < draws; i++)
            {
                int pick = sDraw.Next(total);
                Dictionary<string, string> row = pool[pool.Count - 1];
                foreach (Dictionary<string, string> p in pool)
                {
                    pick -= ClientTables.Int(p, "drawoffWeight");
                    if (pick < 0)
                    {
                        row = p;
                        break;
                    }
                }
                foreach (string pair in row["drawoffItem"].Split(';'))
                {
                    string[] item = pair.Split(',');
                    role.AddItem(int.Parse(item[0]), int.Parse(item[1]));
                }
                w.Int(ClientTables.Int(row, "drawoffId"));
            }
            SendMoney();
            SendBagChanges();
            Reply(f, 0, w.Byte((byte)(type + 1)).Int(role.DivineFreeUsed));
        }
    }
}
