using System;

namespace Talnenia.Net
{
    /// <summary>
    ///  sign-in info client request
    /// </summary>
    [Serializable]
    public class  SignInfoRequest : Protocol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignInfoRequest"/> class.
        /// </summary>
		public  SignInfoRequest()
        {
        }

        /// <summary>
        /// Get Protocol Id 
        /// </summary>
		public override ushort MessageId()
        {
            // Must match the server id for this message; the reply uses 13849.
            return 13848;
        }

        /// <summary>
        /// To the bytes.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream sio = new FieldStream();
            // The request has no body, so it is serialised as an empty stream.
            return sio.toBytes();
        }

        /// <summary>
        /// Parse the bytes.
        /// </summary>
		public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            // Reads from position 0, not from begin; with no fields, the length is the start
            // position.
            FieldStream sio = new FieldStream(bytes, 0);
            return sio.currentPos();
        }
    }
}
