/*
 * Item type whose two constructors pass server item data or an item id straight to ItemBase.
 */
using UnityEngine;

/// <summary>
/// 素材
/// </summary>
class ItemStuff : ItemBase {

	public ItemStuff( ItemBaseNetData _itemBaseNet ): base(_itemBaseNet){
		
	}

	public ItemStuff( int _itemId ): base(_itemId ){
	
	}
}
