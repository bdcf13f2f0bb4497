/*
 * Client request for gem synthesis, covering both gem upgrade and inlay. The mode in isInlay
 * decides both the opt value and the payload. INLAY sends two bytes, equipment slot then gem hole;
 * any other mode sends the two shorts runeIndex and runeNum.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GemSynthesisRequest : Protocol
    {
        //宝石卡片ID 或 符文碎片卡片ID
        public Int16 runeIndex = 0;

        //个数= 升级:需要的宝石个数; 
        //镶嵌:目标宝石的个数; 镶嵌的宝石个数默认1个
        public Int16 runeNum = 0;
        public byte equipLoc;
        public byte gemLoc;

        /// <summary>
        /// 合成方式1:宝石升级，2: 镶嵌
        /// </summary>
        public byte isInlay = GemSystem.INLAY;

        public GemSynthesisRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return (UInt16)Talnenia.Net.MessageID.CMSG_GEM_SYNTHESIS_REQUEST;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            // The mode travels as the protocol opt through SetOpt, so isInlay must be set before
            // toBytes runs.
            SetOpt(isInlay);
          
            if (isInlay == GemSystem.INLAY)
            {
                stream.writeByte(equipLoc);
                stream.writeByte(gemLoc);
            }
            else
            { 
                stream.writeShort(runeIndex);
                stream.writeShort(runeNum);
            }

            return stream.toBytes();
        }

        /// <summary>
        /// Reads only the two-short upgrade layout, whatever isInlay holds.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes);

            runeIndex = stream.readShort();
            runeNum = stream.readShort();
            return stream.currentPos();
        }
    }
}
