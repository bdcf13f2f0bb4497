/*
 * Decodes the sophon reply. messageTips is always read first; then, only when Opt() is 0, a count
 * byte is read, followed by that many id and status pairs.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    [System.Serializable]
    public class SophonResponse : Protocol
    {
        public string message;
        private short msg;
        public Message messageTips = new Message();
        private byte sophonedNum;
        public List<SophonProperty> sophonedPropertyList;
        public List<int> propertyIdList = new List<int>();
        public List<byte> propertyStatus = new List<byte>();
        public SophonCondition sophonCondition = new SophonCondition();
        public SophonResponse()
        {
            Clear();
        }

        public void Clear()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)ID.eMSG_SOPHON_RESPONSE;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fs = new FieldStream(bytes, 0);
            // Reading the message before the opt check keeps it available for every outcome.
            messageTips.parserBytes(fs);
            if (Opt() == 0)
            {
                sophonedNum = fs.readByte();
                for (byte i = 0; i < sophonedNum; i++)
                {
                    // Each id and its status byte are added together, so entry i of propertyIdList
                    // pairs with entry i of propertyStatus.
                    propertyIdList.Add(fs.readInt());
                    propertyStatus.Add(fs.readByte());
                }
            }
            return fs.currentPos();
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
    }
}
