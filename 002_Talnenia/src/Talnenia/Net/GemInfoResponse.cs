/*
 * Server reply to a gem info request; it is only parsed, never sent. Success picks the layout. On
 * success it reads a byte levelUpNum, a short currentNum, then an item parsed by GoodProp and
 * converted by GetItemBaseByType. On failure it reads a short code, which HerosComAny.ComCode
 * turns into message.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GemInfoResponse : Protocol
    {
        public byte levelUpNum;
        public short currentNum;

        public short messageCode;
        public string message;

        public global::GoodItemBase itemProp;

        public GemInfoResponse()
        {
        }

        public override UInt16 MessageId()
        {
            return (UInt16)Talnenia.Net.MessageID.SMSG_GEM_INFO_RESPONSE;
        }

        public override byte[] toBytes()
        {
            //暂时不用, 因为只是回应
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

            // The fields of the branch not taken keep their previous or default values.
            if (Success)
            {
                levelUpNum = stream.readByte();
                currentNum = stream.readShort();

                global::GoodProp goodProp = new global::GoodProp();
                goodProp.parserBytes(stream);

                itemProp = goodProp.GetItemBaseByType();
            }
            else
            {
                messageCode = stream.readShort();
                message = HerosComAny.ComCode(messageCode);
            }

            return stream.currentPos();
        }
    }
}
