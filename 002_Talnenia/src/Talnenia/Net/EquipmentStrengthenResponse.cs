/*
 * Reply read from bytes. The Message block is always parsed first; only when header.option is 0 do
 * the slot byte and the int strengthen level follow. Otherwise both fields keep their earlier
 * values.
 */
using System;
using Talnenia.Net;
using CommonLang;

namespace Talnenia.Net
{
    [Serializable]
    public class EquipmentStrengthenResponse : Protocol
    {
        public byte equipLoc;
        /// <summary>
        /// 装备的强化等级
        /// </summary>
        public int strenLvl;
        /// <summary>
        /// 注意：强化不会全部成功，各种概率的
        /// </summary>
        public Message messageTips = new Message();

        public EquipmentStrengthenResponse()
        {
            Clear();
        }

        public void Clear()
        {

        }

        public override ushort MessageId()
        {
            return 4913;
        }

        /// <summary>
        /// 从二进制流读取，
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="begin"></param>
        /// <returns></returns>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            FieldStream stream_ = new FieldStream(bytes , 0);
            messageTips.parserBytes(stream_);
            if (header.option == (byte)0)
            {
                equipLoc = stream_.readByte();
                strenLvl = stream_.readInt();
            }

            return stream_.currentPos();
        }

        /// <summary>
        /// Returns the bytes of an empty FieldStream; no field is written.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream stream_ = new FieldStream();
            return stream_.toBytes();
        }
    }
}
