/*
 * Reply 12567 whose body depends on Opt(). Value 1 reads a short code and sets msg from ComCode.
 * Value 0 carries no further data, and any other value throws.
 */
using System;

namespace Talnenia.Net
{
    // 12567,服务器返回一键翻牌结果
    public class EndlessDefenceGetAllRewardItemResponse : Protocol
    {
        public short messageCode;
        public string msg;

        public EndlessDefenceGetAllRewardItemResponse()
            : base()
        {
        }

        public override ushort MessageId()
        {
            return 12567;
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
            // When Opt() is 0, messageCode and msg keep their defaults.
            switch (Opt())
            {
                case 1:
                    messageCode = stream.readShort();
                    msg = HerosComAny.ComCode(messageCode);
                    break;

                case 0:
                    break;

                default:
                    // The exception leaves parseBytes, so the caller sees an unknown Opt() as an
                    // error.
                    throw new Exception("EndlessDefenceGetAllRewardItemResponse parser error::Unkonw Type");
            }
            return stream.currentPos();
        }
    }
}
