/*
 * Server result for a submitted receipt. On success it carries the transaction id, which
 * PurchaseSystem passes to the native SDK to finish the transaction.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
    [Serializable]
    public class TransactionReceiptResponse : Protocol
    {
        //:校验收据

        /// <summary> 订单号</summary>
        public string transactionId;

        public TransactionReceiptResponse() { }

        public override ushort MessageId()
        {
            return ProtocolID.TRANSACTION_RECEIPT_RSP;
        }

        public override byte[] toBytes()
        {
            FieldStream fieldStream = new FieldStream();
            return fieldStream.toBytes(); 
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fieldStream = new FieldStream(bytes, 0);
            
            // Without success the body is not read and transactionId stays null; PurchaseSystem
            // only reads it when Opt() is 0.
            if (Success)
            {
                transactionId = fieldStream.readString();
            }

            return fieldStream.currentPos();
        }
    }
}
