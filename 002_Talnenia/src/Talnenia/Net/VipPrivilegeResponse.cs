/*
 * Response listing VIP privileges: a count byte followed by that many PrivilegeInfo records. Each
 * record holds two VIP-level bytes, a description string, a state byte and a count-prefixed list
 * of GoodProp awards. Reading and writing use the same field order at both levels.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
	public class VipPrivilegeResponse:Protocol
	{
		public VipPrivilegeResponse()
		{

		}

		public override ushort MessageId(){
			return 0;
		}

		public override byte[] toBytes(){
			FieldStream stream = new FieldStream ();
			stream.writeByte (privilegeCount);
			// Writes privilegeCount entries from the list, so the count must not exceed the list's
			// length.
			for (int i = 0; i < privilegeCount; i++) {
				privilegeInfo [i].toBytes (stream);
			}

			return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin){
			if (bytes == null) {
				return 0;
			}
			FieldStream stream = new FieldStream (bytes, 0);
			privilegeCount = stream.readByte ();
			// Parsed entries are appended, so reusing an instance keeps earlier entries in
			// privilegeInfo.
			for (int i = 0; i < privilegeCount; i++) {
				PrivilegeInfo info = new PrivilegeInfo ();
				info.parserBytes (stream);
				privilegeInfo.Add (info);
			}

			return stream.currentPos ();

		}

		/// <summary>
		/// Stored as a byte, so one message holds at most 255 privileges.
		/// </summary>
		public byte privilegeCount;
		public List<PrivilegeInfo> privilegeInfo = new List<PrivilegeInfo>();
	}

	[Serializable]
	public class PrivilegeInfo:Parserable
	{

		public override void parserBytes(FieldStream stream){
			preVip = stream.readByte ();
			postVip = stream.readByte ();
			desc = stream.readString ();
			state = stream.readByte ();
			awardCount = stream.readByte ();

			for (int i = 0; i < awardCount; i++) {
				global::GoodProp item = new global::GoodProp ();
				item.parserBytes (stream);
				awardList.Add (item);

			}
		}

		public override void toBytes(FieldStream stream){
			stream.writeByte (preVip);
			stream.writeByte (postVip);
			stream.writeString (desc);
			stream.writeByte (state);
			stream.writeByte (awardCount);

			// awardCount drives the loop, so awardList must hold at least that many items.
			for (int i = 0; i < awardCount; i++) {
				awardList[i].toBytes (stream);
			}



		}
		public byte preVip;
		public byte postVip;
		public string desc;
		public byte state;
		public byte awardCount;
		public List<global::GoodProp> awardList = new List<global::GoodProp> ();


	}
}
