/*
 * Item type whose two constructors pass server item data or an item id straight to ItemBase.
 */
using UnityEngine;

/// <summary>
/// 任务物品
/// </summary>
class ItemTask : ItemBase {

	public ItemTask( ItemBaseNetData _itemBaseNet ): base(_itemBaseNet){
		
	}

	public ItemTask(int _itemId): base(_itemId){
		
	}
}
