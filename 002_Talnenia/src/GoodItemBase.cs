/*
 * Shared fields for every goods entry. Copy takes another entry's values into this one, and
 * CanSell reads the sell flag. Subclass fields are never touched by Copy, so copying a GEquipItem
 * only transfers the base part.
 */
using System.Collections.Generic;
using Talnenia.Net;

public class GoodItemBase
{
    /// <summary>
    /// Kinds of goods (ptype), as the byte the server sends.
    /// </summary>
    public enum P_TYPE : byte
    {
        EQUIP = 1,
        MISC = 2,
        CHEST = 3,
        FASHION = 4,
        RUNE = 5,
        GOOD = 6,
    }

	public byte source = 3;

	public int code;

	public string name;

	public byte sell;

	public byte canUse;

	public string desc;

	public byte costType;

	public int price;

	public string iconFile;

	public short packNum;

	public byte ptype;

	public byte ctype = 1;

	public byte qLvl = 1;

	public byte propNum;

	public List<Prop> propList = new List<Prop>();

	public bool isRecommond;

	public bool isShowMask;

	public GoodItemBase()
	{
	}

	/// <summary>
	/// Values flow from dest into this instance, despite the parameter name. costType, isRecommond
	/// and isShowMask are not copied. propList is cleared and refilled, so this instance keeps its
	/// own list object but ends up holding the same elements as dest.
	/// </summary>
	public void Copy(GoodItemBase dest)
	{
		source = dest.source;
		code = dest.code;
		name = dest.name;
		sell = dest.sell;
		canUse = dest.canUse;
		desc = dest.desc;
		price = dest.price;
		iconFile = dest.iconFile;
		packNum = dest.packNum;
		ptype = dest.ptype;
		ctype = dest.ctype;
		qLvl = dest.qLvl;
		propNum = dest.propNum;
		propList.Clear();
		propList.AddRange(dest.propList);
	}

	/// <summary>
	/// Any nonzero sell byte counts as sellable, for example 2 gives true and 0 gives false.
	/// </summary>
	public bool CanSell()
	{
		if (sell == 0)
		{
			return false;
		}
		return true;
	}
}
