/*
 * Incoming notification carrying a character's ability data. parseBytes hands the stream to the
 * nested CharacterAbility parser and returns the position it reached, while toBytes writes no
 * fields.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	public class CharacterAbilityNotify : Protocol
	{
		public int combatEffect;

		public ArrayList abilityArray = new ArrayList();

		public CharacterAbility ability = new CharacterAbility();

		public CharacterAbilityNotify()
		{
			this.Clear();
		}

		public void Clear()
		{
			// Clear resets combatEffect and abilityArray but leaves ability as parsed.
			this.abilityArray.Clear();
			this.combatEffect = 0;
		}

		public override ushort MessageId()
		{
			return 4355;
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
				this.ability.parserBytes(fieldStream);
				result = fieldStream.currentPos();
			}
			return result;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}
	}
}
