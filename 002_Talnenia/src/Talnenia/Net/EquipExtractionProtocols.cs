/*
 * Defines the wire format of the equipment extraction exchange. There are two requests with ids
 * 4962 and 4964 and two responses with ids 4963 and 4965. The requests write an empty FieldStream,
 * so they carry no body. The responses read their fields in a fixed order from a FieldStream
 * starting at offset 0 and return the stream position as the number of bytes consumed. Both
 * responses share a coin list layout. It starts with a count byte. Each entry then holds a type
 * byte, a short text code, a parameter count byte and that many strings.
 * HerosComAny.ComCodeAppendParamArray merges each code and its parameters into display text.
 */
using System;

namespace Talnenia.Net
{
    public class EquipExtractionCoinRequest : Protocol
    {
        public EquipExtractionCoinRequest()
        {
        }

        public override ushort MessageId()
        {
            return 4964;
        }

        /// <summary>
        /// Nothing is written, so the request is just its message id.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        /// <summary>
        /// A null buffer reports zero bytes consumed and leaves the fields at their defaults.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            // With no body, the position right after construction is the consumed length.
            FieldStream stream = new FieldStream(bytes, 0);
            return stream.currentPos();
        }
    }

    [Serializable]
    public class EquipExtractionCoinResponse : Protocol
    {
        public string message;
        public global::GoodItemBase itemData;
        public int freeTime;
        public int moneyNum;
        public byte[] coinType;
        public string[] coinText;

        public EquipExtractionCoinResponse()
        {
        }

        public override ushort MessageId()
        {
            return 4965;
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
            // Success selects between two layouts: item and coin data, or an error code with
            // parameters.
            if (Success)
            {
                global::GoodProp prop = new global::GoodProp();
                // The prop reads its own fields from the shared stream and advances it, so
                // freeTime is read from the bytes that follow the item.
                prop.parserBytes(stream);
                itemData = prop.GetItemBaseByType();
                freeTime = stream.readInt();
                moneyNum = stream.readInt();
                // The count is one byte, so the list holds at most 255 entries, and coinType[i]
                // and coinText[i] describe the same entry. Example: count 2 leads to two blocks,
                // each with a type byte, a code short, a parameter count byte and its strings.
                byte coinCount = stream.readByte();
                coinText = new string[coinCount];
                coinType = new byte[coinCount];
                for (byte i = 0; i < coinCount; i++)
                {
                    coinType[i] = stream.readByte();
                    short code = stream.readShort();
                    byte paramCount = stream.readByte();
                    string[] paramList = new string[paramCount];
                    for (byte j = 0; j < paramCount; j++)
                    {
                        paramList[j] = stream.readString();
                    }
                    coinText[i] = HerosComAny.ComCodeAppendParamArray(code, paramList);
                }
            }
            else
            {
                // On failure the body is a code plus parameter strings, turned into the message
                // shown by EquipExtractionSystem.
                short errorCode = stream.readShort();
                byte paramCount = stream.readByte();
                string[] paramList = new string[paramCount];
                for (byte i = 0; i < paramCount; i++)
                {
                    paramList[i] = stream.readString();
                }
                message = HerosComAny.ComCodeAppendParamArray(errorCode, paramList);
            }
            return stream.currentPos();
        }
    }

    public class EquipExtractionInfoRequest : Protocol
    {
        public EquipExtractionInfoRequest()
        {
        }

        public override ushort MessageId()
        {
            return 4962;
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
            return stream.currentPos();
        }
    }

    [Serializable]
    public class EquipExtractionInfoResponse : Protocol
    {
        public int goldNum;
        public int minLv;
        public int maxLv;
        public int freeTime;
        public int moneyNum;
        public byte[] coinType;
        public string[] coinText;

        public EquipExtractionInfoResponse()
        {
        }

        public override ushort MessageId()
        {
            return 4963;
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
            // The read order must match the sender's byte layout exactly; a shifted field misreads
            // everything after it.
            goldNum = stream.readInt();
            minLv = stream.readInt();
            maxLv = stream.readInt();
            freeTime = stream.readInt();
            moneyNum = stream.readInt();
            // Same coin list layout as in EquipExtractionCoinResponse, with coinType and coinText
            // filled in step.
            byte coinCount = stream.readByte();
            coinText = new string[coinCount];
            coinType = new byte[coinCount];
            for (byte i = 0; i < coinCount; i++)
            {
                coinType[i] = stream.readByte();
                short code = stream.readShort();
                byte paramCount = stream.readByte();
                string[] paramList = new string[paramCount];
                for (byte j = 0; j < paramCount; j++)
                {
                    paramList[j] = stream.readString();
                }
                coinText[i] = HerosComAny.ComCodeAppendParamArray(code, paramList);
            }
            return stream.currentPos();
        }
    }
}
