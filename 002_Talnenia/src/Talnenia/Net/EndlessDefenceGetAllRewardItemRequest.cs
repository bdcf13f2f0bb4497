/*
 * One-action request 12566 with no body fields, sent by SendGetAllRewardRequest. toBytes writes
 * nothing, and parseBytes reads nothing.
 */
namespace Talnenia.Net
{
    // 12566,客户端请求一键翻牌
    public class EndlessDefenceGetAllRewardItemRequest : Protocol
    {
        public EndlessDefenceGetAllRewardItemRequest()
            : base()
        {
        }

        public override ushort MessageId()
        {
            return 12566;
        }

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
            FieldStream stream = new FieldStream(bytes, 0);
            return stream.currentPos();
        }
    }
}
