/*
 * Outgoing message 8482, which carries a replica id followed by grade and exit bytes, written in
 * that order. parseBytes reads back only id, from the start of the buffer.
 */
using System;

namespace Talnenia.Net 
{
    /*!
     * 挑战 enum = 8482
     */
    [Serializable]
    public class ChallengeRequest : Talnenia.Net.Protocol
    {
        public int id;

        /*!
         *  select 0
         */
        public byte grade;

        public byte exit;

        public ChallengeRequest()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)8482;
        }

        public override byte[] toBytes()
        {
          	// The field order must match what the receiver reads: int id, then byte grade, then
          	// byte exit.
          	FieldStream fs = new FieldStream();
            fs.writeInt(id);
            fs.writeByte(grade);
            fs.writeByte(exit);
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
