/*
 * Server reply to a synthesis request. messageTips always comes first. On Success a mode byte
 * follows, and only when it equals GemSystem.INLAY do the equipment slot, gem hole and gem id
 * follow. GemSystem hands the whole object to OnRuneSynthesis and OnGemPrompt.
 */
using System;


namespace Talnenia.Net
{
    [Serializable]
    public class GemSynthesisResponse : Protocol
    {
        public Message messageTips = new Message();

        public byte compoundWay = 0;
        public byte equipLoc;
        public byte gemLoc;
        public Int32 gemId = 0;

        public GemSynthesisResponse()
        {

        }

        public override UInt16 MessageId()
        {
            return (UInt16)Talnenia.Net.MessageID.SMSG_GEM_SYNTHESIS_RESPONSE;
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
            if (Success)
            {
                compoundWay = stream.readByte();
                // An upgrade reply stops after the mode byte, leaving equipLoc, gemLoc and gemId
                // at their previous or default values.
                if (compoundWay == GemSystem.INLAY)
                {
                    equipLoc = stream.readByte();
                    gemLoc = stream.readByte();
                    gemId = stream.readInt();
                }
            }
            
            return stream.currentPos();
        }
    }
}
