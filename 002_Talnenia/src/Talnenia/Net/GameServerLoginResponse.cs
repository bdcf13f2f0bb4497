/*
 * Holds the login reply, message id 0x1011, whose body depends on Opt(): 0 reads a name, 1 a
 * Message, 2 a url, and 0xff nothing. ProfInfo is a plain data holder, and toBytes returns null.
 */
using System;

namespace Talnenia.Net
{
    public class ProfInfo
    {
        public byte profID;
        public byte starLevel;
        public string profDesc = string.Empty;
        public string tanlentDesc = string.Empty;
    }
    
    [Serializable]
    public class GameServerLoginResponse : Protocol
    {
        public string name;
        public string url;
        public Message message;

        public GameServerLoginResponse()
        {
        }

        override public UInt16 MessageId()
        {
            return 0x1011;
        }

        override public byte[] toBytes()
        {
            return null;
        }

        override public int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            FieldStream fs = new FieldStream(bytes, 0);

            // Any Opt value without a case reads nothing and leaves name, message and url unset.
            switch (Opt())
            {
                case 0xff:
                    break;
                case 0:
                    name = fs.readString();
                    break;
                case 1:
                    message = new Message();
                    message.parserBytes(fs);
                    break;
                case 2:
                    url = fs.readString();
                    break;
            }

            return fs.currentPos();
        }
    }
}
