/*
 * One equipment slot's data: a location, a flag that gates an embedded GoodProp, combat and
 * strength values, then count-prefixed lists of strength properties and rune holes. parserBytes
 * and toBytes follow the same order and conditions, so they stay compatible only if changed
 * together.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	public class EquipInfo : Parserable
	{
		public byte equipLoc;

		public byte isNeed;

		public global::GoodProp item = new global::GoodProp();

		public int combatEffect;

		public int strLv;

		public byte strPropCount;

		public List<StrengthProp> strengthPropList = new List<StrengthProp>();

		public byte holeCnt;

		public List<RuneHoleProp> runeHoleList = new List<RuneHoleProp>();

		public EquipInfo()
		{
		}

		public override void parserBytes(FieldStream stream)
		{
			this.equipLoc = stream.readByte();
			this.isNeed = stream.readByte();
			// A zero isNeed means no item bytes follow, and item then keeps its previous contents.
			if (this.isNeed != 0)
			{
				this.item.parserBytes(stream);
			}
			this.combatEffect = stream.readInt();
			this.strLv = stream.readInt();
			this.strPropCount = stream.readByte();
			// Lists are cleared before refilling, and their byte counts cap each list at 255
			// entries.
			this.strengthPropList.Clear();
			for (int i = 0; i < (int)this.strPropCount; i++)
			{
				StrengthProp strengthProp = new StrengthProp();
				strengthProp.parserBytes(stream);
				this.strengthPropList.Add(strengthProp);
			}
			this.holeCnt = stream.readByte();
			this.runeHoleList.Clear();
			for (int j = 0; j < (int)this.holeCnt; j++)
			{
				RuneHoleProp runeHoleProp = new RuneHoleProp();
				runeHoleProp.parserBytes(stream);
				this.runeHoleList.Add(runeHoleProp);
			}
		}

		public override void toBytes(FieldStream stream)
		{
			stream.writeByte(this.equipLoc);
			stream.writeByte(this.isNeed);
			if (this.isNeed != 0)
			{
				this.item.toBytes(stream);
			}
			stream.writeInt(this.combatEffect);
			stream.writeInt(this.strLv);
			stream.writeByte(this.strPropCount);
			// The counts, not the list lengths, drive the writes, so each list must hold at least
			// that many entries.
			for (int i = 0; i < (int)this.strPropCount; i++)
			{
				this.strengthPropList[i].toBytes(stream);
			}
			stream.writeByte(this.holeCnt);
			for (int j = 0; j < (int)this.holeCnt; j++)
			{
				this.runeHoleList[j].toBytes(stream);
			}
		}
	}
}
