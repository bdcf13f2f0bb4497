/*
 * Decodes the sophon info reply into properties, lock cost data and a condition block. parseBytes
 * reads in a fixed order: a property count byte, that many SophonProperty records,
 * lockConsumeType, a price count byte and that many int prices, then the SophonCondition. Each
 * record and the condition parse themselves from the same FieldStream, so a change to any field
 * order shifts everything read after it.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    [System.Serializable]
    public class SophonInfoResponse : Protocol
    {
        public byte sophonNum;
        public List<SophonProperty> sophonPropertyList;
        public SophonCondition sophonCondition = new SophonCondition();
        public byte lockConsumeType;
        public byte priceNum;
        public List<int> priceList = new List<int>();
        public SophonInfoResponse()
        {
            Clear();
        }

        public void Clear()
        {
        }

        public override ushort MessageId() { return 0; }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fs = new FieldStream(bytes, 0);
            // A fresh property list is made on every parse, while priceList is created once with
            // the object and appended to.
            sophonPropertyList = new List<SophonProperty>();
            sophonNum = fs.readByte();
            // The loop counter is a byte like sophonNum, so at most 255 records are read.
            for (byte i = 0; i < sophonNum; i++)
            {
                SophonProperty p = new SophonProperty();
                p.parserBytes(fs);
                sophonPropertyList.Add(p);
            }
            lockConsumeType = fs.readByte();
            priceNum = fs.readByte();
            for (int i = 0; i < priceNum; i++)
            {
                int price = fs.readInt();
                priceList.Add(price);
            }
            sophonCondition.parserBytes(fs);
            return fs.currentPos();
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
    }

    [System.Serializable]
    public class SophonProperty : Parserable
    {
        public byte propertyKey;
        public int propertyValue;
        public int maxValue;
        public SophonProperty()
        {
        }

        /// <summary>
        /// Each record reads its key, then its value, then its maximum, in that order.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            propertyKey = stream.readByte();
            propertyValue = stream.readInt();
            maxValue = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {

        }
    }

    [System.Serializable]
    public class SophonCondition : Parserable
    {
        public string propIcon;
        public string propName;
        public int propStock;
        public short propNeedNum;
        public int diamond;
        public SophonCondition()
        {

        }

        /// <summary>
        /// The icon and name strings come first, then the stock, the needed count as a short, and
        /// the diamond amount.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            propIcon = stream.readString();
            propName = stream.readString();
            propStock = stream.readInt();
            propNeedNum = stream.readShort();
            diamond = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {

        }
    }

}
