/*
 * Decodes the sophon replace reply, reading the body only when Opt() is 0: a count byte, that many
 * SophonProperty records, then the SophonCondition.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    [System.Serializable]
    public class SophonReplaceResponse : Protocol
    {
        public byte sophonNum;
        public List<SophonProperty> sophonPropertyList;
        public SophonCondition sophonCondition = new SophonCondition();
        public SophonReplaceResponse()
        {
            Clear();
        }

        public void Clear()
        {
        }

        public override ushort MessageId() { return (ushort)ID.eMSG_SOPHON_CHANGE_RESPONSE; }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fs = new FieldStream(bytes, 0);
            // Opt must already be set when parseBytes runs; for any other value nothing is read,
            // sophonPropertyList stays null and the condition keeps its default fields.
            if(Opt() == 0)
            {
                sophonPropertyList = new List<SophonProperty>();
                sophonNum = fs.readByte();
                for (byte i = 0; i < sophonNum; i++)
                {
                    SophonProperty p = new SophonProperty();
                    p.parserBytes(fs);
                    sophonPropertyList.Add(p);
                }
                sophonCondition.parserBytes(fs);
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
