// Stand-in for the game server's friends, blacklist and friend messages; not the real server.
using System.Collections.Generic;

namespace Servers
{
    /// <summary>A friend message: a friend request (3), a gift (2) or a call for help (1) from another role.</summary>
    public class FriendMessage
    {
        public long Id;
        public long From;
        public byte Type;
    }

    public partial class Role
    {
        public List<long> Friends = new List<long>();
        public List<long> Blacklist = new List<long>();
        public List<FriendMessage> FriendMessages = new List<FriendMessage>();
    }

    public partial class Accounts
    {
        /// <summary>The role with that id, or null.</summary>
        public Role RoleById(long roleId)
        {
            lock (mLock)
            {
                foreach (Role r in mRoles.Values)
                {
                    if (r.RoleId == roleId)
                    {
                        return r;
                    }
                }
                return null;
            }
        }

        /// <summary>The role with that name (case ignored), or null.</summary>
        public Role RoleByName(string name)
        {
            lock (mLock)
            {
                foreach (Role r in mRoles.Values)
                {
                    if (string.Equals(r.Name, name, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return r;
                    }
                }
                return null;
            }
        }
    }

    public partial class GameSession
    {
        public const int MaxFriends = 50;
        public const int MaxGifts = 10;
        public const int MsgNoSuchRole = 97020;
        public const int MsgFriendAsked = 97021;
        public const int MsgBlacklisted = 97022;
        public const int MsgFriendRemoved = 97023;
        public const int MsgGiftSent = 97024;
        public const int MsgFriendAdded = 97025;
        public const int MsgMessageDone = 97026;
        public const int MsgIsSelf = 97027;
        /// <summary>The text of a friend message of type t (1 help, 2 gift, 3 friend request) is 97030 + t.</summary>
        public const int MsgFriendMessageText = 97030;

        private static long sNextMessageId = 1;

        /// <summary>FriendList 0x1800 → 0x1801: max and current count, gift counts, each friend.</summary>
        [Request("FriendList")]
        private void FriendList(Frame f, FieldReader r)
        {
            Reply(f, 0, FriendListBody(Role));
        }

        private FieldWriter FriendListBody(Role role)
        {
            List<Role> friends = RolesOf(role.Friends);
            FieldWriter w = new FieldWriter().Short(MaxFriends).Short((short)friends.Count)
                .Byte(MaxGifts).Byte(MaxGifts).Short((short)friends.Count);
            foreach (Role o in friends)
            {
                w.Long(o.RoleId).Byte((byte)(Server.SessionOf(o.RoleId) != null ? 2 : 3)).Byte(0).Byte(0)
                    .String(o.Name).Byte(o.Prof).Short((short)o.Level).Short((short)o.VipLevel).Int(0).Int(0);
            }
            return w;
        }

        private List<Role> RolesOf(List<long> ids)
        {
            List<Role> list = new List<Role>();
            foreach (long id in ids)
            {
                Role o = Server.Accounts.RoleById(id);
                if (o != null)
                {
                    list.Add(o);
                }
            }
            return list;
        }

        /// <summary>Rows of a recommend or blacklist reply: id, name, class, level, VIP level, power.</summary>
        private static FieldWriter ShortRoles(List<Role> roles)
        {
            FieldWriter w = new FieldWriter().Short((short)roles.Count);
            foreach (Role o in roles)
            {
                w.Long(o.RoleId).String(o.Name).Byte(o.Prof).Short((short)o.Level).Short((short)o.VipLevel).Int(0);
            }
            return w;
        }

        /// <summary>RecommondFriendList: the other roles that are neither friends nor blacklisted.</summary>
        [Request("RecommondFriendList")]
        private void RecommendFriends(Frame f, FieldReader r)
        {
            Role role = Role;
            List<Role> list = Server.Accounts.AllRoles().FindAll(o => o.RoleId != role.RoleId
                && !role.Friends.Contains(o.RoleId) && !role.Blacklist.Contains(o.RoleId));
            Reply(f, 0, ShortRoles(list));
        }

        [Request("Blacklist")]
        private void Blacklist(Frame f, FieldReader r)
        {
            Reply(f, 0, ShortRoles(RolesOf(Role.Blacklist)));
        }

        /// <summary>FMessages 0x1810 → 0x1811: gift counts and the role's friend messages.</summary>
        [Request("FMessages")]
        private void FriendMessages(Frame f, FieldReader r)
        {
            Reply(f, 0, FriendMessagesBody(Role));
        }

        private FieldWriter FriendMessagesBody(Role role)
        {
            role.FriendMessages.RemoveAll(m => Server.Accounts.RoleById(m.From) == null);
            FieldWriter w = new FieldWriter().Byte(MaxGifts).Byte(MaxGifts).Short((short)role.FriendMessages.Count);
            foreach (FriendMessage m in role.FriendMessages)
            {
                Role o = Server.Accounts.RoleById(m.From);
                w.Long(m.Id).Long(o.RoleId).Byte(m.Type).Int(MsgFriendMessageText + m.Type).String(o.Name).Byte(o.Prof).Short((short)o.Level).Int(0).Int(0);
            }
            return w;
        }

        /// <summary>Puts a message from this role into the other's list and sends it the list when online.</summary>
        private void Tell(Role to, byte type)
        {
            to.FriendMessages.RemoveAll(m => m.From == Role.RoleId && m.Type == type);
            FriendMessage msg = new FriendMessage();
            msg.Id = sNextMessageId++;
            msg.From = Role.RoleId;
            msg.Type = type;
            to.FriendMessages.Add(msg);
            GameSession s = Server.SessionOf(to.RoleId);
            if (s != null)
            {
                s.Send(0x1811, 0, s.FriendMessagesBody(to).ToBytes());
            }
        }

        /// <summary>Sends a role its friend list again when it is online (after the other role changed it).</summary>
        private void SendFriendsOf(Role to)
        {
            GameSession s = Server.SessionOf(to.RoleId);
            if (s != null)
            {
                s.Send(0x1801, 0, s.FriendListBody(to).ToBytes());
            }
        }

        /// <summary>AddFriendByName 0x1804: a friend request to the named role.</summary>
        [Request("AddFriendByName")]
        private void AddFriendByName(Frame f, FieldReader r)
        {
            string name = (r.String() ?? string.Empty).Trim();
            Role other = name.Length == 0 ? null : Server.Accounts.RoleByName(name);
            if (other == null)
            {
                Refuse(f, MsgNoSuchRole, name);
                return;
            }
            if (other.RoleId == Role.RoleId)
            {
                Refuse(f, MsgIsSelf);
                return;
            }
            Tell(other, 3);
            Reply(f, 0, new FieldWriter().Message(MsgFriendAsked, other.Name));
        }

        /// <summary>
        /// AddFriendOrBlack 0x1806: type 2 or 4 blacklists the roles (and ends the friendship), any
        /// other type asks them to be friends. The reply repeats the type and the one-key flag.
        /// </summary>
        [Request("AddFriendOrBlack")]
        private void AddFriendOrBlack(Frame f, FieldReader r)
        {
            byte type = r.Byte();
            byte oneKey = r.Byte();
            short count = r.Short();
            Role role = Role;
            List<Role> others = new List<Role>();
            for (int i = 0; i < count; i++)
            {
                Role o = Server.Accounts.RoleById(r.Long());
                if (o != null && o.RoleId != role.RoleId)
                {
                    others.Add(o);
                }
            }
            if (others.Count == 0)
            {
                Reply(f, 1, new FieldWriter().Byte(type).Byte(oneKey).Message(MsgNoSuchRole, string.Empty));
                return;
            }
            bool black = type == 2 || type == 4;
            foreach (Role o in others)
            {
                if (black)
                {
                    if (!role.Blacklist.Contains(o.RoleId))
                    {
                        role.Blacklist.Add(o.RoleId);
                    }
                    if (role.Friends.Remove(o.RoleId) | o.Friends.Remove(role.RoleId))
                    {
                        SendFriendsOf(o);
                    }
                }
                else
                {
                    Tell(o, 3);
                }
            }
            Reply(f, 0, new FieldWriter().Byte(type).Byte(oneKey).Message(black ? MsgBlacklisted : MsgFriendAsked, others[0].Name));
        }

        /// <summary>RemoveFriendOrBlack 0x1816: type 2 takes the role off the blacklist, any other ends the friendship on both sides.</summary>
        [Request("RemoveFriendOrBlack")]
        private void RemoveFriendOrBlack(Frame f, FieldReader r)
        {
            byte type = r.Byte();
            long id = r.Long();
            Role role = Role;
            Role other = Server.Accounts.RoleById(id);
            bool removed = type == 2 ? role.Blacklist.Remove(id) : role.Friends.Remove(id);
            if (!removed || other == null)
            {
                Reply(f, 1, new FieldWriter().Byte(type).Message(MsgNoSuchRole, id.ToString()));
                return;
            }
            if (type != 2)
            {
                other.Friends.Remove(role.RoleId);
                SendFriendsOf(other);
            }
            Reply(f, 0, new FieldWriter().Byte(type).Message(MsgFriendRemoved, other.Name));
        }

        /// <summary>GiveGifts 0x1808: a gift message to the friend.</summary>
        [Request("GiveGifts")]
        private void GiveGift(Frame f, FieldReader r)
        {
            long id = r.Long();
            Role other = Role.Friends.Contains(id) ? Server.Accounts.RoleById(id) : null;
            if (other == null)
            {
                Refuse(f, MsgNoSuchRole, id.ToString());
                return;
            }
            Tell(other, 2);
            Reply(f, 0, new FieldWriter().Message(MsgGiftSent, other.Name));
        }

        /// <summary>
        /// ManageFriendMessage 0x1812: accepting a friend request makes both roles friends; Help on a
        /// call for help adds the role to the asker's divination helpers; every handled message
        /// leaves the list. The reply repeats the type and the one-key flag.
        /// </summary>
        [Request("ManageFriendMessage")]
        private void ManageFriendMessage(Frame f, FieldReader r)
        {
            byte type = r.Byte();
            byte oneKey = r.Byte();
            short count = r.Short();
            Role role = Role;
            int done = 0;
            for (int i = 0; i < count; i++)
            {
                long id = r.Long();
                FriendMessage m = role.FriendMessages.Find(x => x.Id == id);
                if (m == null)
                {
                    continue;
                }
                role.FriendMessages.Remove(m);
                done++;
                Role other = Server.Accounts.RoleById(m.From);
                if (type == 3 && other != null && !role.Friends.Contains(other.RoleId))
                {
                    role.Friends.Add(other.RoleId);
                    other.Friends.Add(role.RoleId);
                    role.Blacklist.Remove(other.RoleId);
                    SendFriendsOf(other);
                }
                if (type == 1 && m.Type == 1 && other != null)
                {
                    AddDivineHelper(other, role);
                }
            }
            if (done == 0)
            {
                FieldWriter refusal = new FieldWriter().Byte(type).Byte(oneKey);
                if (type == 2)
                {
                    refusal.Byte(1);
                }
                Reply(f, 1, refusal.Message(MsgNoSuchRole, string.Empty));
                return;
            }
            Reply(f, 0, new FieldWriter().Byte(type).Byte(oneKey).Message(type == 3 ? MsgFriendAdded : MsgMessageDone));
        }

        /// <summary>
        /// TouchMenu 0x1138 → 0x1139: the player menu for another role (look, spar, chat, mail, team: join
        /// (502) when only the other is in a team, else invite (501), friend or not, blacklisted or not, guild),
        /// each entry enabled (1).
        /// </summary>
        [Request("TouchMenu")]
        private void TouchMenu(Frame f, FieldReader r)
        {
            long id = r.Long();
            byte from = r.Byte();
            Role role = Role;
            Role other = Server.Accounts.RoleById(id);
            if (other == null || other.RoleId == role.RoleId)
            {
                Refuse(f, MsgNoSuchRole, id.ToString());
                return;
            }
            List<int> menu = new List<int> { 101, 201, 301, 401, other.Team != null && role.Team == null ? 502 : 501 };
            menu.Add(role.Friends.Contains(id) ? 602 : 601);
            menu.Add(role.Blacklist.Contains(id) ? 802 : 801);
            menu.Add(701);
            if (MayAppoint(role, other))
            {
                menu.Add(203);
                menu.Add(702);
            }
            if (SameGuild(role, other) && other.Guild.Members[id] == RankLeader)
            {
                menu.Add(202);
            }
            FieldWriter w = new FieldWriter().Long(other.RoleId).String(other.Name).Byte(from).Byte((byte)menu.Count);
            foreach (int m in menu)
            {
                w.Int(m).Byte(1);
            }
            Reply(f, 0, w);
        }
    }
}
