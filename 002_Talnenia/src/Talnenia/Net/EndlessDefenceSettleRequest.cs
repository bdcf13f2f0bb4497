/*
 * Settlement request 12562 whose body is the single isWin byte. WIN and LOSE give its values, 0
 * and 1.
 */
namespace Talnenia.Net
{
    // 12562,结算
    public class EndlessDefenceSettleRequest : Protocol
    {
        public const byte WIN = 0;
        public const byte LOSE = 1;

        public byte isWin;

        public EndlessDefenceSettleRequest() : base() { }

        public override ushort MessageId() { return 12562; }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeByte(isWin);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            // This message is only sent, so parsing throws NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
