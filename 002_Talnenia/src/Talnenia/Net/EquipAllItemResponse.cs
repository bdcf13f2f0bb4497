/*
 * Decodes message 4935: a leading count byte, then that many entries. Each entry is read inline as
 * equipLoc byte, packIndex short and combatEffect int into a SubEquipResponse. toBytes returns an
 * empty payload.
 */
using System;
using System.Collections.Generic;

#region 返回一键装备成功
namespace Talnenia.Net
{
    public class EquipAllItemResponse:Protocol
    {
        public List<SubEquipResponse> equipList;

        public EquipAllItemResponse()
        { }

        public override ushort MessageId()
        {
            return 4935;
        }

        public override byte[] toBytes()
        {
            FieldStream fStream = new FieldStream();
            return fStream.toBytes();
        }

        public override int parseBytes(Byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fStream = new FieldStream(bytes, 0);
            byte count = fStream.readByte();
            // A new list replaces equipList on every parse, so entries never carry over between
            // calls. With a zero count the list stays empty.
            equipList = new List<SubEquipResponse>();
            SubEquipResponse itemInfo = null;
            for (int i = 0; i < count; i++)
            {
                itemInfo = new SubEquipResponse();

                itemInfo.equipLoc = fStream.readByte();
                itemInfo.packIndex = fStream.readShort();
                itemInfo.combatEffect = fStream.readInt();
                    
                equipList.Add(itemInfo);
            }
            return fStream.currentPos();
        }
    }

    #region 后端返回的单件装备
    /// <summary>
    /// Plain holder for one equipped slot. itemID is not filled by EquipAllItemResponse and keeps
    /// its default of 0.
    /// </summary>
    public class SubEquipResponse
    {
        public int itemID;
        public byte equipLoc;
        public short packIndex;
        public int combatEffect;

        public SubEquipResponse()
        { }
    }
    #endregion
}
#endregion
