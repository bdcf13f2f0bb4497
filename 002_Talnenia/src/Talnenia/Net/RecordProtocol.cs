/*
 * Wire formats for the record messages, read and written with FieldStream. Each class returns its
 * message id: 10038 and 10039 for info, 10048 and 10049 for share, and 10041 for detail. Requests
 * write their fields in a fixed order, and responses read fields in the order the server sends
 * them, returning the stream position after parsing. Numeric error codes are turned into text
 * through HerosComAny.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
    /// On success the order is player id, report id, report length, the report bytes and a state
    /// byte. On failure only a short error code is sent.
    /// </summary>
    [Serializable]
    public class RecordDetailResponse : Protocol
    {
        public long playerId;
        public long reportId;
        public int reportCount;
        public byte[] report;
        public byte state;
        public string Message;
        public short MessageCode;

        public override ushort MessageId()
        {
            return 10041;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            if (Success)
            {
                playerId = stream.readLong();
                reportId = stream.readLong();
                reportCount = stream.readInt();
                // With a length of zero or less, report stays null.
                if (reportCount > 0)
                {
                    report = new byte[reportCount];
                    for (int i = 0; i < reportCount; i++)
                    {
                        report[i] = stream.readByte();
                    }
                }
                state = stream.readByte();
            }
            else
            {
                MessageCode = stream.readShort();
                this.Message = HerosComAny.ComCode(MessageCode);
            }
            // Returns the stream position after the fields read in either branch.
            return stream.currentPos();
        }
    }

    [Serializable]
    public class RecordInfoRequest : Protocol
    {
        public override ushort MessageId()
        {
            return 10038;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            // The request has no payload, so parsing reads nothing.
            FieldStream stream = new FieldStream(bytes, 0);
            return stream.currentPos();
        }
    }

    [Serializable]
    public class RecordInfo : Parserable
    {
        public long id;
        public string time;
        public string name;
        public int killNum;
        public int dieNum;
        public byte result;
        public byte isMvp;

        /// <summary>
        /// Fields must be read in this order: id, time, name, kill and death counts, then result
        /// and MVP flags as bytes.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            id = stream.readLong();
            time = stream.readString();
            name = stream.readString();
            killNum = stream.readInt();
            dieNum = stream.readInt();
            result = stream.readByte();
            isMvp = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {
        }
    }

    [Serializable]
    public class RecordInfoResponse : Protocol
    {
        public int pvpNum;
        public int totalTime;
        public int winNum;
        public long hurt;
        public int killPlayer;
        public int die;
        public int killNpc;
        public int destroyBuilds;
        public int killArmys;
        public int oneNum;
        public int threeNum;
        public int fieldNum;
        public byte fightNum;
        /// <summary>
        /// New entries are appended, so parsing the same instance twice makes the list longer.
        /// </summary>
        public List<RecordInfo> recordInfoList = new List<RecordInfo>();

        public override ushort MessageId()
        {
            return 10039;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            pvpNum = stream.readInt();
            totalTime = stream.readInt();
            winNum = stream.readInt();
            hurt = stream.readLong();
            killPlayer = stream.readInt();
            die = stream.readInt();
            killNpc = stream.readInt();
            destroyBuilds = stream.readInt();
            killArmys = stream.readInt();
            oneNum = stream.readInt();
            threeNum = stream.readInt();
            fieldNum = stream.readInt();
            // The count is a byte, so the list holds at most 255 entries.
            fightNum = stream.readByte();
            for (int i = 0; i < fightNum; i++)
            {
                RecordInfo info = new RecordInfo();
                info.parserBytes(stream);
                recordInfoList.Add(info);
            }
            return stream.currentPos();
        }
    }

    [Serializable]
    public class RecordShareRequest : Protocol
    {
        public long playerId;
        public long reportId;

        public override ushort MessageId()
        {
            return 10048;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            // The player id is written before the report id; the server reads them in that order.
            stream.writeLong(playerId);
            stream.writeLong(reportId);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            return stream.currentPos();
        }
    }

    [Serializable]
    public class RecordShareResponse : Protocol
    {
        public short messageCode;
        public byte paramCount;
        public string[] param;
        public string message;

        public override ushort MessageId()
        {
            return 10049;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            messageCode = stream.readShort();
            paramCount = stream.readByte();
            // With a count of zero this is an empty array, not null.
            param = new string[paramCount];
            for (int i = 0; i < paramCount; i++)
            {
                param[i] = stream.readString();
            }
            // Without parameters the message comes from the code alone; otherwise the parameters
            // are combined into the text for that code.
            if (paramCount == 0)
            {
                message = HerosComAny.ComCode(messageCode);
            }
            else
            {
                message = HerosComAny.ComCodeAppendParamArray(messageCode, param);
            }
            return stream.currentPos();
        }
    }
}
