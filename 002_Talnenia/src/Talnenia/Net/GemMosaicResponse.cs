/*
 * Server reply to an inlay request. messageTips is always parsed first. The equipment slot, gem
 * hole and gem id follow only on Success, so after a failure these fields keep their defaults of
 * 0. GemSystem passes all of them to OnGem.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GemMosaicResponse : Protocol
    {
        public Message messageTips = new Message();   //信息
        public byte equipLoc = 0;       //装备孔
        public byte gemLoc = 0;         //宝石孔
        public Int32 gemId = 0;         //宝石

        public GemMosaicResponse()
        {
        }

        public override UInt16 MessageId()
        {
            return (UInt16)Talnenia.Net.MessageID.SMSG_GEM_MOSAIC_RESPONSE;
        }

        /// <summary>
        /// Writes an empty payload; the reply is only parsed.
        /// </summary>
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
            FieldStream stream = new FieldStream(bytes);

            messageTips.parserBytes(stream);

            if (Success)
            {
                equipLoc = stream.readByte();
                gemLoc = stream.readByte();
                gemId = stream.readInt();
            }
            return stream.currentPos();
        }
    }
}
