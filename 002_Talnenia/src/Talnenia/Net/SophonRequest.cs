/*
 * Builds the sophon request body: equipLoc, then a count byte, then each property id as an int.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    [System.Serializable]
    public class SophonRequest : Protocol
    {
        public short backpackIndex;
        public byte isEquip;
        public byte equipLoc;
        public List<int> propertyIdList;
        public byte isNeedDiamond;
        public SophonRequest()
        {
        }

        public override ushort MessageId() { return (ushort)ID.eMSG_SOPHON_REQUEST; }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeByte(equipLoc);
            // propertyIdList must not be null, and its count is cast to byte: with 300 ids, n
            // becomes 44 and only the first 44 ids are written, which matches the count that is
            // sent.
            byte n = (byte)propertyIdList.Count;
            fs.writeByte(n);
            for (int i = 0; i < n; i++)
            {
                fs.writeInt(propertyIdList[i]);
            }

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fs = new FieldStream(bytes, 0);
            return fs.currentPos();
        }
    }
}
