/*
 * Asks for the payment parameters of one purchase package and is sent by
 * PurchaseSystem.SendPurchaseRequest. It is written as two ints, the channel id and then
 * packageId, and reads nothing back when parsed.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
    [Serializable]
    public class PurchaseParmRequest : Protocol {
      //: 内购购买接口，内购时调用此接口获是否支付成功的异步通知URL。
            
            /// <summary> 充值档位, 也即是购买的item id</summary>
            public int packageId;

            public PurchaseParmRequest() { }

            public override ushort MessageId()
            {
                return ProtocolID.PURCHASE_PARM_REQ;
            }

            public override byte[] toBytes()
            {
                FieldStream fieldStream = new FieldStream();
                // CHANNEL_ID is a string parsed to int on every send, and int.Parse throws
                // FormatException if it is not numeric. The write order is the wire layout.
                fieldStream.writeInt((int.Parse(PassportConstant.CHANNEL_ID)));
                fieldStream.writeInt(packageId);

                return fieldStream.toBytes(); 
            }

            public override int parseBytes(byte[] bytes, int begin)
            {
                if (bytes == null)
                {
                    return 0;
                }
                // Reads no fields, so the returned position is the stream's starting position.
                FieldStream fieldStream = new FieldStream(bytes, 0);
                return fieldStream.currentPos();
            }
        }
}
