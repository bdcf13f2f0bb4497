/*
 * Parses the item-use reply: a status code is always read and turned into text. On failure a list
 * of strings follows and is substituted into that text's placeholders.
 */
using System;

namespace Talnenia.Net
{
    [System.Serializable]
    public class GoodCellUseResponse : Protocol
    {
        public short messageCode;
        public string msg;

        private byte tipsNum;
        private string[] tipList;
        public GoodCellUseResponse() { }

        public override UInt16 MessageId()
        {
            return 4951;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            FieldStream fs = new FieldStream(bytes, 0);
            this.messageCode = fs.readShort();
            this.msg = HerosComAny.ComCode(this.messageCode);
            if (!this.Success)
            {
                tipsNum = fs.readByte();
                string tips = null;
                // tipList is allocated on the first string, so with tipsNum 0 it stays null and
                // msg keeps its unformatted text.
                for (int i = 0; i < tipsNum; i++)
                {
                    tips = fs.readString();
                    if (tipList == null)
                    {
                        tipList = new string[tipsNum];
                    }
                    tipList[i] = tips;
                }

                if (this.tipList != null)
                {
                    // The string array binds as the params object array, so tips fill {0}, {1} in
                    // order: "{0} missing" with tips ["Key"] gives "Key missing".
                    this.msg = string.Format(this.msg, this.tipList);
                }
            }
            return fs.currentPos();
        }
    }
}
