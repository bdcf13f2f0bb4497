/*
 * Reply to a challenge-count reset. On success it reads surplusNum and then messageCode; on
 * failure it reads only messageCode. In both cases the code is turned into text with
 * HerosComAny.ComCode.
 */
using System;

namespace Talnenia.Net 
{
    /*!
     * 重置挑战次数回复
     */
    [Serializable]
    public class ResetChallengeResponse : Talnenia.Net.Protocol
    {
        public short surplusNum;

        public short messageCode;

        public string message;

        public ResetChallengeResponse()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)0;
        }

        public override byte[] toBytes()
        {
          	FieldStream fs = new FieldStream();
            // toBytes always writes the success layout, whatever Success holds.
            fs.writeShort(surplusNum);
            fs.writeShort(messageCode);
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) return 0;
		  	FieldStream fs = new FieldStream(bytes, 0);
            // Success decides how many shorts are read: two on success, one on failure.
            if(Success)
            {
                surplusNum = fs.readShort();
                messageCode  = fs.readShort();
                message = HerosComAny.ComCode(messageCode);
            }
            else
            {
                messageCode  = fs.readShort();
                message = HerosComAny.ComCode(messageCode);
            }
          	return fs.currentPos();
        }
    }
}
