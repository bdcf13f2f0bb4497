/*
 * Carries message 39313. Its body is one EnhanceInfo record, present only when the inherited
 * Success flag is true.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class EquipEnhanceInfoResponse : Protocol
    {
        public EnhanceInfo m_EnhanceInfo = new EnhanceInfo();
        public EquipEnhanceInfoResponse()
        {
        }
        public override ushort MessageId()
        {
            return 39313;
        }
        public override byte[] toBytes()
        {
            FieldStream fStream = new FieldStream();
            if(Success)
            {
                m_EnhanceInfo.toBytes(fStream);
            }
            return fStream.toBytes();
        }
        public override int parseBytes(Byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fStream = new FieldStream(bytes, 0);
            // Success is tested before any byte is read, so its value must be settled before
            // parseBytes runs. When it is false, nothing is consumed and the start position is
            // returned.
            if (Success)
            {
                m_EnhanceInfo.parserBytes(fStream);
            }
            return fStream.currentPos();
        }
    }
}
