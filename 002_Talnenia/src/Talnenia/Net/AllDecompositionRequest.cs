/*
 * Builds the one-tap decomposition request sent under message id 4930: a count byte followed by
 * one byte per quality in list order. It is send-only, so parseBytes reads nothing and returns 0.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 快捷分解请求
    /// </summary>
    public class AllDecompositionRequest : Protocol
    {
        public byte qualityCount;
        public byte[] quality;
        public AllDecompositionRequest() { }

        public override UInt16 MessageId()
        {
            return 4930;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeByte(qualityCount);
            for (int i = 0; i < qualityCount; i++)
            {
                fs.writeByte(quality[i]);
            }

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
