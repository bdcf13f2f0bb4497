// Stand-in for the game server's teams; not the real server.
using System.Collections.Generic;

namespace Servers
{
    /// <summary>A team: its leader first, then the members in the order they joined.</summary>
    public class Team
    {
        public long Id;
        public List<long> Members = new List<long>();
    }

    public partial class Role
    {
        public Team Team;
        /// <summary>The role whose invitation (or request to join) waits for this role's answer (0: none).</summary>
        public long TeamAsker;
    }

    public partial class GameServer
    {
        public const ushort AcceptTeamResponse = 0x2805;
        public const ushort RefusalTeamResponse = 0x2807;
        public const ushort KickTeamResponse = 0x2809;
        public const ushort DisbandTeamResponse = 0x2811;
        public const ushort QuitTeamResponse = 0x2813;
        public const ushort TransferTeamResponse = 0x2815;
        public const ushort TeamPromptResponse = 0x2803;
        public const ushort TeamInfoResponse = 0x2817;
        public const int MsgTeamInvite = 97200;
        public const int MsgTeamApply = 97201;
        public const int MsgTeamAsked = 97202;
        public const int MsgTeamOffline = 97203;
        public const int MsgTeamHasTeam = 97204;
        public const int MsgTeamNotLeader = 97205;
        public const int MsgTeamJoined = 97206;
        public const int MsgTeamDeclined = 97207;
        public const int MsgTeamNoAsk = 97208;
        public const int MsgTeamLeft = 97209;
        public const int MsgTeamYouLeft = 97210;
        public const int MsgTeamDisbanded = 97211;
        public const int MsgTeamNewLeader = 97212;
        public const int MsgTeamNotMember = 97213;
        public const int MsgTeamYouDeclined = 97214;
        public const int MsgTeamKicked = 97215;

        /// <summary>The online sessions of a team's members, the leader's first.</summary>
        public List<GameSession> TeamSessions(Team team)
        {
            List<GameSession> list = new List<GameSession>();
            foreach (long id in team.Members)
            {
                GameSession s = SessionOf(id);
                if (s != null)
                {
                    list.Add(s);
                }
            }
            return list;
        }

        /// <summary>
        /// TeamInfoResponse 0x2817 to each online member: count, then per member id, name, level, type (1 the
        /// leader), class and online (1, or 2 offline).
        /// </summary>
        public void SendTeamInfo(Team team)
        {
            FieldWriter w = new FieldWriter().Byte((byte)team.Members.Count);
            foreach (long id in team.Members)
            {
                Role m = Accounts.RoleById(id);
                w.Long(id).String(m.Name).Short((short)m.Level).Byte(id == team.Members[0] ? (byte)1 : (byte)0)
                    .Byte(m.Prof).Byte(SessionOf(id) != null ? (byte)1 : (byte)2);
            }
            byte[] body = w.ToBytes();
            foreach (GameSession s in TeamSessions(team))
            {
                s.Send(TeamInfoResponse, 0, body);
            }
        }

        /// <summary>Takes a role out of its team; it gets an empty team info, the rest the team without it.</summary>
        public void LeaveTeam(Role role)
        {
            Team team = role.Team;
            team.Members.Remove(role.RoleId);
            role.Team = null;
            GameSession s = SessionOf(role.RoleId);
            if (s != null)
            {
                s.Send(TeamInfoResponse, 0, new FieldWriter().Byte(0).ToBytes());
            }
            SendTeamInfo(team);
        }

        /// <summary>Sends a team response with its message to the online members but one.</summary>
        public void TellTeam(Team team, long except, ushort response, int textId, string arg)
        {
            foreach (GameSession s in TeamSessions(team))
            {
                if (s.Role.RoleId != except)
                {
                    s.Send(response, 0, new FieldWriter().Message(textId, arg).ToBytes());
                }
            }
        }
    }

    public partial class GameSession
    {
        private static long sTeamIds;

        private static bool SameTeam(Role a, Role b)
        {
            return a != null && b != null && a.Team != null && a.Team == b.Team;
        }

        /// <summary>
        /// TeamInfoResponse to the role's team, if any, when the role enters the city and when its client has
        /// left (then shown offline).
        /// </summary>
        [OnEnterCity]
        public void SendOwnTeamInfo()
        {
            lock (mServer.StateLock)
            {
                Role role = Role;
                if (role != null && role.Team != null)
                {
                    mServer.SendTeamInfo(role.Team);
                }
            }
        }

        /// <summary>True when the role leads a team.</summary>
        private static bool Leads(Role role)
        {
            return role.Team != null && role.Team.Members[0] == role.RoleId;
        }

        /// <summary>
        /// TeamApply 0x2800 (the other role's id): a role in no team asking a team member asks that team's
        /// leader to let it join; else the other role (in no team) is invited, by a leader or one in no team.
        /// The one asked gets TeamPromptResponse 0x2803 and answers with AcceptTeam or RefusalTeam.
        /// </summary>
        [Request("TeamApplyRequest")]
        private void TeamApply(Frame f, FieldReader r)
        {
            long id = r.Long();
            Role role = Role;
            Role other = Server.Accounts.RoleById(id);
            if (other == null || other == role || Server.SessionOf(id) == null)
            {
                Refuse(f, GameServer.MsgTeamOffline, other == null ? id.ToString() : other.Name);
                return;
            }
            if (other.Team != null && (role.Team != null || Server.SessionOf(other.Team.Members[0]) == null))
            {
                Refuse(f, GameServer.MsgTeamHasTeam, other.Name);
                return;
            }
            if (role.Team != null && !Leads(role))
            {
                Refuse(f, GameServer.MsgTeamNotLeader);
                return;
            }
            Role asked = other.Team == null ? other : Server.Accounts.RoleById(other.Team.Members[0]);
            asked.TeamAsker = role.RoleId;
            Server.SessionOf(asked.RoleId).Send(GameServer.TeamPromptResponse, 0, new FieldWriter()
                .Message(other.Team == null ? GameServer.MsgTeamInvite : GameServer.MsgTeamApply, role.Name).ToBytes());
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgTeamAsked, asked.Name));
        }

        /// <summary>
        /// AcceptTeam 0x2804 (empty): the answer to the last prompt. A leader takes the role that asked to join;
        /// a role in no team joins the inviter's team (a new one, led by the inviter, when it has none).
        /// </summary>
        [Request("AcceptTeamRequest")]
        private void AcceptTeam(Frame f, FieldReader r)
        {
            Role role = Role;
            Role asker = Server.Accounts.RoleById(role.TeamAsker);
            role.TeamAsker = 0;
            if (asker == null)
            {
                Refuse(f, GameServer.MsgTeamNoAsk);
                return;
            }
            Role joiner = Leads(role) ? asker : role;
            Role host = joiner == role ? asker : role;
            if (joiner.Team != null)
            {
                Refuse(f, GameServer.MsgTeamHasTeam, joiner.Name);
                return;
            }
            if (host.Team == null)
            {
                host.Team = new Team();
                host.Team.Id = ++sTeamIds;
                host.Team.Members.Add(host.RoleId);
            }
            joiner.Team = host.Team;
            joiner.Team.Members.Add(joiner.RoleId);
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgTeamJoined, joiner.Name));
            Server.SendTeamInfo(joiner.Team);
        }

        /// <summary>RefusalTeam 0x2806 (empty): the last prompt is declined; the role that asked is told.</summary>
        [Request("RefusalTeamRequest")]
        private void RefuseTeam(Frame f, FieldReader r)
        {
            Role role = Role;
            GameSession asker = role.TeamAsker == 0 ? null : Server.SessionOf(role.TeamAsker);
            role.TeamAsker = 0;
            if (asker == null)
            {
                Refuse(f, GameServer.MsgTeamNoAsk);
                return;
            }
            asker.Send(GameServer.RefusalTeamResponse, 0, new FieldWriter().Message(GameServer.MsgTeamDeclined, role.Name).ToBytes());
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgTeamYouDeclined));
        }

        /// <summary>The team member with that id other than the leader, or null (refused) when the role leads no such team.</summary>
        private Role LedMember(Frame f, long id)
        {
            Role role = Role;
            if (!Leads(role))
            {
                Refuse(f, GameServer.MsgTeamNotLeader);
                return null;
            }
            Role member = Server.Accounts.RoleById(id);
            if (member == null || member == role || member.Team != role.Team)
            {
                Refuse(f, GameServer.MsgTeamNotMember, member == null ? id.ToString() : member.Name);
                return null;
            }
            return member;
        }

        /// <summary>KickTeam 0x2808 (member id): the leader takes a member out; it is told.</summary>
        [Request("KickTeamRequest")]
        private void KickTeam(Frame f, FieldReader r)
        {
            Role member = LedMember(f, r.Long());
            if (member == null)
            {
                return;
            }
            GameSession s = Server.SessionOf(member.RoleId);
            Server.LeaveTeam(member);
            if (s != null)
            {
                s.Send(GameServer.KickTeamResponse, 0, new FieldWriter().Message(GameServer.MsgTeamKicked).ToBytes());
            }
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgTeamLeft, member.Name));
        }

        /// <summary>QuitTeam 0x2812 (empty): the role leaves; the next member leads when the leader leaves.</summary>
        [Request("QuitTeamRequest")]
        private void QuitTeam(Frame f, FieldReader r)
        {
            Role role = Role;
            Team team = role.Team;
            if (team == null)
            {
                Refuse(f, GameServer.MsgTeamNotMember, role.Name);
                return;
            }
            Server.LeaveTeam(role);
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgTeamYouLeft));
            Server.TellTeam(team, 0, GameServer.QuitTeamResponse, GameServer.MsgTeamLeft, role.Name);
        }

        /// <summary>DisbandTeam 0x2810 (empty): the leader ends the team; every member gets an empty team info.</summary>
        [Request("DisbandTeamRequest")]
        private void DisbandTeam(Frame f, FieldReader r)
        {
            Role role = Role;
            if (!Leads(role))
            {
                Refuse(f, GameServer.MsgTeamNotLeader);
                return;
            }
            Team team = role.Team;
            Server.TellTeam(team, role.RoleId, GameServer.DisbandTeamResponse, GameServer.MsgTeamDisbanded, null);
            foreach (GameSession s in Server.TeamSessions(team))
            {
                s.Send(GameServer.TeamInfoResponse, 0, new FieldWriter().Byte(0).ToBytes());
            }
            foreach (long id in team.Members)
            {
                Server.Accounts.RoleById(id).Team = null;
            }
            team.Members.Clear();
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgTeamDisbanded));
        }

        /// <summary>TransferTeam 0x2814 (member id): that member leads the team now; all are told.</summary>
        [Request("TransferTeamRequest")]
        private void TransferTeam(Frame f, FieldReader r)
        {
            Role member = LedMember(f, r.Long());
            if (member == null)
            {
                return;
            }
            Team team = member.Team;
            team.Members.Remove(member.RoleId);
            team.Members.Insert(0, member.RoleId);
            Server.SendTeamInfo(team);
            Reply(f, 0, new FieldWriter().Message(GameServer.MsgTeamNewLeader, member.Name));
            Server.TellTeam(team, Role.RoleId, GameServer.TransferTeamResponse, GameServer.MsgTeamNewLeader, member.Name);
        }
    }
}
