// Stand-in for the game server: sparring (a duel one player invites another to), fought on the battle-server stand-in; not the real server.
using System.Collections.Generic;

namespace Servers
{
    public partial class Role
    {
        /// <summary>The role that invited this one to spar and waits for the answer (0: none).</summary>
        public long LearnInviter;
        public int LearnFought;
        public int LearnWon;
    }

    public partial class GameServer
    {
        public const ushort LearnInviteResponse = 10019;
        public const ushort LearnSendInviteResponse = 10017;
        public const ushort LearnBalanceResponse = 10023;
        /// <summary>Map type of sparring (BattleEnum.BattleType.QieCuo).</summary>
        public const byte MapTypeSparring = 99;
        public const int MsgLearnInvite = 101020;
        public const int MsgLearnRefused = 101021;
        public const int MsgLearnNoInvite = 101022;
        public const int MsgLearnOffline = 101023;
    }

    public partial class GameSession
    {
        /// <summary>Invites an online role to spar: it is asked (LearnInviteResponse) and answers with LearnSubmitInvite.</summary>
        [Request("LearnSendInviteRequest")]
        private void LearnInvite(Frame f, FieldReader r)
        {
            long roleId = r.Long();
            GameSession other = mServer.SessionOf(roleId);
            if (other == null || other == this)
            {
                Refuse(f, GameServer.MsgLearnOffline);
                return;
            }
            other.Role.LearnInviter = Role.RoleId;
            other.Send(GameServer.LearnInviteResponse, 0, new FieldWriter().Message(GameServer.MsgLearnInvite, Role.Name).ToBytes());
            Reply(f, 0, null);
        }

        /// <summary>The invited role's answer: 1 accepts (answered, both enter a sparring battle), else only the inviter is told no.</summary>
        [Request("LearnSubmitInviteRequest")]
        private void LearnAnswer(Frame f, FieldReader r)
        {
            byte result = r.Byte();
            GameSession inviter = Role.LearnInviter == 0 ? null : mServer.SessionOf(Role.LearnInviter);
            Role.LearnInviter = 0;
            if (inviter == null)
            {
                Refuse(f, GameServer.MsgLearnNoInvite);
                return;
            }
            if (result != 1)
            {
                // The decliner gets no answer: the client opens the match panel on a success.
                inviter.Send(GameServer.LearnSendInviteResponse, 1, new FieldWriter().Message(GameServer.MsgLearnRefused, Role.Name).ToBytes());
                return;
            }
            Reply(f, 0, null);
            StartNetBattle(mServer, new List<GameSession> { inviter, this }, GameServer.MapTypeSparring, ArenaScene(), LearnOver);
        }

        /// <summary>The arena's scene (the 1v1 level's), where duels are fought.</summary>
        private static int ArenaScene()
        {
            return BattleScene(GameServer.ArenaLevel());
        }

        /// <summary>Each side gets its result (0 won, 1 lost) with its own and the other's duel record.</summary>
        private static void LearnOver(GameServer server, BattleRoom room, byte winForce)
        {
            foreach (BattlePlayer p in room.Players)
            {
                GameSession s = server.SessionOf(p.RoleId);
                if (s != null)
                {
                    s.Role.LearnFought++;
                    s.Role.LearnWon += p.Force == winForce ? 1 : 0;
                }
            }
            foreach (BattlePlayer p in room.Players)
            {
                GameSession s = server.SessionOf(p.RoleId);
                if (s == null)
                {
                    continue;
                }
                FieldWriter w = new FieldWriter().Byte(p.Force == winForce ? (byte)0 : (byte)1);
                WriteDuelist(w, server, p);
                foreach (BattlePlayer o in room.Players)
                {
                    if (o != p)
                    {
                        WriteDuelist(w, server, o);
                    }
                }
                s.Send(GameServer.LearnBalanceResponse, 0, w.ToBytes());
            }
        }

        private static void WriteDuelist(FieldWriter w, GameServer server, BattlePlayer p)
        {
            GameSession s = server.SessionOf(p.RoleId);
            Role role = s == null ? null : s.Role;
            w.Long(p.RoleId).String(p.Name).Short((short)p.Level).Int(0)
                .Int(role == null ? 0 : role.LearnFought).Int(role == null ? 0 : role.LearnWon);
        }
    }
}
