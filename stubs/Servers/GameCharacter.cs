// Stand-in for the game server's character replies (titles, look-up, record) and the map's players seeing each other; not the real server.
using System.Collections.Generic;

namespace Servers
{
    public partial class GameServer
    {
        public const ushort MapPlayerSyncInfoResponse = 0x1213;

        public const int MsgTitleWorn = 95312;
        public const int MsgTitleRemoved = 95313;
        public const int MsgNoTitle = 95314;
    }

    public partial class Role
    {
        /// <summary>The titles the role owns (title.csv titleId); a new role owns the first row's.</summary>
        public HashSet<int> Titles = new HashSet<int>();
        public int TitleId;
        /// <summary>Where the role stands on its map: position and direction (Tran3d, 6 floats).</summary>
        public float[] Pos = new float[6];
        /// <summary>Roles whose look this role's client has got (MapPlayerSyncInfoResponse).</summary>
        public HashSet<long> SeenInfo = new HashSet<long>();
        /// <summary>The record's counts (RecordInfoResponse): battles fought and won, seconds fought, damage dealt, players and monsters felled, deaths.</summary>
        public int Battles;
        public int Wins;
        public int BattleSeconds;
        public long Hurt;
        public int PlayerKills;
        public int NpcKills;
        public int Deaths;
        /// <summary>The record's rows: one per network battle the role fought, oldest first.</summary>
        public List<BattleRecord> Records = new List<BattleRecord>();

        /// <summary>Counts one battle's result for the record.</summary>
        public void CountBattle(bool won, int seconds, long hurt, int playerKills, int npcKills, int deaths)
        {
            Battles++;
            Wins += won ? 1 : 0;
            BattleSeconds += seconds;
            Hurt += hurt;
            PlayerKills += playerKills;
            NpcKills += npcKills;
            Deaths += deaths;
        }
    }

    /// <summary>One row of the record (RecordInfo): when, against whom, kills, deaths, result (1 won, 2 lost) and MVP.</summary>
    public class BattleRecord
    {
        public long Id;
        public string Time;
        public string Other;
        public int Kills;
        public int Deaths;
        public byte Result;
        public bool Mvp;
    }

    public partial class GameSession
    {
        /// <summary>Message codes (Data/TextConstant, read by HerosComAny.ComCode): a shared report, no such report.</summary>
        public const short CodeRecordShared = 1040;
        public const short CodeNoRecord = 1041;
        /// <summary>Texts (language.csv) of a report: its title, kills and deaths, won, lost, MVP.</summary>
        public const int TextRecordTitle = 105400;
        public const int TextRecordKills = 105401;
        public const int TextRecordWon = 105402;
        public const int TextRecordLost = 105403;
        public const int TextRecordMvp = 105404;

        /// <summary>CharacterTitleListResponse 4403: each title.csv row, state 0 not owned, 1 owned, 2 worn.</summary>
        [Request("CharacterTitleListRequest")]
        private void CharacterTitleList(Frame f, FieldReader r)
        {
            Role role = Role;
            if (role.Titles.Count == 0 && ClientTables.Rows("title").Count > 0)
            {
                role.Titles.Add(ClientTables.Int(ClientTables.Rows("title")[0], "titleId"));
            }
            List<Dictionary<string, string>> rows = ClientTables.Rows("title");
            FieldWriter w = new FieldWriter().Short((short)rows.Count);
            foreach (Dictionary<string, string> row in rows)
            {
                int id = ClientTables.Int(row, "titleId");
                byte state = (byte)(id == role.TitleId ? 2 : role.Titles.Contains(id) ? 1 : 0);
                w.Int(id).Byte(state).Byte(0).Byte(0);
            }
            Reply(f, 0, w);
        }

        /// <summary>EquipTitleResponse 4405: option 0 wears an owned title, option 1 takes it off.</summary>
        [Request("EquipTitleRequest")]
        private void EquipTitle(Frame f, FieldReader r)
        {
            int id = r.Int();
            Role role = Role;
            if (!role.Titles.Contains(id))
            {
                Refuse(f, GameServer.MsgNoTitle);
                return;
            }
            byte type = f.Option == 0 ? (byte)0 : (byte)1;
            role.TitleId = type == 0 ? id : 0;
            Reply(f, 0, new FieldWriter().Message(type == 0 ? GameServer.MsgTitleWorn : GameServer.MsgTitleRemoved).Byte(type).Int(id).Int(0));
        }

        /// <summary>CharacterInfoResponse 4371: a role's name (online or not), level, guild name, title, worn equipment and fashion.</summary>
        [Request("CharacterInfoRequest")]
        private void CharacterInfo(Frame f, FieldReader r)
        {
            Role role = Server.Accounts.RoleById(r.Long());
            if (role == null)
            {
                Refuse(f, GameServer.MsgNoRole);
                return;
            }
            FieldWriter w = new FieldWriter().Long(role.RoleId).String(string.Empty).String(role.Name).Byte(role.Prof)
                .Int(role.Level).Int(role.VipLevel).String(role.Guild == null ? string.Empty : role.Guild.Name).Int(role.TitleId).Int(0);
            w.Byte((byte)role.Worn.Count);
            foreach (BagItem b in role.Worn.Values)
            {
                b.Write(w);
            }
            // The worn fashion, when the role lets others see it (FashionShowRequest).
            List<BagItem> dress = role.ShowFashion ? new List<BagItem>(role.Dress.Values) : new List<BagItem>();
            w.Byte((byte)dress.Count);
            foreach (BagItem b in dress)
            {
                b.Write(w);
            }
            Reply(f, 0, w);
        }

        /// <summary>
        /// RecordInfoResponse 10039: the role's counts as the record panel lists them (battles, time, wins,
        /// damage, players felled, deaths, monsters felled); the buildings, armies and kill streaks it has no
        /// source for are 0; then its rows, newest first (at most 255).
        /// </summary>
        [Request("RecordInfoRequest")]
        private void RecordInfo(Frame f, FieldReader r)
        {
            Role role = Role;
            FieldWriter w = new FieldWriter().Int(role.Battles).Int(role.BattleSeconds).Int(role.Wins).Long(role.Hurt)
                .Int(role.PlayerKills).Int(role.Deaths).Int(role.NpcKills).Int(0).Int(0).Int(0).Int(0).Int(0);
            int count = System.Math.Min(role.Records.Count, 255);
            w.Byte((byte)count);
            for (int i = role.Records.Count - 1; i >= role.Records.Count - count; i--)
            {
                BattleRecord b = role.Records[i];
                w.Long(b.Id).String(b.Time).String(b.Other).Int(b.Kills).Int(b.Deaths).Byte(b.Result).Byte(b.Mvp ? (byte)1 : (byte)0);
            }
            Reply(f, 0, w);
        }

        /// <summary>
        /// RecordDetailResponse 10041: the row's report in the client's rich text (its time; the role against
        /// the other side; kills and deaths; won or lost, and MVP), shareable (state 1).
        /// </summary>
        [Request("RecordDetailRequest")]
        private void RecordDetail(Frame f, FieldReader r)
        {
            long playerId = r.Long();
            long reportId = r.Long();
            Role role;
            BattleRecord b = RecordOf(playerId, reportId, out role);
            if (b == null)
            {
                Reply(f, 1, new FieldWriter().Short(CodeNoRecord));
                return;
            }
            string result = b.Result == 1 ? "<font color='40ff40ff'>" + Text(TextRecordWon) + "</font>" : "<font color='ff4040ff'>" + Text(TextRecordLost) + "</font>";
            string report = "<f><font color='ffd040ff'>" + Escape(b.Time) + "</font><br/>"
                + Escape(string.Format(Text(TextRecordTitle), role.Name, b.Other)) + "<br/>"
                + Escape(string.Format(Text(TextRecordKills), b.Kills, b.Deaths)) + "<br/>"
                + result + (b.Mvp ? "<font color='ffd040ff'> " + Text(TextRecordMvp) + "</font>" : string.Empty) + "</f>";
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(report);
            FieldWriter w = new FieldWriter().Long(playerId).Long(reportId).Int(bytes.Length);
            foreach (byte x in bytes)
            {
                w.Byte(x);
            }
            Reply(f, 0, w.Byte(1));
        }

        /// <summary>
        /// RecordShareResponse 10049: the notice that the report is shared, and the role's line on the world
        /// channel with the report's link ("&lt;a&gt;2,,,id,title&lt;/a&gt;", ChatLinkBattleRecord).
        /// </summary>
        [Request("RecordShareRequest")]
        private void RecordShare(Frame f, FieldReader r)
        {
            long playerId = r.Long();
            long reportId = r.Long();
            Role role;
            BattleRecord b = RecordOf(playerId, reportId, out role);
            if (b == null)
            {
                Reply(f, 0, new FieldWriter().Short(CodeNoRecord).Byte(0));
                return;
            }
            Reply(f, 0, new FieldWriter().Short(CodeRecordShared).Byte(0));
            string title = string.Format(Text(TextRecordTitle), role.Name, b.Other).Replace(",", " ").Replace("|", " ");
            SendLine(ChannelWorld, -1, ChatTypeText, "|<a>2,,," + b.Id + "," + title + "</a>|");
        }

        /// <summary>A report's row in its role's record (RecordDetail, RecordShare); null when the role or the report is unknown.</summary>
        private BattleRecord RecordOf(long playerId, long reportId, out Role role)
        {
            role = Server.Accounts.RoleById(playerId);
            return role == null ? null : role.Records.Find(x => x.Id == reportId);
        }

        /// <summary>Text as it stands inside the report's markup.</summary>
        private static string Escape(string text)
        {
            return System.Security.SecurityElement.Escape(text);
        }

        /// <summary>
        /// A network battle ended: each role in it counts it for its record, with the room's time and its
        /// player's damage, kills (of players when the sides are players, else of monsters) and deaths.
        /// </summary>
        public static void CountRecord(GameServer server, BattleRoom room, byte winForce)
        {
            int seconds = (int)(System.DateTime.UtcNow - room.StartTime).TotalSeconds;
            bool monsters = room.Players.TrueForAll(p => p.Force == room.Players[0].Force);
            BattlePlayer mvp = null;
            foreach (BattlePlayer p in room.Players)
            {
                mvp = p.Kills > (mvp == null ? 0 : mvp.Kills) ? p : mvp;
            }
            foreach (BattlePlayer p in room.Players)
            {
                Role role = server.Accounts.RoleById(p.RoleId);
                if (role != null)
                {
                    role.CountBattle(p.Force == winForce, seconds, p.Hurt, monsters ? 0 : p.Kills, monsters ? p.Kills : 0, p.Deaths);
                    AddRecord(role, room, p, winForce, p == mvp);
                }
            }
        }

        /// <summary>
        /// The role's row for a network battle: its start time, the other side (the other players' names, or
        /// against the scene's monsters the level's name), the player's kills and deaths, won or lost, MVP (the
        /// most kills, as the team dungeon's result names it).
        /// </summary>
        private static void AddRecord(Role role, BattleRoom room, BattlePlayer p, byte winForce, bool mvp)
        {
            List<string> others = new List<string>();
            foreach (BattlePlayer o in room.Players)
            {
                if (o.Force != p.Force)
                {
                    others.Add(o.Name);
                }
            }
            if (others.Count == 0)
            {
                Dictionary<string, string> level = ClientTables.Row("level", "levelId", role.BattleLevel);
                others.Add(level == null ? string.Empty : Text(ClientTables.Int(level, "levelName")));
            }
            BattleRecord b = new BattleRecord();
            b.Id = role.Records.Count + 1;
            b.Time = room.StartTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm");
            b.Other = string.Join(" / ", others);
            b.Kills = p.Kills;
            b.Deaths = p.Deaths;
            b.Result = p.Force == winForce ? (byte)1 : (byte)2;
            b.Mvp = mvp;
            role.Records.Add(b);
        }

        /// <summary>A client entering the city has got no other role's look yet.</summary>
        [OnEnterCity]
        private void ForgetSeenPlayers()
        {
            Role.SeenInfo.Clear();
        }

        /// <summary>
        /// MapPlayerSyncResponse: the other roles on the role's map with where they stand; the look
        /// (MapPlayerSyncInfoResponse: on foot, at the client's default speed 6) of each one this client
        /// has not got yet goes first.
        /// </summary>
        [Request("MapPlayerSyncRequest")]
        private void MapPlayerSync(Frame f, FieldReader r)
        {
            Role role = Role;
            role.MapId = r.Int();
            for (int i = 0; i < 6; i++)
            {
                role.Pos[i] = r.Float();
            }
            List<Role> others = new List<Role>();
            foreach (GameSession s in Server.OtherSessions(this))
            {
                if (s.Role.MapId == role.MapId)
                {
                    others.Add(s.Role);
                }
            }
            List<Role> unseen = others.FindAll(o => !role.SeenInfo.Contains(o.RoleId));
            if (unseen.Count > 0)
            {
                FieldWriter info = new FieldWriter().Short((short)unseen.Count);
                foreach (Role o in unseen)
                {
                    info.Long(o.RoleId).String(string.Empty).String(o.Name).Int(o.Level).Int(o.VipLevel).Byte(o.Prof);
                    info.Byte((byte)o.Worn.Count);
                    foreach (BagItem b in o.Worn.Values)
                    {
                        info.Int(b.ItemId);
                    }
                    info.Byte(0).Int(o.TitleId).Int(0).Byte(0).Int(6);
                    role.SeenInfo.Add(o.RoleId);
                }
                Send(GameServer.MapPlayerSyncInfoResponse, 0, info.ToBytes());
            }
            FieldWriter w = new FieldWriter().Short((short)others.Count);
            foreach (Role o in others)
            {
                w.Long(o.RoleId).String(string.Empty).String(o.Name).Byte(o.Prof);
                foreach (float v in o.Pos)
                {
                    w.Float(v);
                }
            }
            Reply(f, 0, w);
        }
    }
}
