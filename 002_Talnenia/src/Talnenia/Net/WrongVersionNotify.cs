/*
 * Notification with message id 0x1000 carrying one string; toBytes writes it and parseBytes reads
 * it back as the only field, so the two mirror each other.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 客户端版本号(资源版本和游戏版本)不对. 该消息建议在服务器所有City都应该收到(效果上需要提示玩家需要登入更新)
    /// </summary>
    [Serializable]
    public class WrongVersionNotify : Protocol
    {
        //版本错误提示字符串
        public string message;

        public WrongVersionNotify()
        {
        }

        override public UInt16 MessageId()
        {
            return 0x1000;
        }

        override public byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            
            fs.writeString(message);

            return fs.toBytes();
        }

        override public int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            // begin is not used; the string is read from position 0.
            FieldStream fs = new FieldStream(bytes, 0);
            
            this.message = fs.readString();

            return fs.currentPos();
        }
    }
}
