/*
 * Handles chest claiming. GetTreasureBoxRequest sends one int, the chest id.
 * GetTreasureBoxResponse reads a Message first; then, if Success is set, it reads the id back and
 * returns the stream position reached.
 */
using System.Net.Sockets;

namespace Talnenia.Net
{
    /// <summary>
    /// 领取日常/活动宝箱
    /// </summary>
    public class GetTreasureBoxRequest : Protocol
    {
        public int rewardID;//宝箱ID
        public override ushort MessageId()
        {
            return 5654;
        }
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(rewardID);
            return stream.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
    public class GetTreasureBoxResponse : Protocol
    {
        public int rewardID;//宝箱ID
        public Message messageTips = new Message();


        public override ushort MessageId()
        {
            return 5655;
        }
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            // The message precedes the id in the payload, so it is read even on success.
            messageTips.parserBytes(stream);
            if (Success)
            {
                rewardID = stream.readInt();
                
            }
            else
            {

            }
            // Returns the stream position after the parse; on success this is past the message and
            // the id.
            return stream.currentPos();
        }
    }
}
