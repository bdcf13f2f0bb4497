/*
 * Server reply carrying what the payment SDK needs for one purchase: payment parameters, amount
 * and asynchronous notification URL. parseBytes reads either the success fields or an error
 * Message. PurchaseSystem uses whichever of the two was filled in.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
    [Serializable]
    public class PurchaseParmResponse : Protocol
    {
        //: 内购购买接口，内购时调用此接口获是否支付成功的异步通知URL。

        /// <summary> 支付参数</summary>
        public string purchaseParams;

        /// <summary> 金额</summary>
        public int money;
        /// <summary> 异步通知URL</summary>
        public string returnUrl;

        /// <summary>
        /// Set only when the reply is not a success; null otherwise.
        /// </summary>
        public Message message;

        public PurchaseParmResponse()
        {
            Clear();
        }

        public void Clear()
        {
        }

        public override ushort MessageId()
        {
            return ProtocolID.PURCHASE_PARM_RSP;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fieldStream = new FieldStream(bytes, 0);

            // Success decides the layout of the body: a string, an int and a string on success,
            // and a Message otherwise. The read order must match the order in which the server
            // writes them.
            if (Success)
            {
                purchaseParams = fieldStream.readString();
                money = fieldStream.readInt();
                returnUrl = fieldStream.readString();
            }
            else
            {
                message = new Message();
                message.parserBytes(fieldStream);
            }

            // Returns how far the stream has read, which is the length of the parsed body.
            return fieldStream.currentPos();
        }

        public override byte[] toBytes()
        {
            FieldStream fieldStream = new FieldStream();
            return fieldStream.toBytes(); 
        }
    }
}
