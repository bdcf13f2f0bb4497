/*
 * Carries message 4865: two shorts, packNum and factNum, then factNum PackItem records. parseBytes
 * rebuilds packItemLsit from the bytes. toBytes writes the two shorts and then asks each of the
 * first factNum list entries to write itself.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
    public class CharacterInventoryNotify : Protocol
    {
        public short packNum;
        public short factNum;

        public List<PackItem> packItemLsit = new List<PackItem>();
        public List<PackElement> packList = new List<PackElement>();
        public CharacterInventoryNotify()
        {
        }
        public override ushort MessageId()
        {
            return 4865;
        }
        public override byte[] toBytes()
        {
            FieldStream fStream = new FieldStream();
            fStream.writeShort(packNum);
            fStream.writeShort(factNum);
            // packItemLsit must hold at least factNum entries, or the indexing throws.
            // PackItem.toBytes writes nothing, so the output holds just the two counts.
            for (int i = 0; i < factNum; ++i)
            {
                packItemLsit[i].toBytes(fStream);
            }
            return fStream.toBytes();
        }
        public override int parseBytes(Byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            // packList is cleared but never filled; packItemLsit, which receives the items, is
            // cleared as well.
            packList.Clear();
            packItemLsit.Clear();
            FieldStream fStream = new FieldStream(bytes, 0);
            
            packNum = fStream.readShort();
            factNum = fStream.readShort();
            // Only factNum controls the loop. packNum is stored but not used while parsing, and a
            // zero or negative factNum reads no items.
            for (int i = 0; i < factNum; ++i)
            {
                PackItem item = new PackItem();
                item.parserBytes(fStream);
                packItemLsit.Add(item);
            }

            return fStream.currentPos();
        }
    }
}
