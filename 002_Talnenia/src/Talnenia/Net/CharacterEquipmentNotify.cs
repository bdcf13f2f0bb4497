/*
 * Decodes message 4867: a byte count followed by that many item records. Each record is parsed
 * with ItemNetData, and the object its GetItemBaseByType returns is kept in equipDataList. The
 * class only receives: toBytes returns null.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
    public class CharacterEquipmentNotify : Protocol
    {
        public byte equipNum;
        public List<EquipElement> equipList = new List<EquipElement>();
        public List<ItemBaseNetData> equipDataList = new List<ItemBaseNetData>();
        public CharacterEquipmentNotify()
        {
        }
        public override ushort MessageId()
        {
            return 4867;
        }
        public override byte[] toBytes()
        {
            return null;
        }
        /// <summary>
        /// equipList is cleared but stays empty; equipDataList is cleared too, so a second parse
        /// replaces its contents.
        /// </summary>
        public override int parseBytes(Byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            equipList.Clear();
            equipDataList.Clear();
            // Reading starts at index 0 of bytes, and the returned position is measured from
            // there.
            FieldStream fStream = new FieldStream(bytes, 0);
            equipNum = fStream.readByte();
            // equipNum is a byte, so there are at most 255 records. Zero leaves equipDataList
            // empty.
            for (int i = 0; i < equipNum; ++i)
            {
                ItemNetData netData = new ItemNetData();
                netData.parserBytes(fStream);
                equipDataList.Add(netData.GetItemBaseByType());
            }
            
            return fStream.currentPos();
        }
    }
}
