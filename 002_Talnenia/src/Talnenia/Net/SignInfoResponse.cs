using Talnenia.Net;

namespace Talnenia.Net
{
	/// <summary>
	/// Protocol sign-in info response
	/// </summary>
	public class SignInfoResponse : Protocol
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SignInfoResponse"/> class.
		/// </summary>
		public SignInfoResponse()
		{
		}

		/// <summary>
		/// Get Protocol Id 
		/// </summary>
		public override ushort MessageId()
		{
			return 13849;
		}

        /// <summary>
        /// Fields are read in this order, one byte each, and must match the server's layout.
        /// </summary>
        public byte month;
        public byte daysOfMoth;
        public byte signTimes;
        public byte todayNum;
        public byte baseStatus;
        public byte vipStatus;  
		/// <summary>
		/// Parse the bytes.
		/// </summary>
		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null) 
			{
				return 0;
			}
			// Starts at 0 and ignores begin, so bytes must hold only this message.
			FieldStream sio = new FieldStream(bytes, 0);
            month = sio.readByte();
            daysOfMoth = sio.readByte();
            signTimes = sio.readByte();
            todayNum = sio.readByte();
            baseStatus = sio.readByte();
            vipStatus = sio.readByte();
			// Six bytes are read, so a full message reports 6.
			return sio.currentPos();
		}

		/// <summary>
		/// To the bytes.
		/// </summary>
		public override byte[] toBytes()
		{
			// Only received, so serialising writes no fields.
			FieldStream sio = new FieldStream();
			return sio.toBytes();
		}

	}

}
