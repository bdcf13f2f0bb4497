/*
 * Receipt check request. toBytes writes the channel id, productId, the device UUID from
 * PlatformMgr, the receipt and the transaction id, in that order. The matching
 * TransactionReceiptResponse carries a transaction id, which PurchaseSystem uses to finish the
 * native transaction.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
    [Serializable]
    public class TransactionReceiptRequest : Protocol
    {
        //内购校验收据

        /// <summary> 购买的product_id,也即是购买的item id</summary>
        public int productId;

        /// <summary> 收据, 平台苹果的收据receipt, 平台越狱则是transactionId</summary>
        public string receipt;

        /// <summary> 订单号</summary>
        public string transactionId;

        public TransactionReceiptRequest() { }

        public override ushort MessageId()
        {
            return ProtocolID.TRANSACTION_RECEIPT_REQ;
        }

        public override byte[] toBytes()
        {
            FieldStream fieldStream = new FieldStream();
            fieldStream.writeInt((Int32.Parse(PassportConstant.CHANNEL_ID)));
            fieldStream.writeInt(productId);
            // The device UUID is not a field; it is fetched when the request is written, so every
            // send uses the current device's value.
            fieldStream.writeString(PlatformMgr.PluginGetUUID());
            fieldStream.writeString(receipt);
            fieldStream.writeString(transactionId);

            return fieldStream.toBytes(); 
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            // Reads no fields back; the returned position is the stream's start.
            FieldStream fieldStream = new FieldStream(bytes, 0);
            return fieldStream.currentPos();
        }
    }
}
