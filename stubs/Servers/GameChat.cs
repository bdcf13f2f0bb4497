// Stand-in for the game server's chat (text and voice messages); not the real server.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Servers
{
    public partial class GameSession
    {
        public const int MsgChatEmpty = 97060;
        /// <summary>The combined channel (the client's ChannelType.CHANNEL_BATTLE): reaches everyone online.</summary>
        public const byte ChannelAll = 6;
        public const byte ChannelWorld = 1;
        public const byte ChannelGuild = 2;
        public const byte ChannelTeam = 3;
        public const byte ChannelPersonal = 4;
        public const byte ChatTypeVoice = 0;
        public const byte ChatTypeText = 1;
        public const byte LinkFromWorn = 0;
        public const byte LinkFromBag = 1;
        public const byte LinkFromFashion = 2;

        /// <summary>An item link as the sender writes it (ChatLinkEquip.EncodeToSendFormat): role id, where from, slot, name, quality.</summary>
        private static readonly Regex sItemLink = new Regex(@"<a>(\d+),(\d+),(\d+),([^,<]*),(\d+)</a>");
        /// <summary>The items linked in chat by their link id (the uniqueId of the receivers' link).</summary>
        private static readonly Dictionary<long, BagItem> sLinkedItems = new Dictionary<long, BagItem>();
        private static long sNextLinkId = 1;

        /// <summary>
        /// GlobalChat 0x2008 → 0x2009 (8201, option 0): the line with the sender's id, name and VIP
        /// level, its item links as the receivers read them (LinkItems), to the sender and to whom
        /// the channel reaches (SendLine). A voice line (chat type 0, content "Voice") gets
        /// GlobalChatResResponse 0x2010 with the VIP level; the line itself goes out when the voice
        /// server has stored the clip (VoiceLine).
        /// </summary>
        [Request("GlobalChat")]
        private void GlobalChat(Frame f, FieldReader r)
        {
            byte channel = r.Byte();
            long to = channel == ChannelPersonal ? r.Long() : -1;
            byte type = r.Byte();
            string content = r.String() ?? string.Empty;
            if (content.Trim().Length == 0)
            {
                Refuse(f, MsgChatEmpty);
                return;
            }
            if (type == ChatTypeVoice)
            {
                Send(0x2010, 0, new FieldWriter().Int(Role.VipLevel).ToBytes());
                return;
            }
            if (!SendLine(channel, to, type, LinkItems(content)))
            {
                Refuse(f, MsgNoSuchRole, to.ToString());
            }
        }

        /// <summary>
        /// The line with each link to one of the sender's items (worn by place, in the bag by slot,
        /// fashion by place) in the form the receivers read (ChatLinkEquip.Encode:
        /// "&lt;a&gt;1,role id,link id,name,quality&lt;/a&gt;"); the item is kept under the link id for
        /// SeachItemRequest. Any other text is passed on unchanged.
        /// </summary>
        private string LinkItems(string content)
        {
            Role role = Role;
            return sItemLink.Replace(content, m =>
            {
                long roleId;
                byte from;
                int slot;
                if (!long.TryParse(m.Groups[1].Value, out roleId) || roleId != role.RoleId
                    || !byte.TryParse(m.Groups[2].Value, out from) || !int.TryParse(m.Groups[3].Value, out slot))
                {
                    return m.Value;
                }
                BagItem item = null;
                if (from == LinkFromWorn)
                {
                    role.Worn.TryGetValue(slot, out item);
                }
                else if (from == LinkFromBag)
                {
                    item = role.ItemAt((short)slot);
                }
                else if (from == LinkFromFashion)
                {
                    role.Dress.TryGetValue(slot, out item);
                }
                if (item == null)
                {
                    return m.Value;
                }
                long id = sNextLinkId++;
                sLinkedItems[id] = item;
                return "<a>1," + role.RoleId + "," + id + "," + m.Groups[4].Value + "," + m.Groups[5].Value + "</a>";
            });
        }

        /// <summary>
        /// SeachItemRequest 0x2006 (long link id) → 0x2007: the item linked in chat under that id
        /// (ItemNetData), for the tips box of the link tapped.
        /// </summary>
        [Request("SeachItemRequest")]
        private void SeachItem(Frame f, FieldReader r)
        {
            BagItem item;
            if (!sLinkedItems.TryGetValue(r.Long(), out item))
            {
                Refuse(f, GameServer.MsgNoItem);
                return;
            }
            Reply(f, 0, item.Write(new FieldWriter()));
        }

        /// <summary>
        /// Sends a line (text, or for a voice line the key the voice server stored it under) to the
        /// sender and to whom the channel reaches: the one role of a private line, the guild or
        /// team members, everyone online otherwise (ChannelAll, the world); false when the private
        /// receiver is offline.
        /// </summary>
        public bool SendLine(byte channel, long to, byte type, string content)
        {
            Role role = Role;
            List<GameSession> reach = new List<GameSession>();
            if (channel == ChannelPersonal)
            {
                GameSession s = Server.SessionOf(to);
                if (s == null)
                {
                    return false;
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
            return true;
        }
    }

    public partial class GameServer
    {
        /// <summary>
        /// A clip the voice server stored (VoiceServer.Stored): its uploader's voice line goes out on
        /// the upload's channel, as the client reads it ("&lt;v&gt;length&amp;stored name&lt;/v&gt;", ChatVoice),
        /// in place of the upload's "&lt;v&gt;&amp;length&amp;local id&lt;/v&gt;".
        /// </summary>
        public void VoiceLine(HttpRequest upload, string name)
        {
            long roleId, to;
            byte channel;
            long.TryParse(upload.Field("myRoleId"), out roleId);
            long.TryParse(upload.Field("acceptRoleId"), out to);
            byte.TryParse(upload.Field("channel"), out channel);
            string[] parts = (upload.Field("chatContent") ?? string.Empty).Split('&');
            GameSession s = SessionOf(roleId);
            if (s == null || parts.Length < 3)
            {
                return;
            }
            lock (StateLock)
            {
                s.SendLine(channel, to, GameSession.ChatTypeVoice, "<v>" + parts[1] + "&" + name + "</v>");
            }
        }
    }
}
