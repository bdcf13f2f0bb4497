/*
 * Carries a single int id. toBytes writes it, and parseBytes reads it back from the start of the
 * buffer. MessageId reports 0.
 */
using System;

namespace Talnenia.Net 
{
    /*!
     * 重置挑战次数
     */
    [Serializable]
    public class ResetChallengeRequest : Talnenia.Net.Protocol
    {
        /// <summary>
        /// The only field that is serialized.
        /// </summary>
        public int id;

        public ResetChallengeRequest()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)0;
        }

        public override byte[] toBytes()
        {
          	FieldStream fs = new FieldStream();
            fs.writeInt(id);
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) return 0;
		  	FieldStream fs = new FieldStream(bytes, 0);
            id = fs.readInt();
          	return fs.currentPos();
        }
    }
}
