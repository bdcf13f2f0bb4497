/*
 * Item type whose two constructors pass server item data or an item id straight to ItemBase.
 */
using UnityEngine;

/// <summary>
/// 消耗品
/// </summary>
class ItemSupply :ItemBase {

	public ItemSupply( ItemBaseNetData _itemBaseNet ): base(_itemBaseNet){
		
	}

	public ItemSupply(int _itemId ): base(_itemId ){
		
	}
}
