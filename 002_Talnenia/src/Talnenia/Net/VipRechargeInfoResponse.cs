/*
 * Message 6401, which parses an int count followed by that many PackageInfo records into infoList.
 * Each record is an int id, then an int time. Serializing writes an empty payload.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
	public class VipRechargeInfoResponse:Protocol
	{
		public VipRechargeInfoResponse()
		{

		}

		public override ushort MessageId(){
			return 6401;
		}

		public override byte[] toBytes(){
			FieldStream stream = new FieldStream ();
			return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin){
			if (bytes == null) {
				return 0;
			}
			FieldStream stream = new FieldStream (bytes, 0);
			// A count of zero or less adds nothing. Entries are appended to whatever infoList
			// already holds.
			int len = stream.readInt ();
			for (int i = 0; i < len; i++) {
				PackageInfo info = new PackageInfo ();
				info.parserBytes (stream);
				infoList.Add (info);
			}

			return stream.currentPos ();

		}

		public List<PackageInfo> infoList = new List<PackageInfo> ();
	}
	[Serializable]
	public class PackageInfo:Parserable
	{
		public override void parserBytes(FieldStream stream){
			id = stream.readInt ();
			time = stream.readInt ();

		}
		public override void toBytes(FieldStream stream){

		}
		public int id;
		public int time;
	}
}
