// Stand-in for the game server: the activity hub's list, its modes' daily attempts and the local modes (murlocs, endless defence, abyss); not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class Role
    {
        /// <summary>Attempts used today and attempts bought, by level type (levelType.csv).</summary>
        public Dictionary<int, int> ModeUsed = new Dictionary<int, int>();
        public Dictionary<int, int> ModeBought = new Dictionary<int, int>();
        /// <summary>Endless defence: waves sent in the current run, the camp's HP (percent) the client last reported.</summary>
        public int EndlessWave;
        public int EndlessCampHp = 100;
        /// <summary>The flop of the last endless defence result: cards not yet turned ({itemId, count}) and turns left.</summary>
        public List<int[]> FlopCards = new List<int[]>();
        public int FlopTurns;
        /// <summary>Endless defence: the run's buff bought (battleBuff.csv id, 0 none), the buffs offered, paid resets today.</summary>
        public int EndlessBuff;
        public List<int> EndlessOffer;
        public int EndlessPaidResets;
        /// <summary>Abyss: the stages (levels of type 10) cleared today.</summary>
        public int AbyssStage;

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

        /// <summary>
        /// An attempt's price: levelDailyLimit's second field (the client's LevelCsv.levelPrice), 0
        /// where the level names none.
        /// </summary>
        public static int AttemptPrice(Dictionary<string, string> level)
        {
            string cell;
            int v;
            string[] limit = level != null && level.TryGetValue("levelDailyLimit", out cell) ? cell.Split(',') : new string[0];
            return limit.Length > 1 && int.TryParse(limit[1], out v) ? v : 0;
        }

        /// <summary>
        /// Attempts of a level type the role may buy a day: vip.csv vipLevelTypeTimes ("type,times;...")
        /// at its VIP level, as the client's Vip.getLevelTimes reads it; 0 for a type it doesn't name.
        /// </summary>
        public int AttemptBuyLimit(int type)
        {
            Dictionary<string, string> vip = ClientTables.Row("vip", "vipLv", VipLevel);
            return GameSession.CostOf(vip == null ? null : vip["vipLevelTypeTimes"]).Find(kv => kv.Key == type).Value;
        }
    }

    public partial class GameServer
    {
        public const byte MapTypeEndless = 4;
        public const byte MapTypeMurlocs = 5;
        public const byte MapTypeAbyss = 10;
        public const int MsgBoughtAttempt = 101070;
        public const int MsgNoAttemptToBuy = 101072;
        public const int MsgEndlessReset = 101203;
        public const int MsgEndlessRefreshed = 101204;
        public const int MsgEndlessBuffBought = 101205;
        public const int MsgEndlessNoReset = 101206;
        public const int MsgEndlessRunOver = 101207;
        /// <summary>Buffs the endless defence panel offers at a time (of its four slots).</summary>
        public const int EndlessOfferSize = 2;
    }

    public partial class GameSession
    {
        public const ushort GetEndlessDefenceInfoResponse = 8497;

        /// <summary>The first level of a level type in the client's level.csv.</summary>
        private static Dictionary<string, string> ModeLevel(int levelType)
        {
            return ClientTables.Row("level", "levelType", levelType);
        }

        /// <summary>A mode's attempt to buy as the activity panels read it: price, bought today, the day's limit.</summary>
        private FieldWriter WriteAttemptBuy(FieldWriter w, Dictionary<string, string> level)
        {
            int type = ClientTables.Int(level, "levelType");
            int bought;
            Role.ModeBought.TryGetValue(type, out bought);
            return w.Int(Role.AttemptPrice(level)).Byte((byte)bought).Byte((byte)Role.AttemptBuyLimit(type));
        }

        /// <summary>One entry per row of actLevel.csv: open, with the attempts its first level has left and its attempt to buy.</summary>
        [Request("ActivityListRequest")]
        private void ActivityList(Frame f, FieldReader r)
        {
            List<Dictionary<string, string>> rows = ClientTables.Rows("actLevel");
            FieldWriter w = new FieldWriter().Byte((byte)rows.Count);
            foreach (Dictionary<string, string> act in rows)
            {
                Dictionary<string, string> level = ClientTables.Row("level", "levelId", act["actLevelList"].Split(',')[0]);
                WriteAttemptBuy(w.Int(ClientTables.Int(act, "actLevelId")).Byte(1).Int(Role.ModeLeft(level))
                    .Int(Role.DailyLimit(level)), level);
            }
            Reply(f, 0, w);
        }

        /// <summary>
        /// Buys one more attempt of a level type, up to the day's limit (Role.AttemptBuyLimit), for
        /// its level's price in bound diamonds (the currency the client's buy prompt names).
        /// </summary>
        [Request("BuyLevelNumRequest")]
        private void BuyLevelNum(Frame f, FieldReader r)
        {
            byte type = r.Byte();
            Dictionary<string, string> level = ModeLevel(type);
            if (level == null)
            {
                Refuse(f, GameServer.MsgNotAvailable, type.ToString());
                return;
            }
            int bought;
            Role.ModeBought.TryGetValue(type, out bought);
            if (bought >= Role.AttemptBuyLimit(type))
            {
                Refuse(f, GameServer.MsgNoAttemptToBuy);
                return;
            }
            int price = Role.AttemptPrice(level);
            if (price > 0 && !PayOrRefuse(f, GameServer.ItemBoundDiamond + "," + price))
            {
                return;
            }
            Role.ModeBought[type] = bought + 1;
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgBoughtAttempt));
        }

        [Request("MurlocsInfoRequest")]
        private void MurlocsInfo(Frame f, FieldReader r)
        {
            Dictionary<string, string> level = ModeLevel(GameServer.MapTypeMurlocs);
            Reply(f, 0, WriteAttemptBuy(new FieldWriter().Byte(1).Int(Role.ModeLeft(level)).Int(ClientTables.Int(level, "levelDailyLimit")), level));
        }

        /// <summary>The abyss's stages: level.csv's levels of type 10, by id.</summary>
        private static List<Dictionary<string, string>> AbyssStages()
        {
            List<Dictionary<string, string>> stages = ClientTables.Rows("level").FindAll(l => ClientTables.Int(l, "levelType") == GameServer.MapTypeAbyss);
            stages.Sort((a, b) => ClientTables.Int(a, "levelId").CompareTo(ClientTables.Int(b, "levelId")));
            return stages;
        }

        /// <summary>
        /// The abyss is open with its start button (state 0) before a stage is cleared, continue (1)
        /// while stages are left, completed (2) when all are cleared; the attempts left.
        /// </summary>
        [Request("EudemonsAbyssRequest")]
        private void AbyssInfo(Frame f, FieldReader r)
        {
            Dictionary<string, string> level = ModeLevel(GameServer.MapTypeAbyss);
            int stage = Role.AbyssStage;
            Reply(f, 0, new FieldWriter().Byte(1).Byte((byte)(stage == 0 ? 0 : stage < AbyssStages().Count ? 1 : 2)).Byte((byte)Role.ModeLeft(level)));
        }

        /// <summary>
        /// Enters the abyss (step 0, start or continue): one attempt is used and the next stage not
        /// cleared is played as a local battle (EnterBattleResponse type 10) on its level's scene from
        /// region start + stage, at the level's grade (counted from 0, as the endless defence's waves
        /// set the units' level), the actor at full HP, of the abyss's stages.
        /// </summary>
        [Request("EudemonsAbyssEnterRequest")]
        private void AbyssEnter(Frame f, FieldReader r)
        {
            if (r.Byte() != 0)
            {
                Reply(f, 0, null);
                return;
            }
            Role role = Role;
            List<Dictionary<string, string>> stages = AbyssStages();
            if (role.AbyssStage >= stages.Count || role.ModeLeft(ModeLevel(GameServer.MapTypeAbyss)) == 0)
            {
                Refuse(f, GameServer.MsgNoAttempt);
                return;
            }
            Dictionary<string, string> level = stages[role.AbyssStage];
            int used;
            role.ModeUsed.TryGetValue(GameServer.MapTypeAbyss, out used);
            role.ModeUsed[GameServer.MapTypeAbyss] = used + 1;
            Reply(f, 0, null);
            role.BattleLevel = ClientTables.Int(level, "levelId");
            role.BattlePackage = new Random().Next(1, 100000);
            FieldWriter w = EnterBattle(role, level, GameServer.MapTypeAbyss, BattleScene(level));
            w.Int(role.AbyssStage + 1).Int(ClientTables.Int(level, "levelGrade") - 1).Int(100).Int(stages.Count);
            Send(EnterBattleResponse, 0, w.ToBytes());
        }

        /// <summary>
        /// The abyss's result (BattleLevelType 10): the stage played, a star and the level's
        /// levelRewardWin when won (given to the bag, the stage cleared); no difficulty or drop rewards.
        /// </summary>
        private void AbyssResult(Frame f, Role role, Dictionary<string, string> level, byte result)
        {
            List<int[]> items = result == 0 ? Pairs(level["levelRewardWin"]) : new List<int[]>();
            role.AbyssStage += result == 0 ? 1 : 0;
            GiveRewards(role, items);
            FieldWriter w = new FieldWriter().Byte(result).Byte(GameServer.MapTypeAbyss)
                .Byte(1).Int(ClientTables.Int(level, "levelId")).Byte((byte)(result == 0 ? 1 : 0)).Byte((byte)items.Count);
            foreach (int[] item in items)
            {
                w.Int(item[0]).Int(item[1]);
            }
            w.Byte(0).Byte(0);
            Reply(f, 0, w);
        }

        /// <summary>The endless defence's waves: everGuard.csv rows of the level, one a wave, by grade.</summary>
        private static List<Dictionary<string, string>> EndlessWaves(Dictionary<string, string> level)
        {
            List<Dictionary<string, string>> waves = ClientTables.Rows("everGuard").FindAll(g => g["everGuardLevelId"] == level["levelId"]);
            waves.Sort((a, b) => ClientTables.Int(a, "everGuardLevelGrade").CompareTo(ClientTables.Int(b, "everGuardLevelGrade")));
            return waves;
        }

        /// <summary>gameConfig's cost cell ("itemId,count") of an endless defence action.</summary>
        private static string EndlessCost(string name)
        {
            Dictionary<string, string> row = ClientTables.Row("gameConfig", "gameConfigName", name);
            return row == null ? null : row["gameConfigValue"];
        }

        /// <summary>Paid resets a day at the role's VIP level (vip.csv vipLevelRenewTimes).</summary>
        private static int EndlessMaxResets(Role role)
        {
            return ClientTables.Int(ClientTables.Row("vip", "vipLv", role.VipLevel), "vipLevelRenewTimes");
        }

        /// <summary>A new offer: EndlessOfferSize rows of battleBuff.csv drawn by their weight everGuardWe.</summary>
        private static List<int> DrawEndlessOffer()
        {
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>(ClientTables.Rows("battleBuff"));
            List<int> offer = new List<int>();
            while (offer.Count < GameServer.EndlessOfferSize && rows.Count > 0)
            {
                int total = 0;
                rows.ForEach(b => total += Math.Max(1, ClientTables.Int(b, "everGuardWe")));
                int pick = sBuffDraw.Next(total);
                Dictionary<string, string> row = rows.Find(b => (pick -= Math.Max(1, ClientTables.Int(b, "everGuardWe"))) < 0);
                rows.Remove(row);
                offer.Add(ClientTables.Int(row, "battleBuffId"));
            }
            return offer;
        }

        private static readonly Random sBuffDraw = new Random();

        /// <summary>
        /// The panel's state (GetEndlessDefenceInfoResponse): the free resets left (the level's attempts),
        /// the reset's price (gameConfig everGuardResetCost), the run's waves of the level's waves, the
        /// camp's HP, the buff bought and the buffs offered, the refresh's price (gameConfig
        /// everGuardRefreshCost); the challenge is open while the run has waves left; paid resets of
        /// vipLevelRenewTimes.
        /// </summary>
        private FieldWriter EndlessInfoBody(Role role)
        {
            Dictionary<string, string> level = ModeLevel(GameServer.MapTypeEndless);
            int waves = EndlessWaves(level).Count;
            if (role.EndlessOffer == null)
            {
                role.EndlessOffer = DrawEndlessOffer();
            }
            List<KeyValuePair<int, int>> reset = CostOf(EndlessCost("everGuardResetCost"));
            List<KeyValuePair<int, int>> refresh = CostOf(EndlessCost("everGuardRefreshCost"));
            FieldWriter w = new FieldWriter().Byte(1).Int(role.ModeLeft(level)).Int(reset.Count > 0 ? reset[0].Value : 0)
                .Int(role.EndlessWave).Int(waves).Int(role.EndlessCampHp).Int(role.EndlessBuff).Byte((byte)role.EndlessOffer.Count);
            role.EndlessOffer.ForEach(id => w.Int(id));
            return w.Int(refresh.Count > 0 ? refresh[0].Key : GameServer.ItemDiamond).Int(refresh.Count > 0 ? refresh[0].Value : 0)
                .Byte((byte)(role.EndlessWave < waves ? 1 : 0)).Int(role.EndlessPaidResets).Int(EndlessMaxResets(role));
        }

        [Request("GetEndlessDefenceInfoRequest")]
        private void EndlessInfo(Frame f, FieldReader r)
        {
            Reply(f, 0, EndlessInfoBody(Role));
        }

        /// <summary>
        /// Resets the run (ResetEndlessDefenceProcessRequest): a free reset (an attempt of the level) while
        /// any is left, else a paid one (gameConfig everGuardResetCost) up to vipLevelRenewTimes; the waves,
        /// the camp's HP and the buff start anew and the panel gets its new state.
        /// </summary>
        [Request("ResetEndlessDefenceProcessRequest")]
        private void EndlessReset(Frame f, FieldReader r)
        {
            Role role = Role;
            Dictionary<string, string> level = ModeLevel(GameServer.MapTypeEndless);
            if (role.ModeLeft(level) > 0)
            {
                int used;
                role.ModeUsed.TryGetValue(GameServer.MapTypeEndless, out used);
                role.ModeUsed[GameServer.MapTypeEndless] = used + 1;
            }
            else if (role.EndlessPaidResets >= EndlessMaxResets(role))
            {
                Refuse(f, GameServer.MsgEndlessNoReset);
                return;
            }
            else
            {
                if (!PayOrRefuse(f, EndlessCost("everGuardResetCost")))
                {
                    return;
                }
                role.EndlessPaidResets++;
            }
            role.EndlessWave = 0;
            role.EndlessCampHp = 100;
            role.EndlessBuff = 0;
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgEndlessReset));
            Send(GetEndlessDefenceInfoResponse, 0, EndlessInfoBody(role).ToBytes());
        }

        /// <summary>A new offer of buffs (RefreshEndlessDefenceBuffRequest), paid by gameConfig everGuardRefreshCost.</summary>
        [Request("RefreshEndlessDefenceBuffRequest")]
        private void EndlessRefresh(Frame f, FieldReader r)
        {
            if (!PayOrRefuse(f, EndlessCost("everGuardRefreshCost")))
            {
                return;
            }
            Role role = Role;
            role.EndlessOffer = DrawEndlessOffer();
            FieldWriter w = new FieldWriter().Message(GameServer.MsgEndlessRefreshed).Byte((byte)role.EndlessOffer.Count);
            role.EndlessOffer.ForEach(id => w.Int(id));
            Reply(f, 0, w);
        }

        /// <summary>Buys an offered buff (BuyEndlessDefenceBuffRequest) at its everGuardPrice: the run's buff from the next battle.</summary>
        [Request("BuyEndlessDefenceBuffRequest")]
        private void EndlessBuyBuff(Frame f, FieldReader r)
        {
            int id = r.Int();
            Role role = Role;
            Dictionary<string, string> buff = ClientTables.Row("battleBuff", "battleBuffId", id);
            // A refusal carries the held buff: the client shows the buff of any answer but reads it from option 0 only.
            if (buff == null || role.EndlessOffer == null || !role.EndlessOffer.Contains(id))
            {
                Reply(f, 0, new FieldWriter().Message(GameServer.MsgNotAvailable, id.ToString()).Int(role.EndlessBuff));
                return;
            }
            if (!PayOrRefuse(f, buff["everGuardPrice"], w => w.Int(role.EndlessBuff)))
            {
                return;
            }
            role.EndlessBuff = id;
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgEndlessBuffBought).Int(id));
        }

        /// <summary>
        /// Enters the endless defence (exit 0) while the run has waves left: the level is played as a local
        /// battle (EnterBattleResponse type 4) going on from the run's waves, with the actor at full HP, the
        /// camp's HP (percent), the run's buff and no deaths.
        /// </summary>
        [Request("EnterEndlessDefenceRequest")]
        private void EnterEndless(Frame f, FieldReader r)
        {
            if (r.Byte() != 0)
            {
                Reply(f, 0, null);
                return;
            }
            Role role = Role;
            Dictionary<string, string> level = ModeLevel(GameServer.MapTypeEndless);
            if (level == null || role.EndlessWave >= EndlessWaves(level).Count)
            {
                Refuse(f, GameServer.MsgEndlessRunOver);
                return;
            }
            Reply(f, 0, null);
            role.BattleLevel = ClientTables.Int(level, "levelId");
            role.BattlePackage = new Random().Next(1, 100000);
            FieldWriter w = EnterBattle(role, level, GameServer.MapTypeEndless);
            w.Int(100).Int(role.EndlessCampHp).Int(role.EndlessBuff).Int(0);
            Send(EnterBattleResponse, 0, w.ToBytes());
        }

        /// <summary>
        /// The client asks for the next wave (at the start and when a wave is cleared), telling the
        /// actor's and the camp's HP: the next everGuard row's grade, or the end when all were sent.
        /// </summary>
        [Request("EndlessDefenceRoundRequest")]
        private void EndlessRound(Frame f, FieldReader r)
        {
            r.Int();
            r.Int();
            int campHp = r.Int();
            Role role = Role;
            Dictionary<string, string> level = ClientTables.Row("level", "levelId", role.BattleLevel);
            if (level == null || ClientTables.Int(level, "levelType") != GameServer.MapTypeEndless)
            {
                Refuse(f, MsgLevelLocked);
                return;
            }
            role.EndlessCampHp = campHp;
            List<Dictionary<string, string>> waves = EndlessWaves(level);
            if (role.EndlessWave >= waves.Count)
            {
                Reply(f, 0, new FieldWriter().Byte(0));
                return;
            }
            role.EndlessWave++;
            Reply(f, 0, new FieldWriter().Byte(1).Byte((byte)role.EndlessWave)
                .Int(ClientTables.Int(waves[role.EndlessWave - 1], "everGuardLevelGrade")).Byte(0));
        }

        /// <summary>
        /// The endless defence's result (BattleLevelType 4): the waves cleared and the flop, the cards
        /// of the level's levelRewardCard with the turns vip.csv's vipLevelCardNum gives.
        /// </summary>
        private void EndlessResult(Frame f, Role role, Dictionary<string, string> level, byte result)
        {
            int waves = result == 0 ? role.EndlessWave : Math.Max(0, role.EndlessWave - 1);
            role.EndlessWave = waves;
            role.FlopCards = Pairs(level["levelRewardCard"]);
            role.FlopTurns = Math.Min(role.FlopCards.Count, ClientTables.Int(ClientTables.Row("vip", "vipLv", role.VipLevel), "vipLevelCardNum"));
            FieldWriter w = new FieldWriter().Byte(result).Byte(GameServer.MapTypeEndless).Int(waves).Byte((byte)role.FlopCards.Count);
            foreach (int[] card in role.FlopCards)
            {
                w.Int(card[0]).Int(card[1]);
            }
            w.Int(0).Byte((byte)role.FlopTurns).Byte(0);
            Reply(f, 0, w);
        }

        /// <summary>A card turned (BRS_PVE_Request_Card): the next card not yet turned goes to the bag.</summary>
        [Request("BRS_PVE_Request_Card")]
        private void FlopCard(Frame f, FieldReader r)
        {
            Role role = Role;
            if (role.FlopTurns == 0 || role.FlopCards.Count == 0)
            {
                Refuse(f, GameServer.MsgNoAttempt);
                return;
            }
            int[] card = role.FlopCards[0];
            role.FlopCards.RemoveAt(0);
            role.FlopTurns--;
            GiveRewards(role, new List<int[]> { card });
            Reply(f, 0, new FieldWriter().Int(card[0]).Int(card[1]).Int(0));
        }

        /// <summary>The turns left are used at once (SurplusCardRequest): their cards go to the bag.</summary>
        [Request("SurplusCardRequest")]
        private void FlopRest(Frame f, FieldReader r)
        {
            Role role = Role;
            List<int[]> cards = role.FlopCards.GetRange(0, Math.Min(role.FlopTurns, role.FlopCards.Count));
            role.FlopCards.RemoveRange(0, cards.Count);
            role.FlopTurns = 0;
            GiveRewards(role, cards);
            FieldWriter w = new FieldWriter().Byte((byte)cards.Count);
            foreach (int[] card in cards)
            {
                w.Int(card[0]).Int(card[1]);
            }
            Reply(f, 0, w);
        }

        /// <summary>
        /// Enters the murlocs (exit 0): one attempt of the mode is used and the level is played as a
        /// local battle (EnterBattleResponse type 5) on its own scene.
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
