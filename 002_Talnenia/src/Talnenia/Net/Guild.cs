/*
 * Defines the guild messages exchanged through the Protocol base. Each request writes its fields
 * into a FieldStream in a fixed order in toBytes, returns a fixed MessageId and parses nothing.
 * Each response or notify writes an empty body and, in parseBytes, reads fields from a new stream
 * at position 0 in the exact order they were sent, returning 0 for a null array or else the stream
 * position after the last read. Most replies branch on Opt() from the base class, reading data or
 * a Message tip per outcome. List replies read a count, clear their list, then parse that many
 * records.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
    /// The body is Type followed by Count; the read side must take them in this same order.
    /// </summary>
    [Serializable]
    public class GuildAddContributeRequest : Protocol
    {
        public byte Type { get; set; }
        public int Count { get; set; }
        public override ushort MessageId() { return 10576; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream(); fs.writeByte(Type);
            fs.writeInt(Count);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }

    /// <summary>
    /// Opt 0 reads the tip and then the remaining count; Opt 1 reads only the tip. Any other Opt
    /// reads nothing, and leftAddCount keeps whatever value it held before.
    /// </summary>
    [Serializable]
    public class GuildAddContributeResponse : Protocol
    {
        public int leftAddCount;
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10577; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt())
            {
                case (byte)0:
                    messageTip.parserBytes(fs);
                    leftAddCount = fs.readInt();
                    break;
                case (byte)1:
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// The body is two strings, Name then Content.
    /// </summary>
    [Serializable]
    public class GuildAnnounceRequest : Protocol
    {
        public string Name { get; set; }
        public string Content { get; set; }
        public override ushort MessageId() { return 10550; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeString(Name);
            fs.writeString(Content);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }
    /// <summary>
    /// On Opt 0 three strings are read in order: content, updater name, update time, the time kept
    /// as the sent string. On Opt 1 only the tip is read, and the three properties keep their
    /// earlier values.
    /// </summary>
    [Serializable]
    public class GuildAnnounceResponse : Protocol
    {
        public string Content { get; set; }
        public string UpdateName { get; set; }
        public string UpdateTime { get; set; }
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10551; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt())
            {
                case (byte)0:
                    Content = fs.readString();
                    UpdateName = fs.readString();
                    UpdateTime = fs.readString();
                    break;
                case (byte)1:
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }


    /// <summary>
    /// The body is empty, so the message id alone identifies this request.
    /// </summary>
    [Serializable]
    public class GuildAppListRequest : Protocol
    {
        public override ushort MessageId() { return 10502; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    } 
    /// <summary>
    /// One applicant record, read field by field in wire order: id, name, level, VIP level,
    /// profession byte, battle value. Its toBytes writes nothing, so the record is only ever
    /// parsed.
    /// </summary>
    [Serializable]
    public class ApplyData : Parserable
    {
        public long roleId;
        public string roleName = string.Empty;
        public short lv;
        public short vipLv;
        public byte prof;
        public int battle;

        public override void parserBytes(FieldStream stream)
        {
            roleId = stream.readLong();
            roleName = stream.readString();
            lv = stream.readShort();
            vipLv = stream.readShort();
            prof = stream.readByte();
            battle = stream.readInt();
        }
        public override void toBytes(FieldStream stream)
        {
        }
    }
    /// <summary>
    /// There is no Opt branch here: two counts are read, then exactly applyCount applicant records
    /// follow.
    /// </summary>
    [Serializable]
    public class GuildAppListResponse : Protocol
    {
        public short memberCount;
        public short applyCount;
        public List<ApplyData> applyDataList = new List<ApplyData>();
        public override ushort MessageId() { return 10503; }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            memberCount = fs.readShort();
            applyCount = fs.readShort();
            applyDataList.Clear();
            // For applyCount 3, three ApplyData read one after another from the same stream, each
            // advancing it. A zero or negative count reads no records and leaves the list empty
            // after Clear.
            for (int i = 0; i < applyCount; ++i)
            {
                ApplyData data = new ApplyData();
                data.parserBytes(fs);
                applyDataList.Add(data);
            }
            return fs.currentPos();
        }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
    }

    /// <summary>
    /// The body is empty; only the message id is sent.
    /// </summary>
    [Serializable]
    public class GuildApplyRejectRequest : Protocol
    {
        public override ushort MessageId() { return 10518; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }

    /// <summary>
    /// Opt 0 carries no body; only Opt 1 reads a tip, so a success returns a position with nothing
    /// consumed.
    /// </summary>
    [Serializable]
    public class GuildApplyRejectResponse : Protocol
    {
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10519; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt()) { 
                case (byte)0:
                    break;
                case (byte)1:   //通用错误
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// The body is the target GuildId alone.
    /// </summary>
    [Serializable]
    public class GuildApplyRequest:Protocol
    {
        public long GuildId { get; set; }
        public override ushort MessageId() { return 10512; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeLong(GuildId);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }

    /// <summary>
    /// resultType and guildId are not reset per parse, so their values carry over from an earlier
    /// message when not read again.
    /// </summary>
    [Serializable]
    public class GuildApplyResponse:Protocol
    {
        public byte resultType = (byte)0;
        public long guildId = 0;
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10513; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt()) { 
                case (byte)0:
                    resultType = fs.readByte();
                    // The guild id is present only when resultType is 2; for any other result the
                    // message ends after the type byte and guildId is left as it was.
                    if (resultType == 2) {
                        guildId = fs.readLong();
                    }
                    break;
                case (byte)1:   //通用错误
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// The body is RoleId followed by RankId.
    /// </summary>
    [Serializable]
    public class GuildAppointRequest : Protocol
    {
        public long RoleId { get; set; }
        public byte RankId { get; set; }
        public override ushort MessageId() { return 10564; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeLong(RoleId);
            fs.writeByte(RankId);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {  return 0; }
    } 
    /// <summary>
    /// Both outcomes parse the same Message layout, so callers can tell them apart only through
    /// Opt().
    /// </summary>
    [Serializable]
    public class GuildAppointResponse : Protocol
    {
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10565; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt()) {
                case (byte)0:   //通用错误
                    messageTip.parserBytes(fs);
                    break;
                case (byte)1:   //任命成功
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// The body is empty; only the message id is sent.
    /// </summary>
    [Serializable]
    public class GuildApproveBatchRequest:Protocol
    {
        public override ushort MessageId() { return 10516; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }

    /// <summary>
    /// On Opt 0 the body has the same layout as GuildAppListResponse: member count, applicant
    /// count, then that many ApplyData. Opt 1 reads only the tip.
    /// </summary>
    [Serializable]
    public class GuildApproveBatchResponse:Protocol
    {
        public short memberCount;
        public short applyCount;
        public List<ApplyData> applyDataList = new List<ApplyData>();
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10517; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt()) {
                case (byte)0:
                    memberCount = fs.readShort();
                    applyCount = fs.readShort();
                    applyDataList.Clear();
                    for (int i = 0; i < applyCount; ++i) { 
                        ApplyData data = new ApplyData();
                        data.parserBytes(fs);
                        applyDataList.Add(data);
                    }
                    break;
                case (byte)1:   //通用错误
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }
    
    /// <summary>
    /// The body is the applicant's RoleId alone.
    /// </summary>
    [Serializable]
    public class GuildApproveRequest : Protocol
    {
        public long RoleId { get; set; }
        public override ushort MessageId() { return 10514; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeLong(RoleId);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }

    /// <summary>
    /// On Opt 0 the approved role's id is read into RoldId; on Opt 1 only the tip is read.
    /// </summary>
    [Serializable]
    public class GuildApproveResponse : Protocol
    {
        public long RoldId { get; set; }
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10515; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt())
            { 
                case (byte)0:
                    RoldId = fs.readLong();
                    break;
                case (byte)1:   //通用错误
                    messageTip.parserBytes(fs);
                    break; 
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// Type defaults to 1, and GuildContriListResponse reads its trailing timeLeft only when the
    /// Type it receives is 1.
    /// </summary>
    [Serializable] 
    public class GuildContriListRequest: Protocol
    {
        public byte Type = 1;
        public override ushort MessageId() { return 10578; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeByte(Type);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    } 
    /// <summary>
    /// Only id, name and donate come from the stream; rank is not on the wire and is set by the
    /// response from the record's position.
    /// </summary>
    public class ContriData : Parserable
    {
        public long roleId;
        public string roleName = string.Empty;
        public int donate;
        public int rank;

        public override void parserBytes(FieldStream stream)
        {
            roleId = stream.readLong();
            roleName = stream.readString();
            donate = stream.readInt();
        }
        public override void toBytes(FieldStream stream)
        {
        }
    } 
    /// <summary>
    /// The Opt 0 layout is Type, record count, the records, myRank, and then timeLeft only for Type
    /// 1.
    /// </summary>
    [Serializable]
    public class GuildContriListResponse : Protocol
    {
        public byte Type { get; set; }
        public short memberCount;
        public short myRank;
        public int timeLeft;
        public List<ContriData> contriDatas = new List<ContriData>();
        public override ushort MessageId() { return 10579; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt()) { 
                case (byte)0:
                    Type = fs.readByte();
                    memberCount = fs.readShort();
                    contriDatas.Clear();
                    // memberCount here counts contribution records, and each record's rank is its
                    // position plus one: for three records, ranks 1, 2 and 3 in the order sent.
                    for (int i = 0; i < memberCount; ++i) {
                        ContriData data = new ContriData();
                        data.parserBytes(fs);
                        data.rank = i + 1;
                        contriDatas.Add(data);
                    }
                    // myRank is read after the last record. With Type 2, for example, the message
                    // ends after myRank and timeLeft keeps its previous value.
                    myRank = fs.readShort();
                    if (Type == 1)
                        timeLeft = fs.readInt();
                    break;
                // Opt 1 reads nothing, leaving every field as it was.
                case (byte)1:
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// The body is two strings, Name then Content.
    /// </summary>
    [Serializable]
    public class GuildCreateRequest : Protocol
    {
        public string Name { get; set; }
        public string Content { get; set; }
        public override ushort MessageId() { return 10504; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeString(Name);
            fs.writeString(Content);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }
    /// <summary>
    /// Both outcomes read a tip with the same layout; Opt() is what tells them apart.
    /// </summary>
    [Serializable]
    public class GuildCreateResponse : Protocol
    {
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10505; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt())
            {
                case (byte)0:
                    messageTip.parserBytes(fs);
                    break;
                case (byte)1:
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// Only Opt 0 carries a tip; Opt 1 reads nothing.
    /// </summary>
    [Serializable]
    public class GuildFireNotify : Protocol
    {
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10597; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt())
            {
                case (byte)0:
                    messageTip.parserBytes(fs);
                    break;
                case (byte)1:
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// The body is the target RoleId alone.
    /// </summary>
    [Serializable]
    public class GuildFireRequest: Protocol
    {
        public long RoleId { get; set; }
        public override ushort MessageId() { return 10560; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeLong(RoleId);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }

    /// <summary>
    /// Both outcomes read a tip, so the result is known only through Opt().
    /// </summary>
    [Serializable]
    public class GuildFireResponse :Protocol
    {
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10561; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt()) { 
                case (byte)0:   //通用错误
                    messageTip.parserBytes(fs);
                    break;
                case (byte)1:   //踢出成功
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// On Opt 0, a GuildId above 0 is followed by rank, donation and total donation. A GuildId of 0
    /// or below ends the message, and the three fields are zeroed rather than read.
    /// </summary>
    [Serializable]
    public class GuildInfoChangeNotify:Protocol
    {
        public long GuildId { get; set; }
        public byte RankId { get; set; }
        public int Donate { get; set; }
        public int AllDonate { get; set; }
        public override ushort MessageId() { return 10535; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt())
            { 
                case (byte)0:
                    GuildId = fs.readLong();
                    if (GuildId > 0)
                    {
                        RankId = fs.readByte();
                        Donate = fs.readInt();
                        AllDonate = fs.readInt();
                    }
                    else {
                        RankId = 0;
                        Donate = 0;
                        AllDonate = 0;
                    }
                    break;
                case (byte)1:   //登录时剔除在公会之外的用户
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    } 
    /// <summary>
    /// Same leading layout as GuildInfoChangeNotify plus a rank-name table. Unlike that notify, a
    /// GuildId of 0 or below leaves RankId, Donate, AllDonate and rankMap at their previous values.
    /// </summary>
    [Serializable]
    public class GuildInfoNotify: Protocol
    {
        public long GuildId { get; set; }
        public byte RankId { get; set; }
        public int Donate { get; set; }
        public int AllDonate { get; set; }
        public ADictionary<int, string> rankMap = new ADictionary<int, string>();
        public override ushort MessageId() { return 10537; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt()) { 
                case (byte)0:
                    GuildId = fs.readLong();
                    if (GuildId > 0)
                    {
                        RankId = fs.readByte();
                        Donate = fs.readInt();
                        AllDonate = fs.readInt();
                        rankMap.Clear();
                        // The entry count is one byte, so at most 255 entries. Each key is read as
                        // a byte widened to int, then its name string follows.
                        byte size = fs.readByte();
                        for (int i = 0; i < size; i++)
                        {
                            int num = fs.readByte();
                            string text = fs.readString();
                            rankMap.Add(num, text);
                        }
                    }
                    break;
                case (byte)1:   //通知客户端不在该公会了
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// The body is the GuildId being accepted.
    /// </summary>
    [Serializable]
    public class GuildAcceptRequest : Protocol
    {
        public long GuildId { get; set; }
        public override ushort MessageId() { return 10530; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeLong(GuildId);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }

    /// <summary>
    /// Opt 0 carries no body; only Opt 1 reads a tip.
    /// </summary>
    [Serializable]
    public class GuildAcceptResponse : Protocol
    {
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10531; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt()) { 
                case (byte)0:
                    break;
                case (byte)1:   //通用错误
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// On Opt 0 the guild id comes before the tip, so swapping these reads would misparse both; Opt
    /// 1 reads nothing.
    /// </summary>
    [Serializable]
    public class GuildInviteNotify:Protocol
    {
        public Message messageTip = new Message();
        public long GuildID { get; set; }
        public override ushort MessageId() { return 10529; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt())
            {
                case (byte)0:
                    GuildID = fs.readLong();
                    messageTip.parserBytes(fs);
                    break;
                case (byte)1:
                    break; 
                default: break;
            }
            return fs.currentPos();
        }
    }
    /// <summary>
    /// The body is the invited RoleID alone.
    /// </summary>
    [Serializable]
    public class GuildInviteRequest:Protocol
    {
        public long RoleID { get; set; }
        public override ushort MessageId() { return 10520; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeLong(RoleID);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }

    /// <summary>
    /// Both outcomes read a tip with the same layout.
    /// </summary>
    [Serializable]
    public class GuildInviteResponse:Protocol
    {
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10521; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt()) { 
                case (byte)0:   //通知
                    messageTip.parserBytes(fs);
                    break;
                case (byte)1:
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// The body is empty; only the message id is sent.
    /// </summary>
    [Serializable]
    public class GuildListRequest : Protocol
    {
        public override ushort MessageId() { return 10496; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }

    /// <summary>
    /// One guild summary, read in wire order from id through appflag. The initial appflag of 0 is
    /// always overwritten by the parse.
    /// </summary>
    [Serializable]
    public class GuildData : Parserable
    {
        public long id;
        public string name;
        public short level;
        public string notice;
        public short curCount;
        public byte auditFlag;
        public int needLv;
        public int needBattle;
        public byte appflag = (byte)0;

        public GuildData() { }

        public override void parserBytes(FieldStream stream)
        {
            id = stream.readLong();
            name = stream.readString();
            level = stream.readShort();
            notice = stream.readString();
            curCount = stream.readShort();
            auditFlag = stream.readByte();
            needLv = stream.readInt();
            needBattle = stream.readInt();
            appflag = stream.readByte();
        }
        public override void toBytes(FieldStream stream)
        {
        }
    }

    /// <summary>
    /// There is no Opt branch: flag, guild count, that many GuildData, then a trailing timeleft.
    /// </summary>
    public class GuildListResponse : Protocol
    {
        public byte flag;
        public short guildCount;
        public List<GuildData> guildList = new List<GuildData>();
        public int timeleft;

        public GuildListResponse()
        {
            flag = 0;
            guildCount = 0;
        }

        public override ushort MessageId() { return 10497; }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            flag = fs.readByte();
            guildCount = fs.readShort();
            guildList.Clear();
            // With guildCount 2 the reads go flag, count, two GuildData, then timeleft. A count
            // that does not match the records misaligns every later read, timeleft included.
            for (int i = 0; i < guildCount; ++i)
            {
                GuildData data = new GuildData();
                data.parserBytes(fs);
                guildList.Add(data);
            }
            timeleft = fs.readInt();
            return fs.currentPos();
        }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
    }
    /// <summary>
    /// The body is Type, Topic, then Content.
    /// </summary>
    [Serializable]
    public class GuildMailRequest : Protocol
    {
        public byte Type { get; set; }
        public string Topic { get; set; }
        public string Content { get; set; }
        public override ushort MessageId() { return 10580; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeByte(Type);
            fs.writeString(Topic);
            fs.writeString(Content);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }
    /// <summary>
    /// Both outcomes read a tip with the same layout.
    /// </summary>
    [Serializable]
    public class GuildMailResponse : Protocol
    {
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10581; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt()) {
                case (byte)0:
                    messageTip.parserBytes(fs);
                    break;
                case (byte)1:   //错误信息
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }

    /// <summary>
    /// The body is empty; only the message id is sent.
    /// </summary>
    [Serializable]
    class GuildMemberListRequest : Protocol
    {
        public override ushort MessageId() { return 10500; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }

    /// <summary>
    /// One member record read in wire order. byProf starts at 1 but is replaced by the parsed
    /// value.
    /// </summary>
    public class GuildMemberEntity : Parserable
    {
        public long roleId;
        public string roleName;
        public byte rankId;
        public byte byProf = 1;
        public short level;
        public short vipLevel;
        public int battle;
        public int allDonate;
        public long offlineTime;

        public override void parserBytes(FieldStream stream)
        {
            roleId = stream.readLong();
            roleName = stream.readString();
            rankId = stream.readByte();
            byProf = stream.readByte();
            level = stream.readShort();
            vipLevel = stream.readShort();
            battle = stream.readInt();
            allDonate = stream.readInt();
            offlineTime = stream.readLong();
        }
        public override void toBytes(FieldStream stream)
        {
        }
    }

    /// <summary>
    /// Each parse fills memberList in wire order and memberMap grouped by rank id, and both hold
    /// the same entity objects.
    /// </summary>
    [Serializable]
    public class GuildMemberListResponse : Protocol
    {
        public short memberCount;
        public List<GuildMemberEntity> memberList = new List<GuildMemberEntity>();
        public ADictionary<int, List<GuildMemberEntity>> memberMap = new ADictionary<int, List<GuildMemberEntity>>();

        public override ushort MessageId() { return 10501; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            memberCount = fs.readShort();
            memberList.Clear();
            memberMap.Clear();

            // memberList and memberMap are cleared first, so each parse holds only this message's
            // members.
            for (int i = 0; i < memberCount; ++i)
            {
                GuildMemberEntity entity = new GuildMemberEntity();
                entity.parserBytes(fs);
                // Members with ranks 1, 3, 1 (a, b, c) give memberMap {1: [a, c], 3: [b]} and
                // memberList [a, b, c]; a rank's first member creates its list.
                int rankID = entity.rankId;
                if (memberMap.ContainsKey(rankID))
                {
                    List<GuildMemberEntity> newList = memberMap[rankID];
                    newList.Add(entity);
                }
                else
                {
                    List<GuildMemberEntity> newList = new List<GuildMemberEntity>();
                    newList.Add(entity);
                    memberMap.Add(rankID, newList);
                }

                memberList.Add(entity);
            }
            return fs.currentPos();
        }
    }
    /// <summary>
    /// The body is the new GuildName string.
    /// </summary>
    [Serializable]
    public class GuildNameChangeRequest : Protocol
    {
        public string GuildName { get; set; }
        public override ushort MessageId() { return 10548; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeString(GuildName);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }
    /// <summary>
    /// Both outcomes read a tip with the same layout; Opt() distinguishes them.
    /// </summary>
    [Serializable]
    public class GuildNameChangeResponse : Protocol
    {
        public Message messageTip = new Message();
        public override ushort MessageId() { return 10549; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
                return 0;
            FieldStream fs = new FieldStream(bytes, 0);
            switch (Opt())
            {
                case (byte)0:
                    messageTip.parserBytes(fs);
                    break;
                case (byte)1:
                    messageTip.parserBytes(fs);
                    break;
                default: break;
            }
            return fs.currentPos();
        }
    }
    /// <summary>
    /// The body is the GuildName string to be checked.
    /// </summary>
    [Serializable]
    public class GuildNameVerifyRequest : Protocol
    {
        public string GuildName { get; set; }
        public override ushort MessageId() { return 10532; }
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeString(GuildName);
            return fs.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin) { return 0; }
    }
}
