/*
 * Outgoing message 4372 whose body is the single status byte, which OptionsSystem sets to 1 or 0
 * from AlterSyncPlayer.
 */
namespace Talnenia.Net
{
    [System.Serializable]
    public class OptionsUpdateRequest : Protocol
    {


        //是否同步其他玩家
        public byte status;


        public override ushort MessageId()
        {
            return 4372;
        }


        public override byte[] toBytes()
        {
            FieldStream sout = new FieldStream();
            sout.writeByte(status);
            return sout.toBytes();
        }
        /// <summary>
        /// Never parsed; returns 0.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
