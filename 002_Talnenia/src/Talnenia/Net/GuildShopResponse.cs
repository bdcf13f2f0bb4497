/*
 * Parses message 10585, the guild shop listing. On Success, the body is a short product count,
 * that many GuildItemData entries, then the seconds left until refresh and the merit balance. On
 * failure, only a Message tip is read. GuildItemData reads each entry's product id, icon, item id
 * and amount, an optional remaining limit, the currency and price, and an identify byte.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
   public class GuildItemData : Parserable
    {
        public int  unlimited;        //是否不限num
        public int  productId;
        public ItemBase itemSnap;    
        public string   itemIcon;
        public int      itemId;
        public short    itemNum;       
        public byte     limitType;   
        public int      limitRemainNum;
        public int      currencyId;
        public int      currencyPrice; 
        public byte     identify; 
        public int      limit = 4;

        public override void parserBytes(FieldStream stream)
        {
            this.productId = stream.readInt();
            this.itemIcon = stream.readString();
            this.itemId = stream.readInt();
            this.itemNum = stream.readShort();

            limitType = stream.readByte();
            // limitRemainNum is present only when limitType is above 0. Reading it unconditionally
            // would shift currencyId and every field after it.
            if (limitType > 0)
            {
                this.limitRemainNum = stream.readInt();
            }
            this.currencyId = stream.readInt();
            this.currencyPrice = stream.readInt();
            this.identify = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {
            
        }
    }
    [System.Serializable]
    public class GuildShopResponse : Protocol
    {
        public GuildShopResponse()
        {
        }

        public override ushort MessageId()
        {
            return 10585;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes==null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            if (Success)
            {
                this.productNum = stream.readShort();

                // productNum is signed: a negative count behaves like 0 and reads no entries, and
                // at most 32767 entries can be read.
                for (int i = 0; i < productNum; i++)
                {
                    GuildItemData data = new GuildItemData();
                    data.parserBytes(stream);
                    this.guildItemList.Add(data);
                }

                // remainSeconds and merits follow the last entry, so they read correctly only if
                // each GuildItemData consumed exactly its own bytes.
                this.remainSeconds = stream.readInt();
                this.merits        = stream.readInt();
            }
            else
            {
                messageTip.parserBytes(stream);
            }

            
            return stream.currentPos();
        }

        /// <summary>
        /// 商品数量
        /// </summary> 
        public short productNum;

        /// <summary>
        /// 剩余刷新时间
        /// </summary>
        public int remainSeconds;

        /// <summary>
        /// 功勋
        /// </summary>
        public int merits;

        /// <summary>
        /// 失败返回错误消息
        /// </summary>
        public Message messageTip = new Message();

        public List<GuildItemData> guildItemList = new List<GuildItemData>();
    }
}
