/*
 * Reply read from bytes. A Message block comes first; only when header.option is 0 do the slot,
 * the new quality and a count byte follow, then that many ints appended to serialList.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
using CommonLang;

namespace Talnenia.Net
{
    /// <summary>
    /// 装备进阶服务器反馈
    /// </summary>
    [Serializable]
    public class EquipPromoteResponse : Protocol
    {
        public byte equipLoc;
        public byte equipQuality;
        public byte baptizePropertyNum;
        public Message messageTips = new Message();
        public List<int> serialList = new List<int>();

        public EquipPromoteResponse()
        {
            Clear();
        }

        public void Clear()
        {

        }

        public override ushort MessageId()
        {
            return 4921;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            FieldStream stream = new FieldStream(bytes, 0);

            messageTips.parserBytes(stream);
            // A nonzero option skips the payload, so equipLoc, equipQuality and serialList keep
            // their earlier values.
            if (header.option == (byte)0)
            {
                equipLoc = stream.readByte();
                equipQuality = stream.readByte();
                baptizePropertyNum = stream.readByte();
                // baptizePropertyNum is a byte, so at most 255 ints are read here.
                for (int i = 0; i < baptizePropertyNum; i++)
                {
                    serialList.Add(stream.readInt());
                }
            }
            return stream.currentPos();
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }
    }
}
