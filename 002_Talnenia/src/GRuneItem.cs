/// <summary>
/// Rune goods entry that adds level, combatEffect, synthesisCnt and packbackIndex to GoodItemBase.
/// </summary>
public class GRuneItem : GoodItemBase
{
	public int level;

	public int combatEffect;

	public byte synthesisCnt;

	public int packbackIndex;
}
