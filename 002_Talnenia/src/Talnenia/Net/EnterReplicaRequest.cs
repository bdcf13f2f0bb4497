/*
 * Message 8484 with no fields. toBytes produces an empty stream, and parseBytes consumes nothing
 * and returns the stream's starting position.
 */
using System;

namespace Talnenia.Net 
{
    /*!
     * 进入副本请求 enum = 8484
     */
    [Serializable]
    public class EnterReplicaRequest : Talnenia.Net.Protocol
    {
        public EnterReplicaRequest()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)8484;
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
          	return fs.currentPos();
        }
    }
}
