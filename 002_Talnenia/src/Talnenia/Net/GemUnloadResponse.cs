/*
 * Server reply to an unload request. messageTips is parsed first. The equipment slot and gem hole
 * bytes follow only when Opt() is 0, so this check reads the opt value rather than Success.
 * GemSystem forwards both values, with Success, to OnGem.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GemUnloadResponse : Protocol
    {
        public Message messageTips = new Message();

        public byte equipLoc;
        public byte gemLoc;

        public GemUnloadResponse()
        {
        }

        public override UInt16 MessageId()
        {
            return (UInt16)Talnenia.Net.MessageID.SMSG_GEM_UNLOAD_RESPONSE;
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
            FieldStream stream = new FieldStream(bytes);

            messageTips.parserBytes(stream);

           
            // On any opt other than 0, equipLoc and gemLoc keep their previous values.
            if (Opt() == 0)
            { 
                equipLoc = stream.readByte();
                gemLoc = stream.readByte();
            }
            
            return stream.currentPos();
        }
    }
}
