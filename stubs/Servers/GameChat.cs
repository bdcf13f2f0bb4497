// Stand-in for the game server's chat (text and voice messages); not the real server.
using System.Collections.Generic;

namespace Servers
{
    public partial class GameSession
    {
        public const int MsgChatEmpty = 97060;
        public const byte ChannelGuild = 2;
        public const byte ChannelTeam = 3;
        public const byte ChannelPersonal = 4;

        /// <summary>
        /// GlobalChat 0x2008 → 0x2009 (8201, option 0): the line (text, or for a voice line the
        /// key the voice server stored it under) with the sender's id, name and VIP level, to the
        /// sender and to whom the channel reaches: the one role of a private line, the guild or
        /// team members, everyone online otherwise.
        /// </summary>
        [Request("GlobalChat")]
        private void GlobalChat(Frame f, FieldReader r)
        {
            byte channel = r.Byte();
            long to = channel == ChannelPersonal ? r.Long() : -1;
            byte type = r.Byte();
            string content = r.String() ?? string.Empty;
            Role role = Role;
            if (content.Trim().Length == 0)
            {
                Refuse(f, MsgChatEmpty);
                return;
            }
            List<GameSession> reach = new List<GameSession>();
            if (channel == ChannelPersonal)
            {
                GameSession s = Server.SessionOf(to);
                if (s == null)
                {
                    Refuse(f, MsgNoSuchRole, to.ToString());
                    return;
                }
                reach.Add(s);
            }
            else
            {
                foreach (GameSession s in Server.OtherSessions(this))
                {
                    if (channel == ChannelGuild ? SameGuild(role, s.Role) : channel == ChannelTeam ? SameTeam(role, s.Role) : true)
                    {
                        reach.Add(s);
                    }
                }
            }
            byte[] body = new FieldWriter().Long(role.RoleId).String(role.Name).Int(role.VipLevel)
                .Byte(type).String(content).Byte(channel).ToBytes();
            Send(8201, 0, body);
            foreach (GameSession s in reach)
            {
                if (!s.Role.Blacklist.Contains(role.RoleId))
                {
                    s.Send(8201, 0, body);
                }
            }
        }
    }
}
