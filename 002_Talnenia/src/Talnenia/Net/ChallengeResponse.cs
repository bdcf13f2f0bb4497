/*
 * Reply 8483, which has no body when it succeeds. When Success is false, the body is parsed as a
 * Message.
 */
using System;

namespace Talnenia.Net 
{
    /*!
     * 挑战回复 enum = 8483 
     */
    [Serializable]
    public class ChallengeResponse : Talnenia.Net.Protocol
    {
        public Message message;

        public ChallengeResponse()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)8483;
        }

        public override byte[] toBytes()
        {
          	FieldStream fs = new FieldStream();
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) return 0;
		  	FieldStream fs = new FieldStream(bytes, 0);
            // Success must already hold the reply status before this runs, because it decides
            // whether any bytes are read.
            if(Success == false)
            {
                message = new Message();
                message.parserBytes(fs);
            }
          	return fs.currentPos();
        }
    }
}
