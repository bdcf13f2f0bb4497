/*
 * Parses the decomposition preview reply, choosing its layout from the base Success flag. On
 * failure it holds a short error code, turned into text by HerosComAny.ComCode. On success it
 * holds a count byte followed by the icon file, quality level and amount of each item.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
    /// 获得可获得的分解物品
    /// </summary>
    public class GetItemDecompositionInfoResponse : Protocol
    {
        public Int16 messageCode;
        public string msg;
        public List<GoodItemBase> mList;

        public GetItemDecompositionInfoResponse() { }

        public override UInt16 MessageId()
        {
            // Reports id 0, the same as GetUnLockPriceResponse, which is why InventorySystem
            // matches this reply by type.
            return 0;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 00;
            FieldStream fs = new FieldStream(bytes, 0);

            if (!this.Success)
            {
                this.messageCode = fs.readShort();
                this.msg = HerosComAny.ComCode(this.messageCode);
            }
            else
            {
                // The count is a byte, so there are at most 255 items; mList is replaced even when
                // the count is 0, giving an empty list.
                byte count = fs.readByte();
                GoodItemBase item = null;
                mList = new List<GoodItemBase>();
                for (byte i = 0; i < count; i++)
                {
                    item = new GoodItemBase();
                    item.iconFile = fs.readString();
                    item.qLvl = fs.readByte();
                    item.packNum = fs.readShort();
                    mList.Add(item);
                }
            }

            return fs.currentPos();
        }
    }
}
