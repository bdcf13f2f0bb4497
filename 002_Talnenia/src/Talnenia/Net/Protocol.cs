/*
 * Defines the friend-system network messages: each Protocol subclass returns a fixed message id,
 * requests serialise their fields with FieldStream in toBytes, and responses read them back in
 * parseBytes. The Parserable records FRIEND_INFO and FriendMessage each read or write one list
 * entry on a shared stream. A response therefore parses its header, then a count, then that many
 * records in sequence. Requests return 0 from parseBytes and responses return null from toBytes,
 * so each class works in one direction only. The order of reads and writes is the wire layout, so
 * reordering fields breaks the exchange with the other side.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
    /// One friend entry whose wire layout depends on the FRIEND_TYPE given at construction. kFriend
    /// reads all ten fields, while kRecommend and kBlackList read only role id, name, profession,
    /// level, VIP level and combat power. The online, team, gift and favour fields then keep their
    /// defaults. The parameterless constructor picks kFriend.
    /// </summary>
    public class FRIEND_INFO : Parserable
    {
        /// <summary>
        /// Set once in a constructor and never changed, so one instance always reads and writes the
        /// same layout.
        /// </summary>
        FRIEND_TYPE kFriendType;

        public FRIEND_INFO()
        {
            kFriendType = FRIEND_TYPE.kFriend;
        }

        public FRIEND_INFO(FRIEND_TYPE friendType)
        {
            kFriendType = friendType;
        }

        public long nRoleId;//角色ID
        /// <summary>
        /// Starts at 1, so recommend and blacklist entries, which never read this byte, appear
        /// online.
        /// </summary>
        public byte byOnline = 1;//是否在线
        public byte teamStatus;//队伍状态
        public byte giftType;//赠送/领取好友赠送的体力状态
        public string strRoleName = string.Empty;//角色名
        public byte byProf;//角色职业
        public short shLevel;//角色等级
        public short shVipLevel;//角色VIP等级
        public int CombatEffect;//角色战力
        public int favourValue;//好友亲密度

        /// <summary>
        /// Consumes bytes from the caller's stream in place, so a response parses consecutive
        /// entries by calling this repeatedly on one stream. A FRIEND_TYPE outside the three
        /// handled values reads nothing.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            if (kFriendType == FRIEND_TYPE.kFriend)
            {
                nRoleId = stream.readLong();
                byOnline = stream.readByte();
                teamStatus = stream.readByte();
                giftType = stream.readByte();
                strRoleName = stream.readString();
                byProf = stream.readByte();
                shLevel = stream.readShort();
                shVipLevel = stream.readShort();
                CombatEffect = stream.readInt();
                favourValue = stream.readInt();
            }
            else if (kFriendType == FRIEND_TYPE.kRecommend)
            {
                nRoleId = stream.readLong();
                strRoleName = stream.readString();
                byProf = stream.readByte();
                shLevel = stream.readShort();
                shVipLevel = stream.readShort();
                CombatEffect = stream.readInt();
            }
            else if (kFriendType == FRIEND_TYPE.kBlackList)
            {
                nRoleId = stream.readLong();
                strRoleName = stream.readString();
                byProf = stream.readByte();
                shLevel = stream.readShort();
                shVipLevel = stream.readShort();
                CombatEffect = stream.readInt();
            }
        }

        /// <summary>
        /// This write layout matches parserBytes for each type, so bytes written here can be read
        /// back with the same type.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
            // A FRIEND_TYPE outside the three handled values writes nothing.
            if (kFriendType == FRIEND_TYPE.kFriend)
            {
                stream.writeLong(nRoleId);
                stream.writeByte(byOnline);
                stream.writeByte(teamStatus);
                stream.writeByte(giftType);
                stream.writeString(strRoleName);
                stream.writeByte(byProf);
                stream.writeShort(shLevel);
                stream.writeShort(shVipLevel);
                stream.writeInt(CombatEffect);
                stream.writeInt(favourValue);
            }
            else if (kFriendType == FRIEND_TYPE.kRecommend)
            {
                stream.writeLong(nRoleId);
                stream.writeString(strRoleName);
                stream.writeByte(byProf);
                stream.writeShort(shLevel);
                stream.writeShort(shVipLevel);
                stream.writeInt(CombatEffect);
            }
            else if (kFriendType == FRIEND_TYPE.kBlackList)
            {
                stream.writeLong(nRoleId);
                stream.writeString(strRoleName);
                stream.writeByte(byProf);
                stream.writeShort(shLevel);
                stream.writeShort(shVipLevel);
                stream.writeInt(CombatEffect);
            }
        }
    }

    public class FriendListRequest : Protocol
    {
        public FriendListRequest()
        {

        }

        /// <summary>
        /// Every request id in this file is even, and its response uses the next value, here
        /// 0x1801.
        /// </summary>
        public override ushort MessageId()
        {
            return 0x1800;
        }

        /// <summary>
        /// No fields are written; the message id alone identifies the request.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    /// <summary>
    /// Reply to FriendListRequest: friend and gift limits followed by nCount entries in the full
    /// kFriend layout.
    /// </summary>
    public class FriendsListResponse : Protocol
    {
        public short maxCount;
        public short curCount;
        public byte maxGiftCount;
        public byte leftGiftCount;
        public short nCount;
        public List<FRIEND_INFO> friendListInfo = new List<FRIEND_INFO>();

        public FriendsListResponse()
        {

        }

        public override ushort MessageId()
        {
            return 0x1801;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        /// <summary>
        /// Reads from offset 0 of bytes a header of two shorts, two bytes and a short count, then
        /// that many kFriend entries. It returns the stream position after the last entry, or 0 for
        /// null input. A zero or negative count leaves friendListInfo empty.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            maxCount = stream.readShort();
            curCount = stream.readShort();
            maxGiftCount = stream.readByte();
            leftGiftCount = stream.readByte();
            nCount = stream.readShort();
            // Cleared before filling, so parsing into the same object twice does not duplicate
            // entries.
            friendListInfo.Clear();
            for (short i = 0; i < nCount; i++)
            {
                FRIEND_INFO friendInfo = new FRIEND_INFO();
                friendInfo.parserBytes(stream);
                friendListInfo.Add(friendInfo);
            }

            return stream.currentPos();
        }
    }

    public class RecommondFriendListRequest : Protocol
    {
        public RecommondFriendListRequest()
        {

        }

        public override ushort MessageId()
        {
            return 0x1802;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    /// <summary>
    /// Recommended players; each entry uses the shorter kRecommend layout.
    /// </summary>
    public class RecommondFriendListResponse : Protocol
    {
        public short nCount;
        public List<FRIEND_INFO> friendListInfo = new List<FRIEND_INFO>();

        public RecommondFriendListResponse()
        {

        }
        public override ushort MessageId()
        {
            return 0x1803;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {         
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            nCount = stream.readShort();
            friendListInfo.Clear();
            for (short i = 0; i < nCount; i++)
            {
                // The type must be passed here: the parameterless constructor would read the
                // longer kFriend layout and misalign every following entry.
                FRIEND_INFO friendInfo = new FRIEND_INFO(FRIEND_TYPE.kRecommend);
                friendInfo.parserBytes(stream);
                friendListInfo.Add(friendInfo);
            }

            return stream.currentPos();
        }
    }

    public class BlacklistRequest : Protocol
    {
        public BlacklistRequest()
        {
        }

        public override ushort MessageId()
        {
            return 0x1814;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    /// <summary>
    /// Reply to BlacklistRequest; roleCount is private, so callers use blackInfoList.Count.
    /// </summary>
    public class BlacklistRespose : Protocol
    {
        private short roleCount;

        public List<FRIEND_INFO> blackInfoList = new List<FRIEND_INFO>();

        public BlacklistRespose()
        {

        }

        public override ushort MessageId()
        {
            return 0x1815;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            roleCount = stream.readShort();
            blackInfoList.Clear();
            for (int i = 0; i < roleCount; i++)
            {
                // The blacklist layout matches kRecommend, but the type is still set so
                // parserBytes takes the kBlackList branch.
                FRIEND_INFO friendInfo = new FRIEND_INFO(FRIEND_TYPE.kBlackList);
                friendInfo.parserBytes(stream);
                blackInfoList.Add(friendInfo);
            }

            return stream.currentPos();
        }
    }

    /// <summary>
    /// One message-board entry with a single fixed layout, unlike FRIEND_INFO; parserBytes and
    /// toBytes use the same field order.
    /// </summary>
    public class FriendMessage : Parserable
    {
        public long msgId;
        public long nRoleId;
        public byte messageType;
        public int interactionId;
        public string strRoleName = string.Empty;
        public byte byProf;
        public short shLevel;
        public int CombatEffect;
        public int favourValue;

        public FriendMessage()
        {
        }

        public override void parserBytes(FieldStream stream)
        {
            msgId = stream.readLong();
            nRoleId = stream.readLong();
            messageType = stream.readByte();
            interactionId = stream.readInt();
            strRoleName = stream.readString();
            byProf = stream.readByte();
            shLevel = stream.readShort();
            CombatEffect = stream.readInt();
            favourValue = stream.readInt();
        }

        /// <summary>
        /// Mirrors parserBytes field for field, so a written entry reads back unchanged.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
            stream.writeLong(msgId);
            stream.writeLong(nRoleId);
            stream.writeByte(messageType);
            stream.writeInt(interactionId);
            stream.writeString(strRoleName);
            stream.writeByte(byProf);
            stream.writeShort(shLevel);
            stream.writeInt(CombatEffect);
            stream.writeInt(favourValue);
        }
    }

    public class FMessagesRequest : Protocol
    {
        public FMessagesRequest()
        {

        }

        public override ushort MessageId()
        {
            return 0x1810;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    public class FMessagesResponse : Protocol
    {
        public byte maxGiftCount;
        public byte leftGiftCount;
        public short roleCount;
        public List<FriendMessage> friendMessageList = new List<FriendMessage>();

        public FMessagesResponse()
        {

        }

        public override ushort MessageId()
        {
            return 0x1811;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        /// <summary>
        /// The body is parsed only when Opt() returns 0. Otherwise nothing is read,
        /// friendMessageList keeps its earlier contents and the returned value is the unmoved
        /// stream position.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            int opt = Opt();
            if (opt == 0)
            {
                maxGiftCount = stream.readByte();
                leftGiftCount = stream.readByte();
                roleCount = stream.readShort();
                friendMessageList.Clear();
                for (int i = 0; i < roleCount; i++)
                {
                    FriendMessage firendMessage = new FriendMessage();
                    firendMessage.parserBytes(stream);
                    friendMessageList.Add(firendMessage);
                }
            }

            return stream.currentPos();
        }
    }

    /// <summary>
    /// Adds a friend by name; the body is only the name string.
    /// </summary>
    public class AddFriendByNameRequest : Protocol
    {
        public string strName;

        public AddFriendByNameRequest()
        {

        }

        public override ushort MessageId()
        {
            return 0x1804;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeString(strName);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    public class AddFriendByNameResponse : Protocol
    {
        /// <summary>
        /// Created up front so parseBytes can fill it in place and callers never see null.
        /// </summary>
        public Message messageTip = new Message();

        public AddFriendByNameResponse()
        {

        }

        public override ushort MessageId()
        {
            return 0x1805;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            // The whole reply body is one Message read from the start of the buffer.
            messageTip.parserBytes(stream);

            return stream.currentPos();
        }
    }

    /// <summary>
    /// Body: a type byte, a one-key flag byte, a short count and that many role ids as longs.
    /// addRoleId keeps count equal to the list size.
    /// </summary>
    public class AddFriendOrBlackRequest : Protocol
    {
        private byte mMessageType;
        private byte mIsOneKey;
        private short count;
        private List<long> roleIdList = new List<long>();

        public AddFriendOrBlackRequest()
        {

        }

        public void addRoleId(long _roleId)
        {
            // count is a short, so past 32767 calls it wraps negative, and toBytes then writes no
            // ids.
            ++count;
            roleIdList.Add(_roleId);
        }

        /// <summary>
        /// Can only set the flag to 1; passing false leaves the current value, which starts at 0.
        /// </summary>
        public void setIsOneKye(bool isOneKye)
        {
            if (isOneKye) mIsOneKey = 0x01;
        }

        public void setMessageType(byte messageType)
        {
            mMessageType = messageType;
        }

        public override ushort MessageId()
        {
            return 0x1806;
        }

        /// <summary>
        /// Example: type 1, one-key off and ids 5 and 9 write 1, 0, 2, 5, 9 in that order.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeByte(mMessageType);
            stream.writeByte(mIsOneKey);
            stream.writeShort(count);
            for (int i = 0; i < count; i++)
            {
                long roleId = roleIdList[i];
                stream.writeLong(roleId);
            }
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    /// <summary>
    /// Reply to AddFriendOrBlackRequest, read as a type byte, a one-key byte and then a Message.
    /// </summary>
    public class AddFriendOrBlackResponse : Protocol
    {
        private byte mMessageType;
        public byte isOnkey;
        public Message messageTip = new Message();

        public AddFriendOrBlackResponse()
        {

        }

        public byte GetMessageType()
        {
            return mMessageType;
        }

        public override ushort MessageId()
        {
            return 0x1807;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            mMessageType = stream.readByte();
            isOnkey = stream.readByte();
            messageTip.parserBytes(stream);

            return stream.currentPos();
        }
    }

    /// <summary>
    /// Removal request: byType is written as given, followed by one role id.
    /// </summary>
    public class RemoveFriendOrBlackRequest : Protocol
    {
        public byte byType;
        public long nRoleId;

        public RemoveFriendOrBlackRequest()
        {

        }

        public override ushort MessageId()
        {
            return 0x1816;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeByte(byType);
            stream.writeLong(nRoleId);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    public class RemoveFriendOrBlackResponse : Protocol
    {
        private byte mMessageType;

        public Message messageTip = new Message();

        public RemoveFriendOrBlackResponse()
        {

        }

        public byte GetMessageType()
        {
            return mMessageType;
        }

        public override ushort MessageId()
        {
            return 0x1817;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        /// <summary>
        /// Reads a type byte, exposed only through GetMessageType, and then a Message.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            mMessageType = stream.readByte();
            messageTip.parserBytes(stream);

            return stream.currentPos();
        }
    }

    /// <summary>
    /// Gift request carrying only the target role id.
    /// </summary>
    public class GiveGiftsRequest : Protocol
    {
        public long nRoleId;

        public GiveGiftsRequest()
        {

        }

        public override ushort MessageId()
        {
            return 0x1808;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeLong(nRoleId);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    public class GiveGiftsResponse : Protocol
    {
        public Message messageTip = new Message();

        public GiveGiftsResponse()
        {

        }

        public override ushort MessageId()
        {
            return 0x1809;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            messageTip.parserBytes(stream);

            return stream.currentPos();
        }
    }

    /// <summary>
    /// Acts on message-board entries: kMessageType goes out as one byte, followed by the one-key
    /// flag, a short count and that many message ids. The type defaults to kHelpFriend.
    /// </summary>
    public class ManageFriendMessageRequest : Protocol
    {
        private kMessageType mMessageType = kMessageType.kHelpFriend;
        private byte mIsOneKey;
        private short messageCount;
        private List<long> messageIdList = new List<long>();

        public ManageFriendMessageRequest()
        {

        }

        public void setMessageType(kMessageType messageType)
        {
            mMessageType = messageType;
        }

        /// <summary>
        /// Keeps messageCount equal to the list size; toBytes writes exactly messageCount ids, with
        /// the same short wrap past 32767.
        /// </summary>
        public void addMessageId(long roleId)
        {
            ++messageCount;
            messageIdList.Add(roleId);
        }

        /// <summary>
        /// Like the one in AddFriendOrBlackRequest, this can only set the flag to 1.
        /// </summary>
        public void setIsOneKye(bool isOneKye)
        {
            if (isOneKye) mIsOneKey = 0x01;
        }

        public override ushort MessageId()
        {
            return 0x1812;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            // The enum is narrowed to a byte, so only its low eight bits reach the wire.
            byte messageType = (byte)mMessageType;
            stream.writeByte(messageType);
            stream.writeByte(mIsOneKey);
            stream.writeShort(messageCount);
            for (int i = 0; i < messageCount; i++)
            {
                long roleId = messageIdList[i];
                stream.writeLong(roleId);
            }
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    public class ManageFriendMessageResponse : Protocol
    {
        public byte messageType;
        public byte isOnKey;

        public byte deleteflag = 1;//deleteflag = 0 成功，deleteflag = 1 留言板里面已经没任何信息可删

        public Message messageTip = new Message();

        public ManageFriendMessageResponse()
        {

        }

        public override ushort MessageId()
        {
            return 0x1813;
        }

        public override byte[] toBytes()
        {
            return null;
        }

        /// <summary>
        /// Reads the type and one-key bytes, then an extra delete-flag byte only when Opt() is
        /// non-zero and the type is 2, and finally a Message. When that byte is not read,
        /// deleteflag keeps its value, which starts at 1. Example: Opt() 1 with type 2 reads three
        /// bytes before the Message, and Opt() 0 reads two.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            messageType = stream.readByte();
            isOnKey = stream.readByte();

            int opt = Opt();
            if (opt != 0)
            {
                // Without braces only the next statement belongs to this if; the Message below is
                // parsed in every case.
                if (messageType == 2)
                deleteflag = stream.readByte();
            }

            messageTip.parserBytes(stream);

            return stream.currentPos();
        }
    }
}
