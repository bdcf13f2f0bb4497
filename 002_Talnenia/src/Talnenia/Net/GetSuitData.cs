//=====================================================================================
// Purpose: 获取套装数据
//=====================================================================================

using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
    /// One active-suit entry: suitId, a byte count activeNum, then that many part ids.
    /// </summary>
    public class SuitActiveData : Parserable
    {
        public int suitId;
        public byte activeNum;
        public List<int> partId = new List<int>();

        public SuitActiveData() { }

        public override void parserBytes(FieldStream stream)
        {
            suitId   = stream.readInt();
            activeNum = stream.readByte();
            for (int i = 0; i < activeNum; i++)
            {
                int part = stream.readInt();
                partId.Add(part);
            }
        }
        public override void toBytes(FieldStream stream) { }
    }

    [Serializable]
    public class SuitActiveDataResponse : Protocol
    {
        public byte suitNum;
        public List<SuitActiveData> activeList = new List<SuitActiveData>();

        override public UInt16 MessageId()
        {
            return 4953;
        }

        override public byte[] toBytes()
        {
            return null;
        }

        /// <summary>
        /// Reads from the start of bytes: a suitNum byte, then suitNum entries. Returns the stream
        /// position after the last read, or 0 when bytes is null.
        /// </summary>
        override public int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            FieldStream stream = new FieldStream(bytes, 0);
            // activeList is emptied first, so a reparse replaces the list rather than extending
            // it.
            activeList.Clear();
            suitNum = stream.readByte();
            for (int i = 0; i < suitNum; i++)
            {
                SuitActiveData p = new SuitActiveData();
                p.parserBytes(stream);
                activeList.Add(p);
            }
            return stream.currentPos();
        }
    }


    /// <summary>
    /// Outbound request for one suit's details. The body is only the id, and the reply comes back
    /// as message 2305, which SuitDataSystem caches.
    /// </summary>
    [Serializable]
    public class SuitDataRequest : Protocol
    {
        public int id;

        override public UInt16 MessageId()
        {
            return 2304;
        }

        override public byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(id);
            return stream.toBytes();
        }

        override public int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    /// <summary>
    /// One part of a suit: partId then partName. toBytes writes the same two fields in the same
    /// order that parserBytes reads them.
    /// </summary>
    public class SuitBaseInfo : global::Talnenia.Net.Parserable
    {
        public int partId;
        public string partName;

        public override void parserBytes(global::Talnenia.Net.FieldStream stream)
        {
            partId = stream.readInt();
            partName = stream.readString();
        }

        public override void toBytes(global::Talnenia.Net.FieldStream stream)
        {
            stream.writeInt(partId);
            stream.writeString(partName);
        }
    }

    /// <summary>
    /// One suit bonus: needNum then propDesc, read and written in that order.
    /// </summary>
    public class SuitPropInfo : global::Talnenia.Net.Parserable
    {
        public byte needNum;
        public string propDesc;

        public override void parserBytes(global::Talnenia.Net.FieldStream stream)
        {
            needNum = stream.readByte();
            propDesc = stream.readString();
        }

        public override void toBytes(global::Talnenia.Net.FieldStream stream)
        {
            stream.writeByte(needNum);
            stream.writeString(propDesc);
        }
    }

    /// <summary>
    /// Full details of one suit, message 2305.
    /// </summary>
    [Serializable]
    public class SuitDataResponse : Protocol
    {
        public int id;
        public byte talent;
        public string talentName;
        public string name;
        public byte partCount;
        public byte propCount;

        public List<SuitBaseInfo> partList = new List<SuitBaseInfo>();
        public List<SuitPropInfo> propList = new List<SuitPropInfo>();

        public global::GSuitItem suitItem = new global::GSuitItem();

        override public UInt16 MessageId()
        {
            return 2305;
        }

        override public byte[] toBytes()
        {
            return null;
        }

        /// <summary>
        /// The layout is id, a talent byte, talentName, name, partCount with that many parts, then
        /// propCount with that many props. For partCount 2 and propCount 1, two SuitBaseInfo
        /// entries are read, then the propCount byte, then one SuitPropInfo.
        /// </summary>
        override public int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream stream = new FieldStream(bytes, 0);
            id = stream.readInt();
            talent = stream.readByte();
            talentName = stream.readString();
            name = stream.readString();
            partCount = stream.readByte();
            for (int i = 0; i < partCount; i++)
            {
                SuitBaseInfo baseInfo = new SuitBaseInfo();
                baseInfo.parserBytes(stream);
                partList.Add(baseInfo);
            }
            propCount = stream.readByte();
            for (int i = 0; i < propCount; i++)
            {
                SuitPropInfo suitInfo = new SuitPropInfo();
                suitInfo.parserBytes(stream);
                propList.Add(suitInfo);
            }
            // suitItem receives the parsed values. Its partList and propList refer to the same
            // list objects as this message, so a change made through either is seen by both.
            suitItem.id = id;
            suitItem.talent = talent;
            suitItem.talentName = talentName;
            suitItem.name = name;
            suitItem.partList = partList;
            suitItem.propList = propList;
            return stream.currentPos();
        }
    }
}
