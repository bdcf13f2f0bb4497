/*
 * Public item type that passes server data or an item id to ItemBase, and also has a parameterless
 * constructor and a public int field tt.
 */
using UnityEngine;
using Talnenia.Net;

/// <summary>
/// 英魂
/// </summary>
public class ItemSoul : ItemBase{

	public int tt = 12345;


	public ItemSoul( ItemBaseNetData _itemBaseNet ): base(_itemBaseNet){

	}

	public ItemSoul( int _itemId ): base(_itemId ){
			
	}

	public ItemSoul(){

	}
}
