/*
 * Carries the team roster message. TeamInfo reads and writes one member's fields through a
 * FieldStream, and TeamInfoResponse frames a one-byte count followed by that many TeamInfo
 * records. Parsing builds a new TeamInfo for each record and appends it to the teamInfo list.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[System.Serializable]
	public class TeamInfo:Parserable
	{
		public long roleId;
		public string roleName;
		public short roleLV;
		/// <summary>
		/// Compared with 1 elsewhere to find the captain's entry.
		/// </summary>
		public byte type;
		public byte prof;
		public byte online;

		public TeamInfo()
		{
		}

		/// <summary>
		/// Reads in the same order toBytes writes: long, string, short, then three bytes. Changing
		/// one side alone misaligns every later member.
		/// </summary>
		public override void parserBytes(FieldStream stream) 
		{
			roleId = stream.readLong();
			roleName = stream.readString();
			roleLV = stream.readShort();
			type = stream.readByte();
			prof = stream.readByte();
			online = stream.readByte();
		}

		public override void toBytes(FieldStream stream)
		{
			stream.writeLong(roleId);
			stream.writeString(roleName);
			stream.writeShort(roleLV);
			stream.writeByte(type);
			stream.writeByte(prof);
			stream.writeByte(online);
		}
	}


	[System.Serializable]
	public class TeamInfoResponse : Protocol
	{
		public byte teamCount;
		public List<TeamInfo> teamInfo = new List<TeamInfo>();

		public override ushort MessageId()
		{			
			return 10263;
		}

		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			stream.writeByte(teamCount);
			for (int i = 0;i < teamCount; i ++){
				teamInfo[i].toBytes(stream);
			}
			return stream.toBytes();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			FieldStream stream = new FieldStream (bytes, 0);
			teamCount = stream.readByte ();
			for (int i = 0; i < teamCount; i++) {
				TeamInfo info = new TeamInfo();
				info.parserBytes(stream);
				teamInfo.Add(info);
			}
			return stream.currentPos ();
		}
	}

}
