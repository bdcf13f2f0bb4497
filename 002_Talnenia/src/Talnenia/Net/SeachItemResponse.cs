/*
 * Receives the SC_SearchItem response. An SMessage operation yields a Message in mesage, and an
 * SSend operation yields item data that GetItemBaseByType converts into item. toBytes writes
 * nothing, and other operations leave item and mesage unchanged.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class SeachItemResponse : Protocol
    {
        public ItemBaseNetData item;
        private short code;
        public Message mesage;
        public string error = string.Empty;
        public SeachItemResponse()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)MsgID.SC_SearchItem;
        }

        public override byte[] toBytes()
        {
            FieldStream buff = new FieldStream();

            return buff.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {

            // A null buffer returns 0 without reading anything.
            if (bytes == null)
            {
                return 0;
            }
            FieldStream buff = new FieldStream(bytes, 0);
            switch (Opt())
            { 
                case (int)OptType.SMessage:
                    mesage = new Message();
                    mesage.parserBytes(buff);
                    break;
                case (int)OptType.SSend:
                    ItemNetData itemdata = new ItemNetData();
                    itemdata.parserBytes(buff);
                    this.item = itemdata.GetItemBaseByType();
                    break;
            }
            return buff.currentPos();
        }
    }
}
