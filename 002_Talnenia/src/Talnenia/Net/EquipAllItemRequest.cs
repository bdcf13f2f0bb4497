/*
 * Builds message 4934 from indexList: a count byte followed by one short per index. parseBytes
 * reads nothing and returns 0.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class EquipAllItemRequest : Protocol
    {
        public short[] indexList;
        public EquipAllItemRequest()
        {

        }

        public override ushort MessageId()
        {
            return 4934;
        }

        public override byte[] toBytes()
        {
            FieldStream fStream = new FieldStream();
            // A null or empty indexList gives an empty payload with no count byte at all.
            if (null != indexList && 0 < indexList.Length)
            {
                int indexCount = indexList.Length;
                // The count is cast to byte, so it matches the number of shorts written only for
                // up to 255 indices.
                fStream.writeByte((byte)indexCount);
                for (int i = 0; i < indexCount; i++)
                {
                    fStream.writeShort(indexList[i]);
                }
            }
            return fStream.toBytes();
        }

        public override int parseBytes(Byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
