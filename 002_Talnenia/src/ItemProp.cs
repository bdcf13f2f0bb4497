/*
 * Item type whose two constructors pass server item data or an item id straight to ItemBase.
 */
using UnityEngine;

/// <summary>
/// 道具
/// </summary>
class ItemProp : ItemBase {

	public ItemProp( ItemBaseNetData _itemBaseNet ): base(_itemBaseNet){
		
	}

	public ItemProp(int _itemId)
		: base(_itemId)
	{
	}

}
