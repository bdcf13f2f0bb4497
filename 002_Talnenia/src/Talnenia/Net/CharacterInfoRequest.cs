/*
 * Request that identifies a character by a long role id. The id is the only field: toBytes writes
 * it and parseBytes reads it back, returning 0 for a null array.
 */
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	public class CharacterInfoRequest : Protocol
	{
		public long roleID;

		public CharacterInfoRequest()
		{
		}

		public override ushort MessageId()
		{
			return 4370;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			fieldStream.writeLong(this.roleID);
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			int result;
			if (bytes == null)
			{
				result = 0;
			}
			else
			{
				FieldStream fieldStream = new FieldStream(bytes, 0);
				this.roleID = fieldStream.readLong();
				result = fieldStream.currentPos();
			}
			return result;
		}
	}
}
