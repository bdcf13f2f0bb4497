// Stand-in for the game server's rewards and daily counters (recharge rewards, gold exchange, stamina, sign-in, online reward, liveness, events, gift codes); not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class GameServer
    {
        public const ushort OnlineCumulativeNotify = 13843;
        public const ushort CharacterVitNotify = 0x1111;
        public const int MsgNotReached = 98020;
        public const int MsgNoTimesLeft = 98021;
        public const int MsgStaminaBought = 98023;
        public const int MsgSigned = 98024;
        public const int MsgClaimed = 98025;
        /// <summary>The event row's claim button.</summary>
        public const int MsgClaim = 104500;
        public const int MsgCodeUnknown = 98026;
        public const int MsgCodeUsed = 98027;
        public const int MsgCodeExchanged = 98028;
        public const int MsgAlreadyClaimed = 98029;
        public const int MsgMealEaten = 98043;
        /// <summary>Liveness points (item 20100009, DailyActivitySystem.ACTIVITY_ID) in a daily task's reward.</summary>
        public const int ItemActive = 20100009;

        /// <summary>The server's reward data the client has no table for: stage or need, item id, count.</summary>
        public static readonly int[,] OnlineStages = { { 0, 20100008, 100 }, { 300, 20100003, 1000 }, { 900, 20600001, 2 } };
        /// <summary>Daily tasks (type 4 rows of task.csv), each done by one of these jobs today: task id, liveness points.</summary>
        public static readonly int[,] DailyTasks = { { 4001, 20 }, { 4002, 20 }, { 4003, 20 } };
        public static readonly int[,] LivenessChests = { { 20, 20100008, 50 }, { 40, 20700001, 2 }, { 60, 20100002, 100 } };
        /// <summary>
        /// Events: act id, big type (tab), style (kOperStyle), name text, reward item, count; style 1 has one target
        /// claimable once, style 3 (the meal, on the Daily tab) gives its reward once a day.
        /// </summary>
        public static readonly int[,] Events = { { 1, 1, 1, 98040, 20100001, 200 }, { 2, 2, 2, 98041, 0, 0 }, { 3, 3, 3, 98042, 20100003, 100 } };
        /// <summary>The meal event's picture (actPic).</summary>
        public const string MealPic = "meal";
        /// <summary>Gift codes: the code, item id, count.</summary>
        public static readonly string[,] GiftCodes = { { "TALNENIA", "20100002", "200" } };
    }

    public partial class Role
    {
        public DateTime Day;
        public int GoldExchanges;
        public int StaminaBuys;
        public int SignTimes;
        public DateTime SignedOn;
        /// <summary>The day the meal event was last eaten.</summary>
        public DateTime AteOn;
        public int OnlineStage;
        public DateTime OnlineSince = DateTime.UtcNow;
        public HashSet<int> ChestsClaimed = new HashSet<int>();
        public HashSet<int> EventsClaimed = new HashSet<int>();
        public HashSet<string> CodesUsed = new HashSet<string>();
        /// <summary>When the interval that gives the next stamina point began.</summary>
        public DateTime VitSince = DateTime.UtcNow;

        /// <summary>Starts a new day's counters when the date has changed.</summary>
        public void Today()
        {
            if (Day != DateTime.UtcNow.Date)
            {
                Day = DateTime.UtcNow.Date;
                GoldExchanges = 0;
                StaminaBuys = 0;
                ChestsClaimed.Clear();
                DivineHelpAsked = false;
                DivineHelpers.Clear();
            }
        }
    }

    public partial class GameSession
    {
        private static string Text(int id)
        {
            Dictionary<string, string> row = ClientTables.Row("language", "id", id);
            return row == null ? string.Empty : row["Text"];
        }

        private Dictionary<string, string> VipRow()
        {
            return ClientTables.Row("vip", "vipLv", Role.VipLevel);
        }

        /// <summary>payReward.csv rows of the type (1 first, 2 cumulative); nothing has been recharged, so none is claimable.</summary>
        [Request("RechargeRewardRequest")]
        private void RechargeReward(Frame f, FieldReader r)
        {
            string type = r.Byte().ToString();
            List<Dictionary<string, string>> rows = ClientTables.Rows("payReward").FindAll(p => p["payRewardType"] == type);
            FieldWriter w = new FieldWriter().Int(0).Byte((byte)rows.Count);
            foreach (Dictionary<string, string> p in rows)
            {
                w.Int(ClientTables.Int(p, "payRewardId")).Byte(0).Byte(1).Int(ClientTables.Int(p, "payReward")).Int(1);
            }
            Reply(f, 0, w);
        }

        [Request("ReceiveRechargeRewardRequest")]
        private void ReceiveRechargeReward(Frame f, FieldReader r)
        {
            Dictionary<string, string> p = ClientTables.Row("payReward", "payRewardId", r.Int());
            Refuse(f, p == null ? GameServer.MsgUnknownGoods : GameServer.MsgNotReached);
        }

        /// <summary>Exchanges left today (vip.csv vipMoneyLadyTimes) and the next exchange's price and gold (moneyLady.csv).</summary>
        private FieldWriter GoldExchangeState(FieldWriter w)
        {
            Dictionary<string, string> next = ClientTables.Row("moneyLady", "moneyLadyTimes", Role.GoldExchanges + 1);
            return w.Int(Role.GoldExchanges).Int(ClientTables.Int(VipRow(), "vipMoneyLadyTimes"))
                .Int(ClientTables.Int(next, "moneyLadyPrice")).Int(ClientTables.Int(next, "moneyLadyBase"));
        }

        [Request("GoldExchangeMainRequest")]
        private void GoldExchangeMain(Frame f, FieldReader r)
        {
            Role.Today();
            Reply(f, 0, GoldExchangeState(new FieldWriter()));
        }

        [Request("GoldExchangeRequest")]
        private void GoldExchange(Frame f, FieldReader r)
        {
            Role.Today();
            Dictionary<string, string> next = ClientTables.Row("moneyLady", "moneyLadyTimes", Role.GoldExchanges + 1);
            if (next == null || Role.GoldExchanges >= ClientTables.Int(VipRow(), "vipMoneyLadyTimes"))
            {
                Refuse(f, GameServer.MsgNoTimesLeft);
                return;
            }
            if (!Role.Pay(GameServer.ItemShopDiamond, ClientTables.Int(next, "moneyLadyPrice")))
            {
                Refuse(f, GameServer.MsgNoMoney);
                return;
            }
            int gold = ClientTables.Int(next, "moneyLadyBase");
            Role.AddItem(GameServer.ItemGold, gold);
            Role.GoldExchanges++;
            SendMoney();
            Reply(f, 0, GoldExchangeState(new FieldWriter().Int(gold).String(string.Empty)));
        }

        /// <summary>Seconds one stamina point takes: gameConfig recoverSpInterval, in minutes as the client reads it.</summary>
        private static int VitInterval()
        {
            return ClientTables.Int(ClientTables.Row("gameConfig", "gameConfigName", "recoverSpInterval"), "gameConfigValue") * 60;
        }

        /// <summary>
        /// Gives the role a stamina point for each whole interval since VitSince, up to its cap, and
        /// tells the client its stamina; at the cap the next interval starts from now.
        /// </summary>
        public void RecoverVit()
        {
            lock (mServer.StateLock)
            {
                Role role = Role;
                DateTime now = DateTime.UtcNow;
                if (role.Vit >= role.MaxVit)
                {
                    role.VitSince = now;
                    return;
                }
                int interval = VitInterval();
                int points = (int)((now - role.VitSince).TotalSeconds / interval);
                if (points == 0)
                {
                    return;
                }
                role.Vit = Math.Min(role.MaxVit, role.Vit + points);
                role.VitSince = role.Vit >= role.MaxVit ? now : role.VitSince.AddSeconds(points * interval);
                Send(GameServer.CharacterVitNotify, 0, new FieldWriter().Short((short)role.Vit).Short((short)role.MaxVit).ToBytes());
            }
        }

        /// <summary>Buys used today, the daily cap (vip.csv vipSpPayTimes), and the seconds to the next stamina point and to the cap (0 at the cap).</summary>
        private FieldWriter StaminaState(FieldWriter w)
        {
            int next = 0;
            int full = 0;
            if (Role.Vit < Role.MaxVit)
            {
                int interval = VitInterval();
                next = (int)Math.Ceiling(interval - (DateTime.UtcNow - Role.VitSince).TotalSeconds);
                full = next + (Role.MaxVit - Role.Vit - 1) * interval;
            }
            return w.Int(Role.StaminaBuys).Int(ClientTables.Int(VipRow(), "vipSpPayTimes")).Int(next).Int(full);
        }

        [Request("BuyPhysicalPromptRequest")]
        private void BuyPhysicalPrompt(Frame f, FieldReader r)
        {
            Role.Today();
            Reply(f, 0, StaminaState(new FieldWriter()));
        }

        /// <summary>One buy: spShop.csv's price in bound diamonds for the stamina it gives.</summary>
        [Request("BuyPhysicalRequest")]
        private void BuyPhysical(Frame f, FieldReader r)
        {
            Role.Today();
            Dictionary<string, string> next = ClientTables.Row("spShop", "spPayTimes", Role.StaminaBuys + 1);
            if (next == null || Role.StaminaBuys >= ClientTables.Int(VipRow(), "vipSpPayTimes"))
            {
                Refuse(f, GameServer.MsgNoTimesLeft);
                return;
            }
            if (!Role.Pay(GameServer.ItemBoundDiamond, ClientTables.Int(next, "spPayPrice")))
            {
                Refuse(f, GameServer.MsgNoMoney);
                return;
            }
            Role.Vit += ClientTables.Int(next, "spGetNum");
            Role.StaminaBuys++;
            SendMoney();
            Send(GameServer.CharacterVitNotify, 0, new FieldWriter().Short((short)Role.Vit).Short((short)Role.MaxVit).ToBytes());
            Reply(f, 0, StaminaState(new FieldWriter().Message(GameServer.MsgStaminaBought)));
        }

        [Request("SignInfoRequest")]
        private void SignInfo(Frame f, FieldReader r)
        {
            DateTime now = DateTime.UtcNow;
            bool signed = Role.SignedOn == now.Date;
            Reply(f, 0, new FieldWriter().Byte((byte)now.Month).Byte((byte)DateTime.DaysInMonth(now.Year, now.Month))
                .Byte((byte)Role.SignTimes).Byte((byte)(signed ? Role.SignTimes : Role.SignTimes + 1))
                .Byte((byte)(signed ? 2 : 1)).Byte(3));
        }

        /// <summary>Signs today: the next day's signIn.csv reward ("item,count") goes to the bag.</summary>
        [Request("SignRewardRequest")]
        private void SignReward(Frame f, FieldReader r)
        {
            int day = r.Byte();
            Dictionary<string, string> row = ClientTables.Row("signIn", "signSort", day);
            if (row == null || Role.SignedOn == DateTime.UtcNow.Date || day != Role.SignTimes + 1)
            {
                Refuse(f, GameServer.MsgAlreadyClaimed);
                return;
            }
            string[] reward = row["signReward"].Split(';')[0].Split(',');
            Role.Today();
            Role.AddItem(int.Parse(reward[0]), int.Parse(reward[1]));
            Role.SignTimes = day;
            Role.SignedOn = DateTime.UtcNow.Date;
            SendMoney();
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Byte((byte)day).Message(GameServer.MsgSigned));
        }

        /// <summary>Seconds until the current online stage can be claimed; -1 when all are claimed.</summary>
        private int OnlineLeft()
        {
            if (Role.OnlineStage >= GameServer.OnlineStages.GetLength(0))
            {
                return -1;
            }
            return Math.Max(0, GameServer.OnlineStages[Role.OnlineStage, 0] - (int)(DateTime.UtcNow - Role.OnlineSince).TotalSeconds);
        }

        [OnEnterCity]
        private void SendOnlineLeft()
        {
            Send(GameServer.OnlineCumulativeNotify, 0, new FieldWriter().Int(OnlineLeft()).ToBytes());
        }

        /// <summary>Status 0 counting down, 1 claimable, 2 all claimed; the stage's reward.</summary>
        [Request("OnlineCumulativeRequest")]
        private void OnlineCumulative(Frame f, FieldReader r)
        {
            int left = OnlineLeft();
            FieldWriter w = new FieldWriter().Byte((byte)(left < 0 ? 2 : left == 0 ? 1 : 0));
            if (left < 0)
            {
                Reply(f, 0, w.Byte(0));
                return;
            }
            Reply(f, 0, w.Byte(1).Int(GameServer.OnlineStages[Role.OnlineStage, 1]).Int(GameServer.OnlineStages[Role.OnlineStage, 2]));
        }

        /// <summary>Claims the current stage's reward and starts counting the next stage.</summary>
        [Request("OnlineCumulativeRewardRequest")]
        private void OnlineCumulativeReward(Frame f, FieldReader r)
        {
            if (OnlineLeft() != 0)
            {
                Refuse(f, GameServer.MsgNotReached);
                return;
            }
            Role.Today();
            Role.AddItem(GameServer.OnlineStages[Role.OnlineStage, 1], GameServer.OnlineStages[Role.OnlineStage, 2]);
            Role.OnlineStage++;
            Role.OnlineSince = DateTime.UtcNow;
            SendMoney();
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgClaimed));
            SendOnlineLeft();
        }

        /// <summary>Whether a daily task's job was done today: sign-in, gold exchange, stamina.</summary>
        private bool DailyDone(int task)
        {
            return task == 4001 ? Role.SignedOn == DateTime.UtcNow.Date : task == 4002 ? Role.GoldExchanges > 0 : Role.StaminaBuys > 0;
        }

        /// <summary>Today's liveness: the points of the daily tasks done.</summary>
        private int Active()
        {
            int active = 0;
            for (int i = 0; i < GameServer.DailyTasks.GetLength(0); i++)
            {
                active += DailyDone(GameServer.DailyTasks[i, 0]) ? GameServer.DailyTasks[i, 1] : 0;
            }
            return active;
        }

        /// <summary>
        /// Today's liveness, the chests (need, status 1 locked, 2 claimable, 3 claimed, reward) and the
        /// daily tasks (TaskData: id, stage, status 0 not done ('Go') or 3 done with its points counted, exp, reward).
        /// </summary>
        [Request("GetDailyActivityInfoRequest")]
        private void GetDailyActivityInfo(Frame f, FieldReader r)
        {
            Role.Today();
            int active = Active();
            int n = GameServer.LivenessChests.GetLength(0);
            FieldWriter w = new FieldWriter().Int(active).Byte((byte)n);
            for (int i = 0; i < n; i++)
            {
                int need = GameServer.LivenessChests[i, 0];
                w.Int(need).Byte((byte)(Role.ChestsClaimed.Contains(need) ? 3 : active >= need ? 2 : 1))
                    .Byte(1).Int(GameServer.LivenessChests[i, 1]).Int(GameServer.LivenessChests[i, 2]);
            }
            w.Byte((byte)GameServer.DailyTasks.GetLength(0));
            for (int i = 0; i < GameServer.DailyTasks.GetLength(0); i++)
            {
                bool done = DailyDone(GameServer.DailyTasks[i, 0]);
                w.Int(GameServer.DailyTasks[i, 0]).Int(done ? 1 : 0).Byte((byte)(done ? 3 : 0)).Int(0)
                    .Int(1).Int(GameServer.ItemActive).Int(GameServer.DailyTasks[i, 1]);
            }
            Reply(f, 0, w);
        }

        [Request("GetTreasureBoxRequest")]
        private void GetTreasureBox(Frame f, FieldReader r)
        {
            Role.Today();
            int need = r.Int();
            for (int i = 0; i < GameServer.LivenessChests.GetLength(0); i++)
            {
                if (GameServer.LivenessChests[i, 0] != need)
                {
                    continue;
                }
                if (Active() < need || !Role.ChestsClaimed.Add(need))
                {
                    Refuse(f, Active() < need ? GameServer.MsgNotReached : GameServer.MsgAlreadyClaimed);
                    return;
                }
                Role.AddItem(GameServer.LivenessChests[i, 1], GameServer.LivenessChests[i, 2]);
                SendMoney();
                SendBagChanges();
                Reply(f, 0, new FieldWriter().Message(GameServer.MsgClaimed).Int(need));
                return;
            }
            Refuse(f, GameServer.MsgUnknownGoods);
        }

        private int EventRow(int actId)
        {
            for (int i = 0; i < GameServer.Events.GetLength(0); i++)
            {
                if (GameServer.Events[i, 0] == actId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>True while the role has not eaten the meal today.</summary>
        private bool MealReady()
        {
            return Role.AteOn != DateTime.UtcNow.Date;
        }

        /// <summary>Events by big type (tab): each act's id, name, sort and hint dot (1 while claimable).</summary>
        [Request("OperActivityInfoListRequest")]
        private void OperActivityInfoList(Frame f, FieldReader r)
        {
            int n = GameServer.Events.GetLength(0);
            FieldWriter w = new FieldWriter().Byte((byte)n);
            for (int i = 0; i < n; i++)
            {
                int style = GameServer.Events[i, 2];
                bool ready = style == 1 ? !Role.EventsClaimed.Contains(GameServer.Events[i, 0]) : style == 3 && MealReady();
                byte dot = (byte)(ready ? 1 : 0);
                w.Int(GameServer.Events[i, 1]).Byte(dot).Int(1).Int(GameServer.Events[i, 0]).String(Text(GameServer.Events[i, 3])).Int(i + 1).Byte(dot);
            }
            Reply(f, 0, w);
        }

        /// <summary>
        /// An event's page: style 1 with its one target (reached, claimable once: joinNum 1, claims left 1 or 0), style 2
        /// the gift-code page, style 3 the meal's picture and button state (1 until eaten today).
        /// </summary>
        [Request("OperActivityInfoRequest")]
        private void OperActivityInfo(Frame f, FieldReader r)
        {
            int actId = r.Int();
            int i = EventRow(actId);
            if (i < 0)
            {
                Refuse(f, GameServer.MsgUnknownGoods);
                return;
            }
            int style = GameServer.Events[i, 2];
            FieldWriter w = new FieldWriter().Int(actId).String(style == 3 ? GameServer.MealPic : string.Empty).Byte((byte)style);
            if (style == 1)
            {
                bool claimed = Role.EventsClaimed.Contains(actId);
                w.String(string.Empty).String(Text(GameServer.Events[i, 3] + 10)).Int(1).Byte(1)
                    .Byte(1).String(Text(GameServer.Events[i, 3] + 20)).Int(1).Int(1).Int(claimed ? 0 : 1)
                    .Byte(1).Int(GameServer.Events[i, 4]).Int(GameServer.Events[i, 5])
                    .Byte(0).Byte((byte)(claimed ? 2 : 1)).String(Text(GameServer.MsgClaim));
            }
            else if (style == 3)
            {
                w.Byte((byte)(MealReady() ? 1 : 0));
            }
            Reply(f, 0, w);
        }

        /// <summary>EatOperRequest: int act id; the meal's reward once a day, then its hint dot (xiaohongdian) 0.</summary>
        [Request("EatOperRequest")]
        private void EatOper(Frame f, FieldReader r)
        {
            int actId = r.Int();
            int i = EventRow(actId);
            if (i < 0 || GameServer.Events[i, 2] != 3)
            {
                Refuse(f, GameServer.MsgUnknownGoods);
                return;
            }
            if (!MealReady())
            {
                Refuse(f, GameServer.MsgAlreadyClaimed);
                return;
            }
            Role.AteOn = DateTime.UtcNow.Date;
            Role.AddItem(GameServer.Events[i, 4], GameServer.Events[i, 5]);
            SendMoney();
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgMealEaten).Int(actId).Byte(0));
        }

        [Request("OperActivityRewardRequest")]
        private void OperActivityReward(Frame f, FieldReader r)
        {
            int actId = r.Int();
            int target = r.Int();
            int i = EventRow(actId);
            if (i < 0 || GameServer.Events[i, 2] != 1 || target != 1)
            {
                Refuse(f, GameServer.MsgUnknownGoods);
                return;
            }
            if (!Role.EventsClaimed.Add(actId))
            {
                Refuse(f, GameServer.MsgAlreadyClaimed);
                return;
            }
            Role.AddItem(GameServer.Events[i, 4], GameServer.Events[i, 5]);
            SendMoney();
            SendBagChanges();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgClaimed).Int(actId).Byte(0).Byte((byte)target).Int(0).Byte(2));
        }

        /// <summary>A gift code's reward, once per role.</summary>
        [Request("ExchangeCDKeyRequest")]
        private void ExchangeCDKey(Frame f, FieldReader r)
        {
            string code = r.String().Trim().ToUpperInvariant();
            for (int i = 0; i < GameServer.GiftCodes.GetLength(0); i++)
            {
                if (GameServer.GiftCodes[i, 0] != code)
                {
                    continue;
                }
                if (!Role.CodesUsed.Add(code))
                {
                    Refuse(f, GameServer.MsgCodeUsed);
                    return;
                }
                Role.AddItem(int.Parse(GameServer.GiftCodes[i, 1]), int.Parse(GameServer.GiftCodes[i, 2]));
                SendMoney();
                SendBagChanges();
                Reply(f, 0, new FieldWriter().Message(GameServer.MsgCodeExchanged));
                return;
            }
            Refuse(f, GameServer.MsgCodeUnknown);
        }
    }
}
