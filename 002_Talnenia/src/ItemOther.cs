/*
 * Item type whose two constructors pass server item data or an item id straight to ItemBase.
 */
using UnityEngine;

/// <summary>
/// 其它物品
/// </summary>
class ItemOther : ItemBase{

	public ItemOther( ItemBaseNetData _itemBaseNet ): base(_itemBaseNet){
		
	}

	public ItemOther(int _itemId )
		: base(_itemId)
	{
	}

}
