/*
 * Response protocol for monster data. Its body is either a MonsterInfo when Success holds or a
 * single error string otherwise, and toBytes and parseBytes use that same layout.
 */
using System;
namespace Talnenia.Net
{
    [Serializable]
    public class MonsterInfoResponse : Protocol
    {
        
        public string error = null;
        
        public MonsterInfo m_MonsterInfo = new MonsterInfo();
        public MonsterInfoResponse ()
        {
        }
        
        public override ushort MessageId()
        {
            return 0;
        }
        
        public override byte[] toBytes()
        {
            FieldStream tempStream = new FieldStream();
            
            if(Success)
            {
                m_MonsterInfo.toBytes(tempStream);
            }
            else
            {
                tempStream.writeString(error);
            }
            
            return tempStream.toBytes();
        }
        
        /// <summary>
        /// Reads from offset 0, not begin. The branch follows Success as it is when the method
        /// runs. Returns the bytes consumed, or 0 for null input.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;
            
            FieldStream fStream = new FieldStream(bytes, 0);
            
            if(Success)
            {
                m_MonsterInfo.parserBytes(fStream);
            }
            else
            {
                error = fStream.readString();
                DEBUG.NETLogWarning("Error: "+ error);
            }
            
            return fStream.currentPos();
        }
    }
}
