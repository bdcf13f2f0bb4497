/*
 * Message pair for the surplus-card exchange. SurplusCardRequest (id 9496) carries no payload.
 * SurplusCardResponse (id 9497) decodes a byte count followed by that many ItemInfo records, and
 * BattleResultSystem passes it on only when IsDevil is set.
 */
using System.Collections.Generic;
using Talnenia.Net;

    public class SurplusCardRequest : Protocol
    {
        public SurplusCardRequest()
        {
        }

        /// <summary>
        /// Id of the outgoing request; its reply uses 9497.
        /// </summary>
        public override ushort MessageId()
        {
            return 9496;
        }

        /// <summary>
        /// The request has no fields, so an empty stream is sent.
        /// </summary>
        override public byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        /// <summary>
        /// Never decoded on the client, so it consumes nothing and returns 0.
        /// </summary>
        override public int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    public class SurplusCardResponse : Protocol
    {
        public List<ItemInfo> itemList = new List<ItemInfo>();
        public SurplusCardResponse()
        {
        }

        public override ushort MessageId()
        {
            return 9497;
        }

        override public byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        /// <summary>
        /// Returns the bytes consumed, or 0 for null input. The byte count caps the list at 255
        /// items.
        /// </summary>
        override public int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fs = new FieldStream(bytes);
            byte count = fs.readByte();
            for(int i = 0;i<count;i++)
            {
                ItemInfo info = new ItemInfo();
                info.parserBytes(fs);
                itemList.Add(info);
            }

            return fs.currentPos();
        }
    }
