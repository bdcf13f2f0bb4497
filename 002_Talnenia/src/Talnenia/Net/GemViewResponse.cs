/*
 * Server reply carrying one item, which GoodProp parses and GetItemBaseByType converts. The result
 * replaces the default GoodItemBase in itemProp, and GemSystem casts it to GRuneItem for
 * OnGemView.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GemViewResponse : Protocol
    { 
        public global::GoodItemBase itemProp = new global::GoodItemBase();       //道具 只能宝石和符文

        public GemViewResponse()
        {
        }

        public override UInt16 MessageId()
        {
            return (UInt16)Talnenia.Net.MessageID.SMSG_GEM_VIEW_RESPONSE;
        }

        /// <summary>
        /// No payload is written; the reply is only parsed.
        /// </summary>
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
            FieldStream stream = new FieldStream(bytes);

            global::GoodProp sItem = new global::GoodProp();
            sItem.parserBytes(stream);            

            itemProp = sItem.GetItemBaseByType();

            return stream.currentPos();
        }
    }
}
