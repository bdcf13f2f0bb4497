/*
 * Carries message 4873: a cover count byte followed by that many item records. parseBytes turns
 * each record into an ItemBaseNetData through ItemNetData.GetItemBaseByType and stores it in
 * mEquipDataList.
 */
using System;
using System.Collections.Generic;

#region EquipChangeNotify
namespace Talnenia.Net
{
	[Serializable]
    public class EquipChangeNotify : Protocol
    {
        public byte coverCount;
        public List<EquipChangeElement> m_EquipCoverItemList = new List<EquipChangeElement>();
        public List<ItemBaseNetData> mEquipDataList = new List<ItemBaseNetData>();
        public EquipChangeNotify()
        {
        }
        public override ushort MessageId()
        {
            return 4873;
        }
        public override byte[] toBytes()
        {
            // Writes the count, then asks each of the first coverCount EquipChangeElement entries
            // to write itself. EquipChangeElement.toBytes is empty, so those entries add no bytes.
            // The list must hold at least coverCount entries.
            FieldStream fStream = new FieldStream();
            fStream.writeByte(coverCount);
            for (int i = 0; i < coverCount; ++i)
            {
                m_EquipCoverItemList[i].toBytes(fStream);
            }
            return fStream.toBytes();
        }
        public override int parseBytes(Byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            // Both lists are cleared, but parsing fills only mEquipDataList.
            m_EquipCoverItemList.Clear();
            mEquipDataList.Clear();
            FieldStream fStream = new FieldStream(bytes, 0);
            coverCount = fStream.readByte();
            for (int i = 0; i < coverCount; ++i)
            {
                ItemNetData netData = new ItemNetData();
                netData.parserBytes(fStream);
                mEquipDataList.Add(netData.GetItemBaseByType());
            }

            return fStream.currentPos();
        }
    }
}//end of package
#endregion
