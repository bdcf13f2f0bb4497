/*
 * Item data as received over the network. EquipNetData extends it with identify, strengthen level,
 * extra-property and gem fields.
 */
using System.Collections.Generic;

public class ItemBaseNetData
{
	public int itemId;

	public byte itemType;

	public int itemNum;

	public byte itemStar;

	public byte itemBind;

	public int itemPeriod;

	public int itemCombat;

	public bool showMask;

	public int itemColor;

	public bool isRecommond;

	public ItemBaseNetData()
	{
	}

	/// <summary>
	/// Copies the base fields from item, but leaves showMask and isRecommond unchanged. itemColor
	/// is not taken from item; it is looked up in itemBaseMap under the itemId just copied, so the
	/// source's id drives the lookup. EquipNetData fields are never copied, even between two
	/// EquipNetData instances.
	/// </summary>
	public void Copy(ItemBaseNetData item)
	{
		itemId = item.itemId;
		itemType = item.itemType;
		itemNum = item.itemNum;
		itemStar = item.itemStar;
		itemBind = item.itemBind;
		itemPeriod = item.itemPeriod;
		itemCombat = item.itemCombat;
		itemColor = ItemManager.getInstance.itemBaseMap.getValue(itemId, "itemBaseMap").itemColor;
	}
}

public class EquipNetData : ItemBaseNetData
{
	public byte isIdentify;

	public int strenLv;

	public byte extraNum;

	public List<int> extraProp = new List<int>();

	public byte gemNum;

	public List<GemData> gemList = new List<GemData>();
}
