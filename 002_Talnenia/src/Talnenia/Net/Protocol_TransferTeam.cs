/*
 * Asks the server to hand team leadership to the member whose id is sent; message 10260 carries
 * that single long.
 */
using System;

namespace Talnenia.Net
{
	[System.Serializable]
	/// <summary>
	/// 移交队伍
	/// </summary>
	public class TransferTeamRequest : Protocol
	{
		public long id;//队员id
		
		public override ushort MessageId()
		{			
			return 10260;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			stream.writeLong(id);
			return stream.toBytes();
		}
		
		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			FieldStream stream = new FieldStream (bytes, 0);
			// Mirrors toBytes, so one long is read back.
			id = stream.readLong();
			return stream.currentPos ();
		}
	}
}
