/*
 * Item type whose two constructors pass server item data or an item id straight to ItemBase.
 */
using UnityEngine;
using Talnenia.Net;
/// <summary>
/// 坐骑碎片
/// </summary>
class ItemMountSpall : ItemBase {

	public ItemMountSpall( ItemBaseNetData _itemBaseNet ): base(_itemBaseNet){

	}

	public ItemMountSpall(int _itemId )
		: base(_itemId)
	{
	}
}
