/*
 * One ability entry, read from a stream as a one-byte key followed by two floats, value then rate;
 * toBytes writes nothing.
 */
using System;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	[Serializable]
	public class CharacterAbilityProp : Parserable
	{
		public byte propKey = 1;

		public float propValue;

		public float propRate;

		public CharacterAbilityProp()
		{
		}

		public override void parserBytes(FieldStream stream)
		{
			this.propKey = stream.readByte();
			this.propValue = stream.readFloat();
			this.propRate = stream.readFloat();
		}

		public override void toBytes(FieldStream stream)
		{
		}
	}
}
