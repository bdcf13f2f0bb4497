/*
 * Login request to the game server, message id 0x1008. toBytes writes its fields in one fixed
 * order; parseBytes reads nothing.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GameServerLoginRequest : Protocol
    {
        /// <summary>
        /// Defaults apply to fields a caller leaves unset: 255 and -1 for numbers, empty strings
        /// for text.
        /// </summary>
        public byte logintype = 255; 
        public string account = string.Empty;
        public string token = string.Empty;
        public int clientChannel = -1;
        public string devictType = string.Empty;
        public string time = string.Empty;
        public string sid = string.Empty;
        public string deviceMac = string.Empty;
        public string clientRegion = string.Empty;
        public string clientVersion = string.Empty;
        public int serverId = -1;
        public int resid = -1;

        public GameServerLoginRequest()
        {
        }

        override public UInt16 MessageId()
        {
            return 0x1008;
        }

        override public byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            // This write order is the wire layout; reordering or inserting a write changes what
            // the receiver decodes at each position.
            fs.writeByte(logintype);
            fs.writeString(account);
            fs.writeString(token);
            fs.writeInt(clientChannel);
            fs.writeString(devictType);
            fs.writeString(time);
            fs.writeString(sid);
            fs.writeString(deviceMac);
            fs.writeString(clientRegion);
            fs.writeString(clientVersion);
            fs.writeInt(serverId);
            fs.writeInt(resid);

            return fs.toBytes();
        }

        override public int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            FieldStream fs = new FieldStream(bytes, 0);

            return fs.currentPos();
        }
    }
}
