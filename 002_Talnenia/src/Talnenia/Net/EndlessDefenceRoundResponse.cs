/*
 * Mid-round reply 8513 and its item record. parseBytes reads a leading byte; zero sets isEnd and
 * stops. Any other value is followed by curIndex as one byte, curGrade as an int, an item-count
 * byte and that many GuardItem records. DoNotNet copies index, grade and items into a GuardInfo
 * and looks up each item's name through ItemManager.
 */
using System.Collections.Generic;
namespace Talnenia.Net
{
    // 8513,同步中场照片信息
    public class EndlessDefenceRoundResponse : Protocol
    {
        // 是否能小关
        public bool isEnd;
        public int curIndex;
        public int curGrade;
        // 收益条数
        public byte itemCount;
        public GuardItem[] items;

        public EndlessDefenceRoundResponse()
            : base()
        {
        }

        public override ushort MessageId()
        {
            return 8513;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            // Example: a leading 1 then 2 gives isEnd false and curIndex 2. A leading 0 leaves
            // curIndex, curGrade, itemCount and items at their defaults.
            isEnd = (stream.readByte() == 0);
            if (!isEnd)
            {
                curIndex = stream.readByte();
                curGrade = stream.readInt();
                itemCount = stream.readByte();
                // itemCount is a byte, so at most 255 items are read. A count of 0 gives an empty
                // array.
                items = new GuardItem[itemCount];
                for (int i = 0; i < itemCount; i++)
                {
                    items[i] = new GuardItem();
                    items[i].parserBytes(stream);
                }
            }
            return stream.currentPos();
        }

        /// <summary>
        /// Needs items to be set, which parseBytes does only after a nonzero first byte.
        /// </summary>
        public GuardInfo DoNotNet()
        {
            GuardInfo guardInfo = new GuardInfo();
            guardInfo.curIndex = curIndex;
            guardInfo.curGuard = curGrade;
            List<GuardChestNoNet> chest = new List<GuardChestNoNet>();
            foreach (GuardItem item in items)
            {
                GuardChestNoNet temp = new GuardChestNoNet();
                ItemBase ibase = ItemManager.getInstance.getItem(item.itemId);
                // An unknown item ID leaves itemName unset, but the entry is still added with its
                // count.
                if (ibase != null)
                {
                    temp.itemName = ibase.getItemNameLang();
                }
                temp.itemCount = item.itemNum;
                chest.Add(temp);
            }
            guardInfo.chest = chest;
            return guardInfo;
        }
    }

    /// <summary>
    /// Item entry of two ints: itemId, then itemNum. Writing and reading use this same order.
    /// </summary>
    [System.Serializable]
    public class GuardItem : Parserable
    {
        public int itemId;

        public int itemNum;

        #region implemented abstract members of Parserable
        /// <summary>
        /// Toes the bytes.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(itemId);
            stream.writeInt(itemNum);
        }

        /// <summary>
        /// Parsers the bytes.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public override void parserBytes(FieldStream stream)
        {
            itemId = stream.readInt();
            itemNum = stream.readInt();
        }
        #endregion
    }
}
