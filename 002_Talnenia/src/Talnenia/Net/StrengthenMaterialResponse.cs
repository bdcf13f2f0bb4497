/*
 * Reply whose body depends on header.option. A nonzero option is stored in failure, and a short
 * code is read and passed to HerosComAny.ComCode to fill message. Zero reads a GoodProp and turns
 * it into itemProp through GetItemBaseByType.
 */
using System;
using Talnenia.Net;
using CommonLang;

namespace Talnenia.Net
{
    [Serializable]
    public class StrengthenMaterialResponse : Protocol
    {
        public GoodItemBase itemProp = null;
        /// <summary>
        /// 失败的信息
        /// </summary>
        public string message;
        /// <summary>
        /// 失败的原因
        /// </summary>
        public int failure;
        /// <summary>
        /// Holds the last short code read. toBytes writes it out, so it stays 0 until a failure
        /// reply has been parsed.
        /// </summary>
        short msg = 0;

        public StrengthenMaterialResponse()
        {
            Clear();
        }

        public void Clear()
        {

        }

        public override ushort MessageId()
        {
            return 0x1333;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream_ = new FieldStream(bytes, 0);
            if (header.option != 0)
            {
                failure = (Int32)header.option;
                msg = stream_.readShort();
                message = HerosComAny.ComCode(msg);
            }
            else
            {
                // On success only itemProp is set; message and failure keep their previous values.
                GoodProp propReward = new GoodProp();
                propReward.parserBytes(stream_);
                itemProp = propReward.GetItemBaseByType();
            }

            return stream_.currentPos();
        }

        public override byte[] toBytes()
        {
            FieldStream stream_ = new FieldStream();
            stream_.writeShort(msg);
            return stream_.toBytes();
        }
    }
}
